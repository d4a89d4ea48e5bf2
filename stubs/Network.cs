// Stand-in for the FDT 2 Common Components (namespace Fdt.Dtm.Network), which are not available here.
using System;
using System.Runtime.Serialization;

namespace Fdt.Dtm.Network
{
    public class PhysicalLayer
    {
        public Guid Id { get; }

        public string Name { get; }

        public PhysicalLayer(Guid id, string name)
        {
            Id = id;
            Name = name;
        }
    }

    /// <summary>
    /// Protocol specific device address; Verify (from FdtDatatype) checks its required members.
    /// </summary>
    [DataContract]
    public abstract class ProtocolDeviceAddress : FdtDatatype<ProtocolDeviceAddress>
    {
        public string AddressText => TransformDeviceAddress();

        protected abstract string TransformDeviceAddress();
    }

    public abstract class DeviceAddress
    {
        public uint LogicalAddress { get; }

        protected DeviceAddress(uint logicalAddress)
        {
            LogicalAddress = logicalAddress;
        }
    }

    public class DeviceAddress<T> : DeviceAddress where T : ProtocolDeviceAddress
    {
        public T ProtocolSpecificDeviceAddress { get; set; }

        public DeviceAddress(uint logicalAddress, T protocolSpecificDeviceAddress) : base(logicalAddress)
        {
            ProtocolSpecificDeviceAddress = protocolSpecificDeviceAddress;
        }
    }

    [DataContract]
    public class AddressInfo : FdtDatatype<AddressInfo>
    {
        [DataMember(IsRequired = true)]
        public Guid ProtocolId { get; set; }

        [DataMember(IsRequired = true)]
        public FdtList<DeviceAddress> DeviceAddresses { get; set; }

        public AddressInfo(Guid protocolId)
        {
            ProtocolId = protocolId;
        }
    }

    public class NetworkDataInfo
    {
        public string Label { get; set; }
    }

    public abstract class ProtocolNetworkData
    {
        public bool IsWritable => GetIsWritable();

        protected abstract bool GetIsWritable();
    }
}
