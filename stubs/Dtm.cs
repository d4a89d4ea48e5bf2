// Stand-in for the FDT 2 Common Components (namespaces Fdt.Dtm, Fdt.Dtm.Identification), which are not available here.
using System;
using Fdt.Dtm.Identification;
using Fdt.Dtm.Network;

namespace Fdt.Dtm
{
    public class Document
    {
    }

    public class DeviceTypeInfo
    {
        public string Name { get; set; }

        public string Vendor { get; set; }

        public string Version { get; set; }
    }

    public class DeviceIdentValue<T>
    {
        public string ProtocolSpecificName { get; set; }

        public T Value { get; set; }

        public FdtList<RegularExpression> RegularExpressions { get; set; }

        public DeviceIdentValue()
        {
        }

        public DeviceIdentValue(string protocolSpecificName, T value)
        {
            ProtocolSpecificName = protocolSpecificName;
            Value = value;
        }
    }

    /// <summary>
    /// Protocol specific identification of a device type; gives the protocol independent values through the hooks.
    /// </summary>
    public abstract class ProtocolDeviceIdentInfo
    {
        public Guid ProtocolId => GetProtocolId();

        public DeviceIdentValue<string> GetManufacturerId() => TransformManufacturerId();

        public DeviceIdentValue<string> GetDeviceTypeId() => TransformDeviceTypeId();

        public DeviceIdentValue<string> GetHardwareRevision() => TransformHardwareRevision();

        public DeviceIdentValue<string> GetSoftwareRevision() => TransformSoftwareRevision();

        public DeviceIdentValue<string> GetProtocolIdentificationProfile() => TransformProtocolIdentificationProfile();

        public FdtList<DeviceIdentValue<string>> GetProtocolSpecificProperties() => TransformProtocolSpecificProperties();

        protected abstract Guid GetProtocolId();

        protected abstract DeviceIdentValue<string> TransformManufacturerId();

        protected abstract DeviceIdentValue<string> TransformDeviceTypeId();

        protected abstract DeviceIdentValue<string> TransformHardwareRevision();

        protected abstract DeviceIdentValue<string> TransformSoftwareRevision();

        protected abstract DeviceIdentValue<string> TransformProtocolIdentificationProfile();

        protected abstract FdtList<DeviceIdentValue<string>> TransformProtocolSpecificProperties();

        /// <summary>
        /// Gives the value and regular expressions of <paramref name="value"/> under the protocol specific name <paramref name="name"/>.
        /// </summary>
        protected static DeviceIdentValue<string> TransformSingleValue(string name, DeviceIdentValue<string> value)
        {
            if (value == null)
            {
                return null;
            }
            return new DeviceIdentValue<string>(name, value.Value) { RegularExpressions = value.RegularExpressions };
        }
    }

    public abstract class DeviceIdentInfo
    {
        public DeviceSupportLevel SupportLevel { get; }

        protected DeviceIdentInfo(DeviceSupportLevel supportLevel)
        {
            SupportLevel = supportLevel;
        }
    }

    public class DeviceIdentInfo<T> : DeviceIdentInfo where T : ProtocolDeviceIdentInfo
    {
        public T ProtocolSpecificInfo { get; }

        public DeviceIdentInfo(DeviceSupportLevel supportLevel, T protocolSpecificInfo) : base(supportLevel)
        {
            ProtocolSpecificInfo = protocolSpecificInfo;
        }
    }

    public class DeviceScanValue
    {
        public string ProtocolSpecificName { get; }

        public string Value { get; }

        public DeviceScanValue(string protocolSpecificName, string value)
        {
            ProtocolSpecificName = protocolSpecificName;
            Value = value;
        }
    }

    /// <summary>
    /// Protocol specific identification of a scanned device; gives the protocol independent values through the hooks.
    /// </summary>
    public abstract class ProtocolDeviceScanInfo
    {
        public Guid ProtocolId => GetProtocolId();

        public DeviceAddress DeviceAddress => GetAddress();

        public PhysicalLayer PhysicalLayer => GetPhysicalLayer();

        public DeviceScanValue GetManufacturerId() => TransformManufacturerId();

        public DeviceScanValue GetDeviceTypeId() => TransformDeviceTypeId();

        public DeviceScanValue GetSoftwareRevision() => TransformSoftwareRevision();

        public DeviceScanValue GetHardwareRevision() => TransformHardwareRevision();

        public DeviceScanValue GetProtocolIdentificationProfile() => TransformProtocolIdentificationProfile();

        public DeviceScanValue GetSerialNumber() => TransformSerialNumber();

        public DeviceScanValue GetTag() => TransformTag();

        public FdtList<DeviceScanValue> GetProtocolSpecificProperties() => TransformProtocolSpecificProperties();

        protected abstract Guid GetProtocolId();

        protected abstract DeviceAddress GetAddress();

        protected abstract PhysicalLayer GetPhysicalLayer();

        protected abstract DeviceScanValue TransformManufacturerId();

        protected abstract DeviceScanValue TransformDeviceTypeId();

        protected abstract DeviceScanValue TransformSoftwareRevision();

        protected abstract DeviceScanValue TransformHardwareRevision();

        protected abstract DeviceScanValue TransformProtocolIdentificationProfile();

        protected abstract DeviceScanValue TransformSerialNumber();

        protected abstract DeviceScanValue TransformTag();

        protected abstract FdtList<DeviceScanValue> TransformProtocolSpecificProperties();
    }

    public abstract class DeviceScanInfo
    {
    }

    public class DeviceScanInfo<T> : DeviceScanInfo where T : ProtocolDeviceScanInfo
    {
        public T ProtocolSpecificInfo { get; }

        public DeviceScanInfo(T protocolSpecificInfo)
        {
            ProtocolSpecificInfo = protocolSpecificInfo;
        }
    }
}

namespace Fdt.Dtm.Identification
{
    public enum DeviceSupportLevel
    {
        SpecificSupport,
        ProfileSupport,
        BlockSpecificProfileSupport,
        IdentSupport,
        GenericSupport
    }

    public class RegularExpression
    {
        public string Expression { get; }

        public RegularExpression(string expression)
        {
            Expression = expression;
        }
    }
}
