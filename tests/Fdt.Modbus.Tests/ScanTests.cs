/*
 * Parses Modbus identification and scan XML with the TCP and serial scan transformers. IdentXml
 * holds two device identifications, one with plain values and one with regular expressions.
 * ScanXml holds two scan results, one with a TCP address and one with a serial address. The tests
 * check the Modbus-specific objects, their protocol-independent views through the Get methods, and
 * which documents are refused or give null.
 */
using System;
using System.Linq;
using Fdt.Dtm;
using Fdt.Dtm.Identification;
using Fdt.Dtm.Modbus;
using Fdt.Dtm.Network;
using Fdt.Dtm.Network.Modbus;
using Fdt.Transformers;
using Fdt.Transformers.ModbusSerial;
using Fdt.Transformers.ModbusTcp;
using Xunit;

namespace Fdt.Modbus.Tests
{
    public class ScanTests
    {
        /// <summary>
        /// Both heads use the same id prefix for identification attributes. Only the default
        /// namespace, plus the mb prefix for addresses, sets the scan form apart.
        /// </summary>
        private const string IdentHead = "<FDT xmlns=\"x-schema:FDTModbusDeviceTypeIdentSchema.xml\" xmlns:id=\"x-schema:FDTModbusIdentSchema.xml\">";
        private const string ScanHead = "<FDT xmlns=\"x-schema:FDTModbusScanIdentSchema.xml\" xmlns:id=\"x-schema:FDTModbusIdentSchema.xml\" xmlns:mb=\"x-schema:FDTModbusAddressSchema.xml\">";

        /// <summary>
        /// The second entry gives manufacturer, type and product name as RegExpr patterns instead
        /// of values, with two patterns for the type.
        /// </summary>
        private const string IdentXml = IdentHead + "<DeviceIdentifications>"
            + "<DeviceIdentification id:idDTMSupportLevel=\"genericSupport\">"
            + "<IdManufacturer id:vendorName=\"ACME\"/><IdTypeID id:productCode=\"P-100\"/><IdSoftwareRevision id:majorMinorRevision=\"1.2\"/>"
            + "<IdValues><IdValue id:name=\"ProductName\" id:value=\"Pump\"/><IdValue id:name=\"ModelName\" id:value=\"P100\"/>"
            + "<IdValue id:name=\"VendorURL\" id:value=\"http://acme.example\"/><IdValue id:name=\"UserApplicationName\" id:value=\"Pumping\"/>"
            + "<IdValue id:name=\"SerialNumber\" id:value=\"42\"/></IdValues>"
            + "</DeviceIdentification>"
            + "<DeviceIdentification id:idDTMSupportLevel=\"profileSupport\">"
            + "<IdManufacturer><id:RegExpr match=\"AC.*\"/></IdManufacturer><IdTypeID><id:RegExpr match=\"P-1..\"/><id:RegExpr match=\"P-2..\"/></IdTypeID>"
            + "<IdSoftwareRevision id:majorMinorRevision=\"2.0\"/>"
            + "<IdValues><IdValue id:name=\"ProductName\"><id:RegExpr match=\"Pump.*\"/></IdValue></IdValues>"
            + "</DeviceIdentification>"
            + "</DeviceIdentifications></FDT>";

        /// <summary>
        /// The serial entry carries only a vendor name and a type pattern, with no software
        /// revision and no IdValues.
        /// </summary>
        private const string ScanXml = ScanHead + "<ScanIdentifications>"
            + "<ScanIdentification><IdAddress><mb:ModbusTCP tcpAddress=\"127.0.0.1\" tcpPort=\"502\" slaveAddress=\"1\"/></IdAddress>"
            + "<IdManufacturer id:vendorName=\"ACME\"/><IdTypeID id:productCode=\"P-100\"/><IdSoftwareRevision id:majorMinorRevision=\"1.2\"/>"
            + "<IdValues><IdValue id:name=\"ModelName\" id:value=\"P100\"/></IdValues></ScanIdentification>"
            + "<ScanIdentification><IdAddress><mb:ModbusSerial slaveAddress=\"17\"/></IdAddress>"
            + "<IdManufacturer id:vendorName=\"Other\"/><IdTypeID><id:RegExpr match=\"P-.*\"/></IdTypeID></ScanIdentification>"
            + "</ScanIdentifications></FDT>";

