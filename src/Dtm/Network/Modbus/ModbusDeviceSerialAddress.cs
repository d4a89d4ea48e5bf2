/*
 * Defines the two concrete Modbus addresses: a serial one identified by slave address and a TCP
 * one identified by host string, each fixing its addressing mode in its constructor and reducing
 * itself to a single string for the generic address.
 */
using System.Runtime.Serialization;

namespace Fdt.Dtm.Network.Modbus
{
    [DataContract]
    public sealed class ModbusDeviceSerialAddress : ModbusDeviceAddress
    {
        [DataMember(IsRequired = true)]
        public byte? SlaveAddress { get; set; }

        public ModbusDeviceSerialAddress(byte slaveAddress)
        {
            base.AddressingMode = AddressingModeSelection.ModbusSerial;
            SlaveAddress = slaveAddress;
        }

        protected override string TransformDeviceAddress()
        {
            // A null SlaveAddress, possible only if set after construction, formats as an empty
            // string.
            return SlaveAddress.ToString();
        }
    }

    [DataContract]
    public sealed class ModbusDeviceTcpAddress : ModbusDeviceAddress
    {
        [DataMember(IsRequired = true)]
        public string TcpAddress { get; set; }

        [DataMember(IsRequired = false)]
        public int? TcpPort { get; set; }

        [DataMember(IsRequired = false)]
        public int? SlaveAddress { get; set; }

        public ModbusDeviceTcpAddress(string tcpAddress)
        {
            base.AddressingMode = AddressingModeSelection.ModbusTcp;
            TcpAddress = tcpAddress;
        }

        protected override string TransformDeviceAddress()
        {
            // Only the host string is used; TcpPort and SlaveAddress do not appear in the result.
            return TcpAddress;
        }

        public override void Verify()
        {
            base.Verify();
            if (TcpAddress == string.Empty)
            {
                throw new FdtException("ModbusTcp tcpAddress shall not be empty");
            }
        }
    }
}
