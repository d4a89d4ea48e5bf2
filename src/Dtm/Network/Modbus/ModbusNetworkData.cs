/*
 * Carries Modbus network data with an optional device description reference, and always reports
 * itself as not writable.
 */
using System.Runtime.Serialization;

namespace Fdt.Dtm.Network.Modbus
{
    [DataContract]
    public sealed class ModbusNetworkData : ProtocolNetworkData
    {
        [DataMember(IsRequired = false)]
        public Dtm.Document DeviceDescriptionReference { get; set; }

        protected override bool GetIsWritable()
        {
            return false;
        }
    }
}