        [Fact]
        public void DeviceIdentificationGivesIdentInfos()
        {
            // Results are cast to the Modbus-specific wrapper to reach ProtocolSpecificInfo.
            var infos = new ModbusTcpFdtScanSchemaTransformer().CreateDeviceIdentInfoFromXML(IdentXml).Cast<DeviceIdentInfo<ModbusDeviceIdentInfo>>().ToList();

            // The genericSupport and profileSupport attributes map to the enum values, in document
            // order.
            Assert.Equal(new[] { DeviceSupportLevel.GenericSupport, DeviceSupportLevel.ProfileSupport }, infos.Select(info => info.SupportLevel));
            var plain = infos[0].ProtocolSpecificInfo;
            // The bus protocol comes from the transformer, not from the document: the TCP
            // transformer gives the TCP id here, and the serial transformer gives the serial id in
            // a later test.
            Assert.Equal(ModbusTCPInfo.ProtocolId, plain.BusProtocol.Value);
            // Values are paired with fixed labels such as Vendor Name.
            Assert.Equal(("Vendor Name", "ACME"), (plain.ManufacturerId.ProtocolSpecificName, plain.ManufacturerId.Value));
            Assert.Equal(("P-100", "1.2"), (plain.DeviceTypeCode.Value, plain.SoftwareRevision.Value));
            Assert.Equal(new[] { "Pump", "P100", "http://acme.example", "Pumping" },
                new[] { plain.ProductName, plain.ModelName, plain.VendorUrl, plain.UserApplicationName }.Select(value => value.Value));

            var regular = infos[1].ProtocolSpecificInfo;
            // An element holding only patterns gives a null Value plus its expressions. A missing
            // IdValue gives a null property, not an empty one.
            Assert.Null(regular.ManufacturerId.Value);
            Assert.Equal("AC.*", regular.ManufacturerId.RegularExpressions.Single().Expression);
            Assert.Equal(new[] { "P-1..", "P-2.." }, regular.DeviceTypeCode.RegularExpressions.Select(expression => expression.Expression));
            Assert.Equal("Pump.*", regular.ProductName.RegularExpressions.Single().Expression);
            Assert.Null(regular.ModelName);
        }

        [Fact]
        public void ScanResponseGivesScanInfosWithTheirAddresses()
        {
            // The address type follows the address element, TCP or serial, while every entry gets
            // the serial transformer's protocol id.
            var infos = new ModbusSerialFdtScanSchemaTransformer().CreateDeviceScanInfoFromXML(ScanXml).Cast<DeviceScanInfo<ModbusDeviceScanInfo>>().Select(info => info.ProtocolSpecificInfo).ToList();

            var tcpAddress = Assert.IsType<ModbusDeviceTcpAddress>(infos[0].Address);
            Assert.Equal(("127.0.0.1", 502, 1, ModbusDeviceAddress.AddressingModeSelection.ModbusTcp),
                (tcpAddress.TcpAddress, tcpAddress.TcpPort.Value, tcpAddress.SlaveAddress.Value, tcpAddress.AddressingMode));
            Assert.Equal(("ACME", "P-100", "1.2", "P100"), (infos[0].VendorName, infos[0].ProductCode, infos[0].MajorMinorRevision, infos[0].ModelName));

            var serialAddress = Assert.IsType<ModbusDeviceSerialAddress>(infos[1].Address);
            Assert.Equal(((byte?)17, ModbusDeviceAddress.AddressingModeSelection.ModbusSerial), (serialAddress.SlaveAddress, serialAddress.AddressingMode));
            Assert.Equal("Other", infos[1].VendorName);
            // A type ID given only as a pattern leaves ProductCode null.
            Assert.Null(infos[1].ProductCode);
            Assert.All(infos, info => Assert.Equal(ModbusSerialInfo.ProtocolId, info.BusProtocolId));
        }

