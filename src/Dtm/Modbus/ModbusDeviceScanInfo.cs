/*
 * Holds what a Modbus scan found on one device: its address, required identification strings and
 * optional extra strings, and converts them into the labelled values and generic address the base
 * scan result expects. The KnownType attributes let the serializer read and write the abstract
 * Address as either the serial or the TCP address subclass. Optional strings become
 * protocol-specific properties only when non-null, and serial number, tag, hardware revision and
 * identification profile are reported as null.
 */
using System.Runtime.Serialization;
using Fdt.Dtm;
using Fdt.Dtm.Network;
using Fdt.Dtm.Network.Modbus;

namespace Fdt.Dtm.Modbus
{
    [DataContract]
    [KnownType(typeof(ModbusDeviceSerialAddress))]
    [KnownType(typeof(ModbusDeviceTcpAddress))]
    public sealed class ModbusDeviceScanInfo : ProtocolDeviceScanInfo
    {
        [DataMember(IsRequired = true)]
        public System.Guid BusProtocolId { get; set; }

        [DataMember(IsRequired = true)]
        public ModbusDeviceAddress Address { get; set; }

        [DataMember(IsRequired = true)]
        public string VendorName { get; set; }

        [DataMember(IsRequired = true)]
        public string ProductCode { get; set; }

        [DataMember(IsRequired = true)]
        public string MajorMinorRevision { get; set; }

        [DataMember(IsRequired = false)]
        public string VendorUrl { get; set; }

        [DataMember(IsRequired = false)]
        public string ProductName { get; set; }

        [DataMember(IsRequired = false)]
        public string ModelName { get; set; }

        [DataMember(IsRequired = false)]
        public string UserApplicationName { get; set; }

        [DataMember(IsRequired = false)]
        public PhysicalLayer ScannedPhysicalLayer { get; set; }

        public ModbusDeviceScanInfo()
        {
        }

        /// <summary>
        /// Neither constructor sets BusProtocolId or ScannedPhysicalLayer, so callers assign them
        /// afterwards for GetProtocolId and GetPhysicalLayer to report them.
        /// </summary>
        public ModbusDeviceScanInfo(ModbusDeviceAddress address, string vendorName, string productCode, string majorMinorRevision)
        {
            Address = address;
            VendorName = vendorName;
            ProductCode = productCode;
            MajorMinorRevision = majorMinorRevision;
        }

        public ModbusDeviceScanInfo(ModbusDeviceAddress address, string vendorName, string productCode, string majorMinorRevision, string vendorUrl, string productName, string modelName, string userApplicationName)
        {
            Address = address;
            VendorName = vendorName;
            ProductCode = productCode;
            MajorMinorRevision = majorMinorRevision;
            VendorUrl = vendorUrl;
            ProductName = productName;
            ModelName = modelName;
            UserApplicationName = userApplicationName;
        }

        protected override System.Guid GetProtocolId()
        {
            return BusProtocolId;
        }

        protected override DeviceAddress GetAddress()
        {
            // Wraps the Modbus-specific address in the generic DeviceAddress type so the base
            // class can handle it without knowing the subclass.
            return new DeviceAddress<ModbusDeviceAddress>(0, Address);
        }

        protected override PhysicalLayer GetPhysicalLayer()
        {
            // Returned as stored, including the unset default when the scan did not record a
            // layer.
            return ScannedPhysicalLayer;
        }

        protected override DeviceScanValue TransformManufacturerId()
        {
            // Required strings are wrapped even when null, since no check is made here.
            return new DeviceScanValue("Vendor Name", VendorName);
        }

        protected override DeviceScanValue TransformDeviceTypeId()
        {
            return new DeviceScanValue("Product Code", ProductCode);
        }

        protected override DeviceScanValue TransformSoftwareRevision()
        {
            return new DeviceScanValue("Major Minor Revision", MajorMinorRevision);
        }

        protected override DeviceScanValue TransformHardwareRevision()
        {
            return null;
        }

        protected override DeviceScanValue TransformProtocolIdentificationProfile()
        {
            return null;
        }

        protected override DeviceScanValue TransformSerialNumber()
        {
            return null;
        }

        protected override DeviceScanValue TransformTag()
        {
            return null;
        }

        protected override FdtList<DeviceScanValue> TransformProtocolSpecificProperties()
        {
            // Unlike the identification counterpart, only a null check decides inclusion, so an
            // empty string is still added; entries follow the order Vendor URL, Product Name,
            // Model Name, User Application Name.
            var props = new FdtList<DeviceScanValue>();
            if (VendorUrl != null)
            {
                props.Add(new DeviceScanValue("Vendor URL", VendorUrl));
            }
            if (ProductName != null)
            {
                props.Add(new DeviceScanValue("Product Name", ProductName));
            }
            if (ModelName != null)
            {
                props.Add(new DeviceScanValue("Model Name", ModelName));
            }
            if (UserApplicationName != null)
            {
                props.Add(new DeviceScanValue("User Application Name", UserApplicationName));
            }
            return props;
        }
    }
}
