/*
 * xUnit tests of the Modbus TCP and serial communication transformers. Connect, disconnect and
 * abort messages, the transaction requests and responses listed in Requests and Responses, and
 * communication errors are written and read back. Malformed documents are expected to throw
 * FdtXmlTransformationException. Hand-written inputs are built by Doc, which wraps a body in the
 * FDT root of Head. Many tests write with one transformer and read with the other, so TCP and
 * serial are expected to share one document format. Each round trip hands the original and the
 * read-back object to SameValues.Assert.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Fdt.Communication;
using Fdt.Communication.Modbus;
using Fdt.Dtm.Network.Modbus;
using Fdt.Transformers;
using Fdt.Transformers.ModbusSerial;
using Fdt.Transformers.ModbusTcp;
using Xunit;

namespace Fdt.Modbus.Tests
{
    public class CommunicationTests
    {
        /// <summary>
        /// Opening tag only. The default namespace is the Modbus communication schema, and fdt and
        /// mb are the prefixes the bodies use. Doc adds the closing tag.
        /// </summary>
        private const string Head = "<FDT xmlns=\"x-schema:FDTModbusCommunicationSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\" xmlns:mb=\"x-schema:FDTModbusAddressSchema.xml\">";
        /// <summary>
        /// A fixed communication reference, so the reference read back from a document can be
        /// compared with it.
        /// </summary>
        private static readonly Guid Reference = new Guid("5D3B8C2E-0F4A-4B7D-9C61-2A8E7F1B3C4D");
        /// <summary>
        /// Kept as a string because CreateConnectRequestFromXml takes the system tag as a string.
        /// The tests compare against new Guid(SystemTag).
        /// </summary>
        private static readonly string SystemTag = "0B9E6A4C-7D21-4F3E-8A5B-1C2D3E4F5A6B";
        /// <summary>
        /// An empty list of active protocols, passed to each connect request read.
        /// </summary>
        private static readonly List<Guid> NoProtocols = new List<Guid>();

        /// <summary>
        /// xUnit creates a new test class instance for each test case, so these transformers are
        /// not shared between tests.
        /// </summary>
        private readonly ModbusTcpFdtCommunicationSchemaTransformer tcp = new ModbusTcpFdtCommunicationSchemaTransformer();
        private readonly ModbusSerialFdtCommunicationSchemaTransformer serial = new ModbusSerialFdtCommunicationSchemaTransformer();

        private static string Doc(string body) => Head + body + "</FDT>";

        [Fact]
        public void TcpConnectRequestReadsAndWritesBack()
        {
            // The fdt:systemTag value x is not a GUID. The test expects DtmSystemTag to equal the
            // SystemTag argument instead.
            string xml = Doc("<ConnectRequest fdt:systemTag=\"x\"><mb:ModbusTCP tcpAddress=\"127.0.0.1\" tcpPort=\"502\" slaveAddress=\"1\"/></ConnectRequest>");

            var request = (ModbusConnectRequest)tcp.CreateConnectRequestFromXml(xml, null, SystemTag, NoProtocols);
            var address = (ModbusDeviceTcpAddress)request.Address;
            // TcpPort and SlaveAddress are nullable and read through Value. The attributes 502 and
            // 1 are expected back as numbers.
            Assert.Equal(("127.0.0.1", 502, 1), (address.TcpAddress, address.TcpPort.Value, address.SlaveAddress.Value));
            Assert.Equal(new Guid(SystemTag), request.DtmSystemTag);
            Assert.Equal(ModbusTCPInfo.ProtocolId, request.ProtocolId);

            // Round trip: the request is written to XML and read again with the same system tag
            // argument.
            var again = tcp.CreateConnectRequestFromXml(tcp.CreateConnectRequestXml(request), null, SystemTag, NoProtocols);
            SameValues.Assert(request, again);
        }

        [Fact]
        public void TcpConnectRequestIsRefusedWithoutSystemTagOrTcpElement()
        {
            string xml = Doc("<ConnectRequest fdt:systemTag=\"x\"><mb:ModbusTCP tcpAddress=\"127.0.0.1\"/></ConnectRequest>");
            // There are four refusals. The first is a null system tag argument. The second is no
            // fdt:systemTag attribute, although the argument is valid. The third is an argument
            // that is not a GUID. The fourth is a ModbusSerial element where the TCP transformer
            // expects ModbusTCP.
            Assert.Throws<FdtXmlTransformationException>(() => tcp.CreateConnectRequestFromXml(xml, null, null, NoProtocols));
            Assert.Throws<FdtXmlTransformationException>(() => tcp.CreateConnectRequestFromXml(xml.Replace(" fdt:systemTag=\"x\"", ""), null, SystemTag, NoProtocols));
            Assert.Throws<FdtXmlTransformationException>(() => tcp.CreateConnectRequestFromXml(xml, null, "no guid", NoProtocols));
            Assert.Throws<FdtXmlTransformationException>(() => tcp.CreateConnectRequestFromXml(xml.Replace("ModbusTCP", "ModbusSerial"), null, SystemTag, NoProtocols));
        }

        [Fact]
        public void SerialConnectRequestReadsAndWritesBack()
        {
            string xml = Doc("<ConnectRequest fdt:systemTag=\"x\"><mb:ModbusSerial slaveAddress=\"17\"/></ConnectRequest>");

            var request = (ModbusConnectRequest)serial.CreateConnectRequestFromXml(xml, null, SystemTag, NoProtocols);
            // The slaveAddress attribute 17 is expected as the byte 17 on the serial address.
            Assert.Equal((byte)17, ((ModbusDeviceSerialAddress)request.Address).SlaveAddress);
            Assert.Equal(ModbusSerialInfo.ProtocolId, request.ProtocolId);

            SameValues.Assert(request, serial.CreateConnectRequestFromXml(serial.CreateConnectRequestXml(request), null, SystemTag, NoProtocols));
            // This mirrors the TCP case: a ModbusTCP element is refused by the serial transformer.
            Assert.Throws<FdtXmlTransformationException>(() => serial.CreateConnectRequestFromXml(xml.Replace("ModbusSerial", "ModbusTCP"), null, SystemTag, NoProtocols));
        }

        [Fact]
        public void ConnectRequestOfTheOtherProtocolIsRefused()
        {
            // A request carrying the serial protocol id is refused by the TCP writer with
            // FdtXmlTransformationException. A null request gives ArgumentNullException instead.
            var serialRequest = new ModbusConnectRequest(Guid.NewGuid(), ModbusSerialInfo.ProtocolId, new ModbusDeviceSerialAddress(3));
            Assert.Throws<FdtXmlTransformationException>(() => tcp.CreateConnectRequestXml(serialRequest));
            Assert.Throws<ArgumentNullException>(() => serial.CreateConnectRequestXml(null));
        }

        [Fact]
        public void ConnectDisconnectAndAbortMessagesKeepTheirReference()
        {
            // Each message is written and read back by the same transformer and must keep
            // Reference.
            var connectResponse = tcp.CreateConnectResponseFromXml(tcp.CreateConnectResponseXml(new ModbusConnectResponse(Reference, null)));
            Assert.Equal(Reference, connectResponse.CommunicationReference);

            var disconnect = tcp.CreateDisconnectRequestFromXml(tcp.CreateDisconnectRequestXml(new ModbusDisconnectRequest(Reference)));
            Assert.Equal(Reference, disconnect.CommunicationReference);
            // A plain disconnect request reads back with AbortPendingTransactions false.
            Assert.False(disconnect.AbortPendingTransactions);

            // An abort document is also readable as a disconnect request, and then sets
            // AbortPendingTransactions.
            var abortAsDisconnect = tcp.CreateDisconnectRequestFromXml(tcp.CreateAbortXml(Reference));
            Assert.Equal(Reference, abortAsDisconnect.CommunicationReference);
            Assert.True(abortAsDisconnect.AbortPendingTransactions);

            var disconnectResponse = tcp.CreateDisconnectResponseFromXml(tcp.CreateDisconnectResponseXml(tcp.CreateDisconnectResponseForAbort(Reference)));
            Assert.Equal(Reference, disconnectResponse.CommunicationReference);

            // An abort message read from XML is expected to carry exactly one detail entry.
            var abort = serial.CreateAbortFromXml(serial.CreateAbortXml(Reference));
            Assert.Equal(Reference, abort.CommunicationReference);
            Assert.Single(abort.Details);
            // CreateOnAbortMessage parses the reference from its string form.
            Assert.Equal(Reference, serial.CreateOnAbortMessage(Reference.ToString()).CommunicationReference);
        }

        [Fact]
        public void MessagesWithoutTheirElementOrReferenceAreRefused()
        {
            // Each reader gets a document it cannot use. In some, the element belongs to another
            // message; in others, the reference is missing. The last one is not well-formed XML,
            // since <FDT has no closing bracket.
            Assert.Throws<FdtXmlTransformationException>(() => tcp.CreateConnectResponseFromXml(Doc("<DisconnectResponse communicationReference=\"" + Reference + "\"/>")));
            Assert.Throws<FdtXmlTransformationException>(() => tcp.CreateDisconnectRequestFromXml(Doc("<ConnectResponse communicationReference=\"" + Reference + "\"/>")));
            Assert.Throws<FdtXmlTransformationException>(() => tcp.CreateDisconnectResponseFromXml(Doc("<DisconnectResponse/>")));
            Assert.Throws<FdtXmlTransformationException>(() => tcp.CreateAbortFromXml(Doc("<Abort/>")));
            // A string that is not a GUID is refused as a reference.
            Assert.Throws<FdtXmlTransformationException>(() => tcp.CreateOnAbortMessage("not a reference"));
            Assert.Throws<FdtXmlTransformationException>(() => tcp.CreateConnectResponseFromXml("<FDT"));
        }

        /// <summary>
        /// Theory data gives one object array per request, so each request runs as its own test
        /// case. The registers include 0xFFFF, the largest ushort value, and the coil set holds ten
        /// bits, which do not fill whole bytes.
        /// </summary>
        public static IEnumerable<object[]> Requests()
        {
            var registers = new ushort[] { 0x0001, 0xBEEF, 0xFFFF };
            var bytes = new byte[] { 0x00, 0x7F, 0xA5 };
            var coils = new BitArray(new[] { true, false, true, true, false, false, false, true, true, false });
            return new ModbusTransactionRequest[]
            {
                new ModbusReadCoilsRequest(1, 10),
                new ModbusReadDiscreteInputsRequest(2, 20),
                new ModbusReadHoldingRegistersRequest(3, 30),
                new ModbusReadInputRegistersRequest(4, 40),
                new ModbusWriteSingleCoilRequest(5, true),
                new ModbusWriteSingleRegisterRequest(6, 0xABCD),
                new ModbusReadExceptionStatusRequest(),
                new ModbusDiagnosticsRequest(0x000A, registers),
                new ModbusGetCommEventCounterRequest(),
                new ModbusGetCommEventLogRequest(),
                new ModbusWriteMultipleCoilsRequest(7, coils),
                new ModbusWriteMultipleRegistersRequest(8, registers),
                new ModbusReportSlaveIDRequest(),
                new ModbusReadFileRecordRequest(new FdtList<ModbusReadFileSubRequest>(new ModbusReadFileSubRequest(6, 0x0102, 0x0304, 2), new ModbusReadFileSubRequest(6, 9, 10, 1))),
                new ModbusWriteFileRecordRequest(new FdtList<ModbusWriteFileSubRequest>(new ModbusWriteFileSubRequest(6, 0x0102, 0x0304, registers))),
                new ModbusMaskWriteRegisterRequest(9, 0xF0F2, 0x0025),
                new ModbusReadWriteRegistersRequest(10, 3, 11, registers),
                new ModbusReadFiFoQueueRequest(12),
                new ModbusEncapsulatedInterfaceTransportRequest(0x0E, bytes),
                new ModbusReadDeviceIdentificationRequest(1, 0x80),
                new ModbusPrivateRequest(bytes),
                new ModbusUnconfirmedPrivateRequest(bytes),
            }.Select(request => new object[] { request });
        }

        [Theory]
        [MemberData(nameof(Requests))]
        public void RequestWrittenByTheLibraryReadsBackToEqualValues(ModbusTransactionRequest request)
        {
            // The request is written by the TCP transformer and read by the serial one, both with
            // and without the out reference.
            string xml = tcp.CreateTransactionRequestXml(request, Reference);

            Assert.Equal(FdtCommunicationSchemaTransformer.TypeOfTransactionRequest.TransactionRequest, tcp.GetTypeOfTransactionRequest(xml));
            SameValues.Assert(request, serial.CreateTransactionRequestFromXml(xml, out Guid reference));
            Assert.Equal(Reference, reference);
            SameValues.Assert(request, serial.CreateTransactionRequestFromXml(xml));

            var emptyResponse = tcp.CreateEmptyTransactionResponse(request);
            // The empty response is expected to be the matching response type: for
            // ModbusReadCoilsRequest the type name must be ModbusReadCoilsResponse.
            Assert.Equal(request.GetType().Name.Replace("Request", "Response"), emptyResponse.GetType().Name);
        }

        /// <summary>
        /// One object array per response, each with the same Reference. Besides responses that
        /// match the requests, the list holds a ModbusExceptionResponse for the
        /// WriteMultipleRegisters service.
        /// </summary>
        public static IEnumerable<object[]> Responses()
        {
            var registers = new ushort[] { 0x0001, 0xBEEF, 0xFFFF };
            var bytes = new byte[] { 0x00, 0x7F, 0xA5 };
            var bits = new BitArray(new[] { false, true, true, false, true });
            var objects = new FdtList<ModbusIdentificationObject>(new ModbusIdentificationObject(0, bytes), new ModbusIdentificationObject(0x81, new byte[] { 0x41 }));
            return new ModbusTransactionResponse[]
            {
                new ModbusReadCoilsResponse(Reference, bits),
                new ModbusReadDiscreteInputsResponse(Reference, bits),
                new ModbusReadHoldingRegistersResponse(Reference, registers),
                new ModbusReadInputRegistersResponse(Reference, registers),
                new ModbusWriteSingleCoilResponse(Reference),
                new ModbusWriteSingleRegisterResponse(Reference),
                new ModbusReadExceptionStatusResponse(Reference, 0x5A),
                new ModbusDiagnosticsResponse(Reference, 0x000A, registers),
                new ModbusGetCommEventCounterResponse(Reference, 0xFFFF, 0x0108),
                new ModbusGetCommEventLogResponse(Reference, 0xFFFF, 0x0108, 0x0121, bytes),
                new ModbusWriteMultipleCoilsResponse(Reference),
                new ModbusWriteMultipleRegistersResponse(Reference),
                new ModbusReportSlaveIDResponse(Reference, bytes),
                new ModbusReadFileRecordResponse(Reference, new FdtList<ModbusReadFileSubResponse>(new ModbusReadFileSubResponse(registers), new ModbusReadFileSubResponse(new ushort[] { 7 }))),
                new ModbusWriteFileRecordResponse(Reference),
                new ModbusMaskWriteRegisterResponse(Reference),
                new ModbusReadWriteRegistersResponse(Reference, registers),
                new ModbusReadFiFoQueueResponse(Reference, registers),
                new ModbusEncapsulatedInterfaceTransportResponse(Reference, 0x0E, bytes),
                new ModbusReadDeviceIdentificationResponse(Reference, 1, 0x81, true, 0x05, 2, objects),
                new ModbusExceptionResponse(Reference, ModbusServiceEnum.WriteMultipleRegisters, 0x02),
                new ModbusPrivateResponse(Reference, bytes),
                new ModbusUnconfirmedPrivateResponse(Reference),
            }.Select(response => new object[] { response });
        }

        [Theory]
        [MemberData(nameof(Responses))]
        public void ResponseWrittenByTheLibraryReadsBackToEqualValues(ModbusTransactionResponse response)
        {
            // Written by serial and read by TCP, the reverse of the direction in the request
            // theory.
            string xml = serial.CreateTransactionResponseXml(response);

            Assert.Equal(FdtCommunicationSchemaTransformer.TypeOfTransactionResponse.TransactionResponse, serial.GetTypeOfTransactionResponse(xml));
            SameValues.Assert(response, tcp.CreateTransactionResponseFromXml(xml));
        }

        [Fact]
        public void OptionalResponseDataMayBeLeftOut()
        {
            // A diagnostics response without a data attribute reads back with DiagnosticsData null
            // rather than an empty array.
            var diagnostics = (ModbusDiagnosticsResponse)tcp.CreateTransactionResponseFromXml(Doc("<DiagnosticsRsp communicationReference=\"" + Reference + "\" diagnosticsSubFct=\"000a\"/>"));
            Assert.Null(diagnostics.DiagnosticsData);
            // Writing null events and reading them back also gives null.
            var log = (ModbusGetCommEventLogResponse)tcp.CreateTransactionResponseFromXml(tcp.CreateTransactionResponseXml(new ModbusGetCommEventLogResponse(Reference, 1, 2, 3, null)));
            Assert.Null(log.Events);

            // Empty arrays, unlike null, are round-tripped and handed to SameValues.Assert with
            // the original.
            var emptyLog = new ModbusGetCommEventLogResponse(Reference, 1, 0, 3, new byte[0]);
            SameValues.Assert(emptyLog, tcp.CreateTransactionResponseFromXml(tcp.CreateTransactionResponseXml(emptyLog)));
            var emptyDiagnostics = new ModbusDiagnosticsResponse(Reference, 0x000A, new ushort[0]);
            SameValues.Assert(emptyDiagnostics, tcp.CreateTransactionResponseFromXml(tcp.CreateTransactionResponseXml(emptyDiagnostics)));
        }

        [Fact]
        public void TransactionDocumentsThatCannotBeReadAreRefused()
        {
            // Local helper that builds a holding-registers response document with a chosen
            // registerValues attribute.
            string registers(string values) => Doc("<ReadHoldingRegistersRsp communicationReference=\"" + Reference + "\" registerValues=\"" + values + "\"/>");
            // Three malformed registerValues strings follow: 00zz holds letters that are not hex
            // digits, 00010 has five characters and the last is empty. Each is expected to be
            // refused.
            Assert.Throws<FdtXmlTransformationException>(() => tcp.CreateTransactionResponseFromXml(registers("00zz")));
            Assert.Throws<FdtXmlTransformationException>(() => tcp.CreateTransactionResponseFromXml(registers("00010")));
            Assert.Throws<FdtXmlTransformationException>(() => tcp.CreateTransactionResponseFromXml(registers("")));
            // No communicationReference attribute.
            Assert.Throws<FdtXmlTransformationException>(() => tcp.CreateTransactionResponseFromXml(Doc("<ReadCoilsRsp multipleCoilValues=\"101\"/>")));
            // The privateResponse value has three characters, an odd count of digits.
            Assert.Throws<FdtXmlTransformationException>(() => tcp.CreateTransactionResponseFromXml(Doc("<PrivateModbusRsp communicationReference=\"" + Reference + "\" privateResponse=\"abc\"/>")));
            // A response element name the transformer does not know is refused both by the reader
            // and by the type check.
            Assert.Throws<FdtXmlTransformationException>(() => tcp.CreateTransactionResponseFromXml(Doc("<UnknownRsp communicationReference=\"" + Reference + "\"/>")));
            Assert.Throws<FdtXmlTransformationException>(() => tcp.GetTypeOfTransactionResponse(Doc("<UnknownRsp/>")));

            // Reading a request needs a communicationReference. A missing attribute, a value that
            // is not a GUID and an empty value are each refused, as is an unknown request element.
            Assert.Throws<FdtXmlTransformationException>(() => tcp.CreateTransactionRequestFromXml(Doc("<ReadCoilsReq startAddress=\"1\" quantity=\"2\"/>")));
            Assert.Throws<FdtXmlTransformationException>(() => tcp.CreateTransactionRequestFromXml(Doc("<ReadCoilsReq communicationReference=\"{bad}\" startAddress=\"1\" quantity=\"2\"/>")));
            Assert.Throws<FdtXmlTransformationException>(() => tcp.CreateTransactionRequestFromXml(Doc("<ReadCoilsReq communicationReference=\"\" startAddress=\"1\" quantity=\"2\"/>")));
            Assert.Throws<FdtXmlTransformationException>(() => tcp.CreateTransactionRequestFromXml(Doc("<UnknownReq communicationReference=\"" + Reference + "\"/>")));
            Assert.Throws<FdtXmlTransformationException>(() => tcp.GetTypeOfTransactionRequest(Doc("<UnknownReq/>")));
        }

        [Fact]
        public void CommunicationErrorKeepsItsValues()
        {
            // All four values are set, so the comparison after reading covers the code and
            // descriptor too.
            var error = new CommunicationError(CommunicationErrors.ConnectionLost, "Device 7") { ErrorCode = "0x0B", ErrorDescriptor = "gateway target failed to respond" };
            string xml = tcp.CreateCommunicationErrorXml(error);

            // The type check tells a communication error document apart from a transaction
            // response.
            Assert.Equal(FdtCommunicationSchemaTransformer.TypeOfTransactionResponse.CommunicationError, tcp.GetTypeOfTransactionResponse(xml));
            SameValues.Assert(error, serial.CreateCommunicationErrorFromXml(xml));

            // The document for responses carries only the label. The error is expected to be
            // UnknownError, with code and descriptor null.
            var forResponses = tcp.CreateCommunicationErrorFromXml(tcp.CreateCommunicationErrorXmlForResponses("Device 8"));
            Assert.Equal((CommunicationErrors.UnknownError, "Device 8", null, null), (forResponses.Error, forResponses.DtmSystemGuiLabel, forResponses.ErrorCode, forResponses.ErrorDescriptor));

            // An unknown communicationError value falls back to UnknownError, and an empty tag
            // gives the label not available.
            var unknown = tcp.CreateCommunicationErrorFromXml(Doc("<fdt:CommunicationError communicationError=\"noSuchError\" tag=\"\"/>"));
            Assert.Equal((CommunicationErrors.UnknownError, "not available"), (unknown.Error, unknown.DtmSystemGuiLabel));
            // A document without a CommunicationError element is refused.
            Assert.Throws<FdtXmlTransformationException>(() => tcp.CreateCommunicationErrorFromXml(Doc("<ReadCoilsRsp/>")));
        }
    }
}