        [Fact]
        public void IdentInfoGivesTheProtocolIndependentIdentification()
        {
            var infos = new ModbusSerialFdtScanSchemaTransformer().CreateDeviceIdentInfoFromXML(IdentXml).Cast<DeviceIdentInfo<ModbusDeviceIdentInfo>>().ToList();
            // Assigning to the base types exercises the protocol-independent Get methods.
            ProtocolDeviceIdentInfo plain = infos[0].ProtocolSpecificInfo;
            ProtocolDeviceIdentInfo regular = infos[1].ProtocolSpecificInfo;

            Assert.Equal(ModbusSerialInfo.ProtocolId, plain.ProtocolId);
            Assert.Equal(("Vendor Name", "ACME"), (plain.GetManufacturerId().ProtocolSpecificName, plain.GetManufacturerId().Value));
            Assert.Equal(("Product Code", "P-100"), (plain.GetDeviceTypeId().ProtocolSpecificName, plain.GetDeviceTypeId().Value));
            Assert.Equal(("Major Minor Revision", "1.2"), (plain.GetSoftwareRevision().ProtocolSpecificName, plain.GetSoftwareRevision().Value));
            // The document gives no hardware revision or identification profile, and both getters
            // return null.
            Assert.Null(plain.GetHardwareRevision());
            Assert.Null(plain.GetProtocolIdentificationProfile());
            // Extra properties come in a fixed order that differs from the document's, with Vendor
            // URL first, and SerialNumber is not among them.
            Assert.Equal(new[] { "Vendor URL=http://acme.example", "Product Name=Pump", "Model Name=P100", "User Application Name=Pumping" },
                plain.GetProtocolSpecificProperties().Select(value => value.ProtocolSpecificName + "=" + value.Value));

            Assert.Equal(new[] { "P-1..", "P-2.." }, regular.GetDeviceTypeId().RegularExpressions.Select(expression => expression.Expression));
            // A property given only as a pattern still counts, under its label.
            Assert.Equal("Product Name", regular.GetProtocolSpecificProperties().Single().ProtocolSpecificName);
        }

        [Fact]
        public void ScanInfoGivesTheProtocolIndependentIdentification()
        {
            var infos = new ModbusTcpFdtScanSchemaTransformer().CreateDeviceScanInfoFromXML(ScanXml).Cast<DeviceScanInfo<ModbusDeviceScanInfo>>().ToList();
            ProtocolDeviceScanInfo tcp = infos[0].ProtocolSpecificInfo;
            ProtocolDeviceScanInfo serial = infos[1].ProtocolSpecificInfo;

            Assert.Equal(ModbusTCPInfo.ProtocolId, tcp.ProtocolId);
            // The address is wrapped as a DeviceAddress of the base ModbusDeviceAddress, and its
            // text is the host alone.
            var address = Assert.IsType<DeviceAddress<ModbusDeviceAddress>>(tcp.DeviceAddress).ProtocolSpecificDeviceAddress;
            Assert.Equal("127.0.0.1", address.AddressText);
            // No physical layer, serial number or tag is set for the TCP entry.
            Assert.Null(tcp.PhysicalLayer);
            Assert.Equal(new[] { "Vendor Name=ACME", "Product Code=P-100", "Major Minor Revision=1.2" },
                new[] { tcp.GetManufacturerId(), tcp.GetDeviceTypeId(), tcp.GetSoftwareRevision() }.Select(value => value.ProtocolSpecificName + "=" + value.Value));
            // Only Model Name is extra here, matching the scan entry's single IdValue.
            Assert.Equal("Model Name=P100", tcp.GetProtocolSpecificProperties().Select(value => value.ProtocolSpecificName + "=" + value.Value).Single());
            Assert.Null(tcp.GetSerialNumber());
            Assert.Null(tcp.GetTag());

            // With no IdValues, the property list is empty rather than null.
            Assert.Empty(serial.GetProtocolSpecificProperties());
            Assert.Equal("17", ((DeviceAddress<ModbusDeviceAddress>)serial.DeviceAddress).ProtocolSpecificDeviceAddress.AddressText);
        }

        [Fact]
        public void DocumentsWithoutIdentificationsAreRefusedAndEmptyOnesGiveNull()
        {
            var transformer = new ModbusTcpFdtScanSchemaTransformer();

            // A root other than FDT, the other document kind, an empty tcpAddress and non-XML text
            // all raise FdtXmlTransformationException.
            Assert.Throws<FdtXmlTransformationException>(() => transformer.CreateDeviceIdentInfoFromXML(IdentXml.Replace("<FDT ", "<Root ").Replace("</FDT>", "</Root>")));
            Assert.Throws<FdtXmlTransformationException>(() => transformer.CreateDeviceIdentInfoFromXML(ScanXml));
            Assert.Throws<FdtXmlTransformationException>(() => transformer.CreateDeviceScanInfoFromXML(IdentXml));
            Assert.Throws<FdtXmlTransformationException>(() => transformer.CreateDeviceScanInfoFromXML(ScanXml.Replace("tcpAddress=\"127.0.0.1\"", "tcpAddress=\"\"")));
            Assert.Throws<FdtXmlTransformationException>(() => transformer.CreateDeviceScanInfoFromXML("not xml"));

            // Empty identification containers yield null, not an empty list.
            Assert.Null(transformer.CreateDeviceIdentInfoFromXML(IdentHead + "<DeviceIdentifications/></FDT>"));
            Assert.Null(transformer.CreateDeviceScanInfoFromXML(ScanHead + "<ScanIdentifications/></FDT>"));
        }
    }
}
