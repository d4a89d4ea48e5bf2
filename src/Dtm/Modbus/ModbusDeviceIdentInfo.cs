/*
 * Holds the identification values a Modbus device must match, each a DeviceIdentValue that may
 * carry a value or regular expressions, and converts them into the generic labelled form the base
 * class expects. The four required values supply the protocol id, manufacturer, device type and
 * software revision, while the four optional ones become protocol-specific properties in a fixed
 * order. Hardware revision and identification profile have no Modbus counterpart here and are
 * reported as null.
 */
using System.Runtime.Serialization;
using Fdt.Dtm;
using Fdt.Dtm.Network.Modbus;

namespace Fdt.Dtm.Modbus
{
    [DataContract]
    public sealed class ModbusDeviceIdentInfo : ProtocolDeviceIdentInfo
    {
        [DataMember(IsRequired = true)]
        public DeviceIdentValue<System.Guid?> BusProtocol { get; set; }

        [DataMember(IsRequired = true)]
        public DeviceIdentValue<string> ManufacturerId { get; set; }

        //ProductCode
        [DataMember(IsRequired = true)]
        public DeviceIdentValue<string> DeviceTypeCode { get; set; }

        //Major Minor Revision
        [DataMember(IsRequired = true)]
        public DeviceIdentValue<string> SoftwareRevision { get; set; }

        //ProductName
        [DataMember(IsRequired = false)]
        public DeviceIdentValue<string> ProductName { get; set; }

        //Model Name
        [DataMember(IsRequired = false)]
        public DeviceIdentValue<string> ModelName { get; set; }

        //VendorUrl
        [DataMember(IsRequired = false)]
        public DeviceIdentValue<string> VendorUrl { get; set; }

        //UserApplicationName
        [DataMember(IsRequired = false)]
        public DeviceIdentValue<string> UserApplicationName { get; set; }

        public ModbusDeviceIdentInfo()
        {
        }

        /// <summary>
        /// Sets only the required values; the optional ones stay null and so are left out of the
        /// protocol-specific properties.
        /// </summary>
        public ModbusDeviceIdentInfo(DeviceIdentValue<System.Guid?> busProtocolId, DeviceIdentValue<string> manufacturerId, DeviceIdentValue<string> deviceTypeCode, DeviceIdentValue<string> softwareRevision)
        {
            BusProtocol = busProtocolId;
            ManufacturerId = manufacturerId;
            DeviceTypeCode = deviceTypeCode;
            SoftwareRevision = softwareRevision;
        }

        public ModbusDeviceIdentInfo(DeviceIdentValue<System.Guid?> busProtocolId, DeviceIdentValue<string> manufacturerId, DeviceIdentValue<string> deviceTypeCode, DeviceIdentValue<string> softwareRevision, DeviceIdentValue<string> productName, DeviceIdentValue<string> modelName, DeviceIdentValue<string> vendorUrl, DeviceIdentValue<string> userApplicationName)
        {
            BusProtocol = busProtocolId;
            ManufacturerId = manufacturerId;
            DeviceTypeCode = deviceTypeCode;
            SoftwareRevision = softwareRevision;
            ProductName = productName;
            ModelName = modelName;
            VendorUrl = vendorUrl;
            UserApplicationName = userApplicationName;
        }

        /// <summary>
        /// Requires BusProtocol to be set and to hold a Guid; a null BusProtocol or a null inner
        /// value makes this throw instead of returning an id.
        /// </summary>
        protected override System.Guid GetProtocolId()
        {
            return BusProtocol.Value.Value;
        }

        protected override DeviceIdentValue<string> TransformManufacturerId()
        {
            return TransformSingleValue("Vendor Name", ManufacturerId);
        }

        protected override DeviceIdentValue<string> TransformDeviceTypeId()
        {
            return TransformSingleValue("Product Code", DeviceTypeCode);
        }

        /// <summary>
        /// Returns null because this class carries no Modbus hardware revision.
        /// </summary>
        protected override DeviceIdentValue<string> TransformHardwareRevision()
        {
            return null;
        }

        protected override DeviceIdentValue<string> TransformSoftwareRevision()
        {
            return TransformSingleValue("Major Minor Revision", SoftwareRevision);
        }

        protected override DeviceIdentValue<string> TransformProtocolIdentificationProfile()
        {
            return null;
        }

        protected override FdtList<DeviceIdentValue<string>> TransformProtocolSpecificProperties()
        {
            // An optional value is added only if it exists and carries either a value or regular
            // expressions; for example a VendorUrl with both null is left out, so the list can be
            // empty but is never null.
            var props = new FdtList<DeviceIdentValue<string>>();
            if (VendorUrl != null && (VendorUrl.Value != null || VendorUrl.RegularExpressions != null))
            {
                props.Add(TransformSingleValue("Vendor URL", VendorUrl));
            }
            if (ProductName != null && (ProductName.Value != null || ProductName.RegularExpressions != null))
            {
                props.Add(TransformSingleValue("Product Name", ProductName));
            }
            if (ModelName != null && (ModelName.Value != null || ModelName.RegularExpressions != null))
            {
                props.Add(TransformSingleValue("Model Name", ModelName));
            }
            if (UserApplicationName != null && (UserApplicationName.Value != null || UserApplicationName.RegularExpressions != null))
            {
                props.Add(TransformSingleValue("User Application Name", UserApplicationName));
            }
            return props;
        }
    }
}
