using System;
using Fdt.Modbus;
using Xunit;

namespace Fdt.Modbus.Tests
{
    public class DatatypeTests
    {
        [Fact]
        public void TcpAndSerialProtocolIdsAreFixedAndDistinct()
        {
            Assert.NotEqual(Guid.Empty, ModbusTCPInfo.ProtocolId);
            Assert.Equal(ModbusTCPInfo.ProtocolId, ModbusTCPInfo.ProtocolId);
            Assert.Equal(ModbusSerialInfo.ProtocolId, ModbusSerialInfo.ProtocolId);
            Assert.NotEqual(ModbusTCPInfo.ProtocolId, ModbusSerialInfo.ProtocolId);
        }
    }
}
