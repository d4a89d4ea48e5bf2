/*
 * Round-trips Modbus DTM parameter documents through the TCP and serial transformers. The helpers
 * fill an AddressInfo from CreateAddressInfo. CreateParameterDocument writes the XML,
 * ReadParameterDocument fills the address info and the active protocol list, and ChangeAddress
 * rewrites the address. The tests check the written XML, the values read back, in-place updating
 * of a passed AddressInfo, and which inputs raise FdtXmlTransformationException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Fdt.Datatypes.Modbus;
using Fdt.Dtm.Channels;
using Fdt.Dtm.IO;
using Fdt.Dtm.IO.Modbus;
using Fdt.Dtm.Network;
using Fdt.Dtm.Network.Modbus;
using Fdt.Transformers;
using Fdt.Transformers.Modbus;
using Fdt.Transformers.ModbusSerial;
using Fdt.Transformers.ModbusTcp;
using Xunit;

namespace Fdt.Modbus.Tests
{
    public class DtmParameterTests
    {
        /// <summary>
        /// Namespace of the tag, busCategory and ChannelReference names checked in the written
        /// device element.
        /// </summary>
        private static readonly XNamespace NsFdt = "x-schema:FDTDataTypesSchema.xml";
        /// <summary>
        /// Single-entry active protocol lists shared across the tests.
        /// </summary>
        private static readonly List<Guid> Tcp = new List<Guid> { ModbusTCPInfo.ProtocolId };
        private static readonly List<Guid> Serial = new List<Guid> { ModbusSerialInfo.ProtocolId };

        private static AddressInfo TcpAddressInfo(string tcpAddress, int port, int slave)
        {
            // Single() requires CreateAddressInfo to give exactly one device address. Its
            // protocol-specific part is then filled, so the returned AddressInfo carries the given
            // host, port and slave.
            var addressInfo = ModbusDtmParameterSchemaTransformer.CreateAddressInfo(ModbusTCPInfo.ProtocolId);
            var address = ((DeviceAddress<ModbusDeviceTcpAddress>)addressInfo.DeviceAddresses.Single()).ProtocolSpecificDeviceAddress;
            address.TcpAddress = tcpAddress;
            address.TcpPort = port;
            address.SlaveAddress = slave;
            return addressInfo;
        }

        private static AddressInfo SerialAddressInfo(byte slave)
        {
            var addressInfo = ModbusDtmParameterSchemaTransformer.CreateAddressInfo(ModbusSerialInfo.ProtocolId);
            ((DeviceAddress<ModbusDeviceSerialAddress>)addressInfo.DeviceAddresses.Single()).ProtocolSpecificDeviceAddress.SlaveAddress = slave;
            return addressInfo;
        }

        private static T ReadAddress<T>(DtmParameterSchemaTransformer transformer, string document, out List<Guid> activeProtocolId) where T : ProtocolDeviceAddress
        {
            // Both start null, so ReadParameterDocument must create the address and network info
            // itself. The cast then demands exactly one address of type T.
            AddressInfo addressInfo = null;
            NetworkDataInfo networkDataInfo = null;
            transformer.ReadParameterDocument(document, ref addressInfo, ref networkDataInfo, out activeProtocolId);
            return ((DeviceAddress<T>)addressInfo.DeviceAddresses.Single()).ProtocolSpecificDeviceAddress;
        }

        [Fact]
        public void TcpDeviceInformationIsWrittenReadBackAndChanged()
        {
            var transformer = new ModbusTcpDtmParameterSchemaTransformer();
            var signal = new IOSignalInfo<ModbusIOSignalInfo>("io1", "Level", "Level", "Level", false, SignalType.Input, false,
                new ModbusIOSignalInfo(new ModbusDatatypeInfo(ModbusDatatype.InputRegister, 2), 100, 1));
            // The signal sits inside a group, so the reference check below also covers nested
            // process data.
            var processData = new ProcessDataInfo { ProcessDataItems = new FdtList<ProcessDataItem>(new ProcessDataGroup { ProcessDataItems = new FdtList<ProcessDataItem>(signal) }) };
            var channels = new CommunicationChannelInfo { ChannelItems = new FdtList<ChannelItem>(new CommunicationChannelItem("cc1", "Channel 1")) };

            string document = transformer.CreateParameterDocument(TcpAddressInfo("127.0.0.1", 502, 1), processData, channels,
                new NetworkDataInfo { Label = "Pump 1" }, "Device", Tcp);

            // The root holds a single device element. When network data is given, its tag is the
            // label, not the name passed in.
            var device = XElement.Parse(document).Elements().Single();
            Assert.Equal("Pump 1", device.Attribute(NsFdt + "tag").Value);
            // Process data references come before channel references, in that order.
            Assert.Equal(new[] { "io1", "cc1" }, device.Descendants(NsFdt + "ChannelReference").Select(reference => reference.Attribute("idref").Value));
            // The last child of the device records the active protocol as busCategory.
            Assert.Equal(ModbusTCPInfo.ProtocolId.ToString(), device.Elements().Last().Attribute(NsFdt + "busCategory").Value);

            var address = ReadAddress<ModbusDeviceTcpAddress>(transformer, document, out var activeProtocolId);
            Assert.Equal(("127.0.0.1", 502, 1), (address.TcpAddress, address.TcpPort.Value, address.SlaveAddress.Value));
            Assert.Equal(Tcp, activeProtocolId);

            // ChangeAddress returns a new document, and reading it back shows host, port and slave
            // all replaced.
            string changed = transformer.ChangeAddress(document, TcpAddressInfo("127.0.0.2", 1502, 2), Tcp);
            address = ReadAddress<ModbusDeviceTcpAddress>(transformer, changed, out _);
            Assert.Equal(("127.0.0.2", 1502, 2), (address.TcpAddress, address.TcpPort.Value, address.SlaveAddress.Value));

            // Assert.Same checks reference identity. Setting the protocol that is already active,
            // and changing network data, both hand back the input string as it is, so the label
            // stays as written.
            Assert.Same(document, transformer.SetActiveProtocol(document, Tcp));
            Assert.Same(document, transformer.ChangeNetworkDataInfo(document, new NetworkDataInfo { Label = "Pump 2" }, Tcp));
        }

        [Fact]
        public void SerialDeviceInformationIsWrittenReadBackAndChanged()
        {
            var transformer = new ModbusSerialDtmParameterSchemaTransformer();

            // Process data, channels and network data may be null. Without network data, the tag
            // falls back to the name argument.
            string document = transformer.CreateParameterDocument(SerialAddressInfo(17), null, null, null, "Device", Serial);

            Assert.Equal("Device", XElement.Parse(document).Elements().Single().Attribute(NsFdt + "tag").Value);
            Assert.Equal((byte)17, ReadAddress<ModbusDeviceSerialAddress>(transformer, document, out var activeProtocolId).SlaveAddress);
            Assert.Equal(Serial, activeProtocolId);

            string changed = transformer.ChangeAddress(document, SerialAddressInfo(42), Serial);
            Assert.Equal((byte)42, ReadAddress<ModbusDeviceSerialAddress>(transformer, changed, out _).SlaveAddress);
        }

        [Fact]
        public void ReadingUpdatesTheGivenAddressInfo()
        {
            var transformer = new ModbusSerialDtmParameterSchemaTransformer();
            string document = transformer.CreateParameterDocument(SerialAddressInfo(5), null, null, null, "Device", Serial);

            // A non-null AddressInfo passed by ref is updated in place: the same instance comes
            // back, with slave 1 overwritten by the stored 5.
            var addressInfo = SerialAddressInfo(1);
            var given = addressInfo;
            NetworkDataInfo networkDataInfo = null;
            transformer.ReadParameterDocument(document, ref addressInfo, ref networkDataInfo, out _);
            Assert.Same(given, addressInfo);
            Assert.Equal((byte)5, ((DeviceAddress<ModbusDeviceSerialAddress>)addressInfo.DeviceAddresses.Single()).ProtocolSpecificDeviceAddress.SlaveAddress);

            // An AddressInfo made by its constructor, instead of by CreateAddressInfo, is refused
            // on read.
            var invalid = new AddressInfo(ModbusSerialInfo.ProtocolId);
            Assert.Throws<FdtXmlTransformationException>(() => transformer.ReadParameterDocument(document, ref invalid, ref networkDataInfo, out _));
        }

        [Fact]
        public void InvalidAddressesAndProtocolsAreRefused()
        {
            var tcp = new ModbusTcpDtmParameterSchemaTransformer();
            var serial = new ModbusSerialDtmParameterSchemaTransformer();

            // Creation is refused for an empty protocol list, for a TCP address given to the
            // serial transformer, and for an address left unfilled.
            Assert.Throws<FdtXmlTransformationException>(() => tcp.CreateParameterDocument(TcpAddressInfo("127.0.0.1", 502, 1), null, null, null, "Device", new List<Guid>()));
            Assert.Throws<FdtXmlTransformationException>(() => serial.CreateParameterDocument(TcpAddressInfo("127.0.0.1", 502, 1), null, null, null, "Device", Serial));
            Assert.Throws<FdtXmlTransformationException>(() => tcp.CreateParameterDocument(ModbusDtmParameterSchemaTransformer.CreateAddressInfo(ModbusTCPInfo.ProtocolId), null, null, null, "Device", Tcp));

            string document = tcp.CreateParameterDocument(TcpAddressInfo("127.0.0.1", 502, 1), null, null, null, "Device", Tcp);
            // ChangeAddress refuses two active protocols, the other transport's protocol, an
            // unfilled address and the bare <FDT/> document.
            Assert.Throws<FdtXmlTransformationException>(() => tcp.ChangeAddress(document, TcpAddressInfo("127.0.0.2", 502, 1), new List<Guid> { ModbusTCPInfo.ProtocolId, ModbusSerialInfo.ProtocolId }));
            Assert.Throws<FdtXmlTransformationException>(() => tcp.ChangeAddress(document, TcpAddressInfo("127.0.0.2", 502, 1), Serial));
            Assert.Throws<FdtXmlTransformationException>(() => tcp.ChangeAddress(document, ModbusDtmParameterSchemaTransformer.CreateAddressInfo(ModbusTCPInfo.ProtocolId), Tcp));
            Assert.Throws<FdtXmlTransformationException>(() => serial.ChangeAddress("<FDT/>", SerialAddressInfo(3), Serial));
            // A constructor-made AddressInfo, which is refused when reading, makes ChangeAddress
            // return the very same document unchanged.
            Assert.Same(document, tcp.ChangeAddress(document, new AddressInfo(ModbusTCPInfo.ProtocolId), Tcp));
        }
    }
}
