/*
 * Base for Modbus device addresses, recording whether the address is serial or TCP; each subclass
 * constructor sets AddressingMode to match its own type.
 */
using System.Runtime.Serialization;

namespace Fdt.Dtm.Network.Modbus
{
    [DataContract]
    public abstract class ModbusDeviceAddress : ProtocolDeviceAddress
    {
        [DataMember(IsRequired = true)]
        public AddressingModeSelection AddressingMode { get; set; }

        protected ModbusDeviceAddress() : base()
        {
        }

        [DataContract]
        public enum AddressingModeSelection
        {
            [EnumMember]
            ModbusSerial,
            [EnumMember]
            ModbusTcp
        }
    }
}
