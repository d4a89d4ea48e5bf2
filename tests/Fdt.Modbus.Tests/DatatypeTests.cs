/*
 * Pins Modbus datatype behaviour: protocol and physical-layer identifiers, the IEC datatype an I/O
 * signal reports, address text and verification, and network-data writability. Each test builds
 * its own objects and shares no state with the others.
 */
using System;
using System.Linq;
using System.Reflection;
using Fdt.Datatypes;
using Fdt.Datatypes.Modbus;
using Fdt.Dtm.IO.Modbus;
using Fdt.Dtm.Network;
using Fdt.Dtm.Network.Modbus;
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
            // Comparing a value with itself checks that repeated reads agree, so a property that
            // made a fresh Guid on each read would fail.
            Assert.Equal(ModbusTCPInfo.ProtocolId, ModbusTCPInfo.ProtocolId);
            Assert.Equal(ModbusSerialInfo.ProtocolId, ModbusSerialInfo.ProtocolId);
            Assert.NotEqual(ModbusTCPInfo.ProtocolId, ModbusSerialInfo.ProtocolId);
        }

        [Fact]
        public void EveryPhysicalLayerFactoryGivesItsOwnIdAndName()
        {
            var factories = typeof(ModbusInfo).GetMethods(BindingFlags.Public | BindingFlags.Static).Where(method => method.Name.StartsWith("CreatePhysicalLayer")).ToList();

            foreach (var factory in factories)
            {
                // Swapping the prefix gives the constant's name, e.g. CreatePhysicalLayerRS485
                // gives PhysicalLayerIdRS485. That constant holds the Guid as a string, and the
                // layer's Name must equal the constant's name.
                string constant = "PhysicalLayerId" + factory.Name.Substring("CreatePhysicalLayer".Length);
                var layer = (PhysicalLayer)factory.Invoke(null, null);
                Assert.Equal(new Guid((string)typeof(ModbusInfo).GetField(constant).GetValue(null)), layer.Id);
                Assert.Equal(constant, layer.Name);
            }
            // Equal counts leave no PhysicalLayerId field without a factory. The explicit RS485
            // check keeps the test from passing when reflection finds no factories.
            Assert.Equal(factories.Count, typeof(ModbusInfo).GetFields().Count(field => field.Name.StartsWith("PhysicalLayerId")));
            Assert.Equal(new Guid(ModbusInfo.PhysicalLayerIdRS485), ModbusInfo.CreatePhysicalLayerRS485().Id);
        }

        [Fact]
        public void IoSignalGivesItsIecDatatype()
        {
            IECDatatype Of(ModbusDatatype datatype, IECDatatype? explicitDatatype = null) =>
                new ModbusIOSignalInfo(new ModbusDatatypeInfo(datatype, 2) { IECDatatype = explicitDatatype }, 0, 1).IECDatatype;

            // An explicit IEC type wins. Without one, coils and discrete inputs give BOOL and both
            // register kinds give UINT.
            Assert.Equal(IECDatatype.REAL, Of(ModbusDatatype.HoldingRegister, IECDatatype.REAL));
            Assert.Equal(IECDatatype.BOOL, Of(ModbusDatatype.Coil));
            Assert.Equal(IECDatatype.BOOL, Of(ModbusDatatype.DiscreteInput));
            Assert.Equal(IECDatatype.UINT, Of(ModbusDatatype.HoldingRegister));
            Assert.Equal(IECDatatype.UINT, Of(ModbusDatatype.InputRegister));
            Assert.Throws<VerifyException>(() => new ModbusIOSignalInfo().IECDatatype);
        }

        [Fact]
        public void AddressesGiveTheirTextAndVerifyTheirMembers()
        {
            var tcp = new ModbusDeviceTcpAddress("127.0.0.1") { TcpPort = 502 };
            var serial = new ModbusDeviceSerialAddress(17);
            // TCP text is the host alone, with the port left out. Serial text is the slave number
            // in decimal.
            Assert.Equal(("127.0.0.1", "17"), (tcp.AddressText, serial.AddressText));
            tcp.Verify();
            serial.Verify();

            // IsType needs the exact type: an empty host must throw a plain FdtException, while a
            // null host throws VerifyException.
            Assert.IsType<FdtException>(Record.Exception(() => new ModbusDeviceTcpAddress("").Verify()));
            Assert.Throws<VerifyException>(() => new ModbusDeviceTcpAddress(null).Verify());
            Assert.Throws<VerifyException>(() => new ModbusDeviceSerialAddress(1) { SlaveAddress = null }.Verify());
        }

        [Fact]
        public void NetworkDataIsNotWritable()
        {
            Assert.False(new ModbusNetworkData { DeviceDescriptionReference = new Dtm.Document() }.IsWritable);
        }
    }
}
