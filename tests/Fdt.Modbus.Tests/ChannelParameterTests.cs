/*
 * xUnit tests that write Modbus channel parameter documents with the TCP and serial transformers
 * and read them back. A document is expected to carry exactly one of an I/O signal or a
 * communication channel: both or neither is refused. Signal builds a signal with a chosen IEC
 * datatype, and DeviceType supplies the version information. Several tests edit the written XML by
 * plain string replacement, to check that reading either falls back to other data or throws
 * FdtXmlTransformationException.
 */
using System.Linq;
using System.Xml.Linq;
using Fdt.Datatypes;
using Fdt.Datatypes.Modbus;
using Fdt.Dtm;
using Fdt.Dtm.Channels;
using Fdt.Dtm.IO;
using Fdt.Dtm.IO.Modbus;
using Fdt.Transformers;
using Fdt.Transformers.ModbusSerial;
using Fdt.Transformers.ModbusTcp;
using Xunit;

namespace Fdt.Modbus.Tests
{
    public class ChannelParameterTests
    {
        /// <summary>
        /// The first test expects these three values back as the name, vendor and version
        /// attributes of the VersionInformation element.
        /// </summary>
        private static readonly DeviceTypeInfo DeviceType = new DeviceTypeInfo { Name = "Pump DTM", Vendor = "ACME", Version = "1.2" };

        /// <summary>
        /// Builds an output signal with a Modbus holding register datatype. The IEC datatype is set
        /// both on the Modbus datatype info and on the signal, so a test can pick one the
        /// transformer accepts (INT, UINT) or one it is expected to refuse (WORD).
        /// </summary>
        private static IOSignalInfo<ModbusIOSignalInfo> Signal(IECDatatype iecDatatype)
        {
            var modbus = new ModbusIOSignalInfo(new ModbusDatatypeInfo(ModbusDatatype.HoldingRegister, 2) { IECDatatype = iecDatatype }, 100, 2)
            {
                BitPosition = 3,
                BitLength = 4,
                ReadAccess = true,
                WriteAccess = false
            };
            return new IOSignalInfo<ModbusIOSignalInfo>("io1", "Level", "Level", "PLC.Level", true, SignalType.Output, false, modbus)
            {
                IECDatatype = iecDatatype,
                Descriptor = "Tank level",
                SemanticInfos = new FdtList<SemanticInfo>(
                    new SemanticInfo { ApplicationDomain = "FDT", SemanticId = "Level" },
                    new SemanticInfo { ApplicationDomain = "PLC", SemanticId = "Analog" })
            };
        }

        [Fact]
        public void IoSignalIsWrittenAndReadBack()
        {
            var transformer = new ModbusTcpFdtChannelParameterSchemaTransformer();
            var signal = Signal(IECDatatype.INT);

            string xml = transformer.CreateChannelParameterXml(signal, null, DeviceType);
            // Single fails unless exactly one element with that local name exists, whatever its
            // namespace.
            var version = XElement.Parse(xml).Descendants().Single(element => element.Name.LocalName == "VersionInformation");
            Assert.Equal(("Pump DTM", "ACME", "1.2"), (version.Attribute("name").Value, version.Attribute("vendor").Value, version.Attribute("version").Value));

            // A document written from a signal alone is expected to read back with a null channel.
            transformer.CreateChannelInfoFromXml(xml, out IOSignalInfo read, out CommunicationChannelItem channel);
            Assert.Null(channel);
            SameValues.Assert(signal, read);
        }

        [Fact]
        public void CommunicationChannelIsWrittenAndReadBack()
        {
            var transformer = new ModbusSerialFdtChannelParameterSchemaTransformer();
            var channel = new CommunicationChannelItem("cc1", "Channel 1");

            // The serial transformer writes and reads a channel alone, and the signal is expected
            // to come back null.
            transformer.CreateChannelInfoFromXml(transformer.CreateChannelParameterXml(null, channel, DeviceType), out IOSignalInfo signal, out CommunicationChannelItem read);

            Assert.Null(signal);
            SameValues.Assert(channel, read);
        }

        [Fact]
        public void DescriptorIsLeftOutForFdt120()
        {
            var transformer = new ModbusTcpFdtChannelParameterSchemaTransformer { Fdt120Compatibility = true };
            // With Fdt120Compatibility set, the signal's descriptor is expected to be lost in the
            // round trip, so Descriptor reads back null.
            transformer.CreateChannelInfoFromXml(transformer.CreateChannelParameterXml(Signal(IECDatatype.INT), null, DeviceType), out IOSignalInfo read, out _);
            Assert.Null(read.Descriptor);
        }

        [Fact]
        public void WithoutIecDataTypeTheFdt121DataTypeGivesTheIecDatatype()
        {
            var transformer = new ModbusTcpFdtChannelParameterSchemaTransformer();
            // Removing the iecDataType attribute leaves only the rest of the document to give the
            // datatype, and the test still expects UINT.
            string xml = transformer.CreateChannelParameterXml(Signal(IECDatatype.UINT), null, DeviceType).Replace("iecDataType=\"UINT\"", "");

            transformer.CreateChannelInfoFromXml(xml, out IOSignalInfo read, out _);
            Assert.Equal(IECDatatype.UINT, read.IECDatatype);

            // Once the IEC attribute is gone, turning the quoted value unsigned into double is
            // expected to make reading throw.
            Assert.Throws<FdtXmlTransformationException>(() => transformer.CreateChannelInfoFromXml(xml.Replace("\"unsigned\"", "\"double\""), out _, out _));
        }

        [Fact]
        public void ChannelsThatCannotBeMappedAreRefused()
        {
            var transformer = new ModbusTcpFdtChannelParameterSchemaTransformer();
            var channel = new CommunicationChannelItem("cc1", "Channel 1");

            // Writing is refused for a signal and a channel together, for neither of them, and for
            // a WORD signal.
            Assert.Throws<FdtXmlTransformationException>(() => transformer.CreateChannelParameterXml(Signal(IECDatatype.INT), channel, DeviceType));
            Assert.Throws<FdtXmlTransformationException>(() => transformer.CreateChannelParameterXml(null, null, DeviceType));
            Assert.Throws<FdtXmlTransformationException>(() => transformer.CreateChannelParameterXml(Signal(IECDatatype.WORD), null, DeviceType));

            string xml = transformer.CreateChannelParameterXml(Signal(IECDatatype.INT), null, DeviceType);
            // Reading is refused for an unknown register kind, an unknown IEC datatype name and an
            // empty document.
            Assert.Throws<FdtXmlTransformationException>(() => transformer.CreateChannelInfoFromXml(xml.Replace("\"holdingRegister\"", "\"register\""), out _, out _));
            Assert.Throws<FdtXmlTransformationException>(() => transformer.CreateChannelInfoFromXml(xml.Replace("\"INT\"", "\"INT16\""), out _, out _));
            Assert.Throws<FdtXmlTransformationException>(() => transformer.CreateChannelInfoFromXml("", out _, out _));
        }
    }
}
