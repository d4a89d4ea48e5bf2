/*
 * Converts Modbus communication objects to and from XML strings in the FDT Modbus communication
 * schema, in both directions. Parsing goes through CreateXElementWithCheck, then a lookup of the
 * expected element by name in the Modbus namespace, then a reference lookup, then a per-message
 * builder that reads the attributes and calls the matching Modbus constructor. Writing runs the
 * other way: a type test picks a GetXmlFrom* method, which wraps one message element in an FDT
 * root and returns the result of XElement.ToString(). The class holds no instance state of its
 * own; the only shared data is the static namespace fields. Addresses and quantities are written
 * in decimal, register values, masks and codes as lower-case hex, and coil lists as strings of '0'
 * and '1'.
 */
using Fdt.Communication;
using Fdt.Communication.Modbus;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace Fdt.Transformers.Modbus
{
    /// <summary>
    /// XML Transformer base class for Modbus
    /// This class has two purposes:
    /// 1. It serves as base class for specific Modbus transformers
    /// 2. This layer hides all the details of the FDT XML format from the specific transfomers
    /// </summary>
    public abstract class ModbusFdtCommunicationSchemaTransformer
        : FdtCommunicationSchemaTransformer2
    {
        /// <summary>
        /// Modbus Comm Schema namespace
        /// </summary>
        protected static XNamespace NsModbusCommunication = "x-schema:FDTModbusCommunicationSchema.xml";

        /// <summary>
        /// Fdt Parent schema namespace
        /// </summary>
        protected static XNamespace NsFdtParam = "x-schema:DTMParameterSchema.xml";

        /// <summary>
        /// Modbus address schema namespace
        /// </summary>
        protected static XNamespace NsModbusAddress = "x-schema:FDTModbusAddressSchema.xml";

        /// <summary>
        /// Indicates whether the object can originate a client side connection and act as a client for receiving device initiated data transfer.
        /// </summary>
        public override bool IsDeviceInitiatedDataTransferSupportedByProtocol
        {
            get
            {
                // The value is a constant, so no Modbus transformer built on this class reports
                // support for device-initiated data transfer unless a derived class overrides the
                // property again.
                return false;
            }
        }

        //## ConnectResponse  ############################################################
        /// <summary>
        /// This method creates a ConnectResponse object from the input xml.
        /// If the xml can not be parsed a FdtXmlTransformationException is thrown.
        /// </summary>
        /// <param name="xmlDocument"></param>
        /// <returns></returns>
        public override ConnectResponse CreateConnectResponseFromXml(string xmlDocument)
        {
            // Empty, null or malformed input does not get past this call; each of those cases
            // surfaces as FdtXmlTransformationException before any element lookup.
            XElement element = CreateXElementWithCheck(xmlDocument);
            // Descendants searches the whole tree, so ConnectResponse may sit at any depth below
            // the root. When several are present, the first in document order is used.
            XElement connectResponse = element.Descendants(NsModbusCommunication + "ConnectResponse").FirstOrDefault();

            if (connectResponse != null)
            {
                // get reference
                Guid communicationReference = GetCommunicationReferenceWithCheck(connectResponse);

                // create response
                var response = new Fdt.Communication.Modbus.ModbusConnectResponse(communicationReference, null);
                // Only the reference read from the XML goes into the response. The constructor's
                // second argument is null, so nothing else from the element is carried over.
                return response;
            }
            else
            {
                // Reached when no ConnectResponse exists in the Modbus namespace, for example when
                // the element is present but unqualified or in another namespace.
                throw new FdtXmlTransformationException("The expected element 'ConnectResponse' could not be found in the provided xml document.");
            }
        }

        /// <summary>
        /// This method creates a xml document from the given ConnectResponse object.
        /// </summary>
        /// <param name="response"></param>
        /// <returns></returns>
        public override string CreateConnectResponseXml(ConnectResponse response)
        {
            CheckForNull(response);

            // The as-cast gives null for any ConnectResponse that is not the Modbus type, so other
            // protocol responses are rejected here even though they would have a reference.
            Fdt.Communication.Modbus.ModbusConnectResponse modbusResponse = response as Fdt.Communication.Modbus.ModbusConnectResponse;
            if (modbusResponse == null)
            {
                throw new FdtXmlTransformationException("The provided object is not of expected type");
            }

            // The root carries three prefix declarations (fdt, fdtparam, mb). They control only
            // how prefixes appear in the serialized text; the names of the elements below do not
            // depend on them.
            var element = new XElement(NsModbusCommunication + "FDT",
                                       new XAttribute(XNamespace.Xmlns + "fdt", Fdt121Schema.NsFdt.ToString()),
                                       new XAttribute(XNamespace.Xmlns + "fdtparam", NsFdtParam.ToString()),
                                       new XAttribute(XNamespace.Xmlns + "mb", NsModbusAddress.ToString()));

            XElement connectResponse = new XElement(NsModbusCommunication + "ConnectResponse");
            // Guid.ToString() uses the default hyphenated 36-character form, which new
            // Guid(string) in GetCommunicationReferenceWithCheck reads back unchanged. The value
            // is read from the base-typed parameter; after the successful cast this is the same
            // object as modbusResponse.
            var myref = new XAttribute("communicationReference", response.CommunicationReference.ToString());
            connectResponse.Add(myref);
            element.Add(connectResponse);

            // XElement.ToString() returns indented text without an XML declaration. The parsing
            // methods of this class accept that form.
            return element.ToString();
        }


        #region Connect, Disconnect + Abort Request/Response
        // ## DisconnectRequest ##########################################################
        /// <summary>
        /// Creates a DisconnectRequest from the given xml string.
        /// If the xml can not be parsed a FdtXmlTransformationException is thrown.
        /// </summary>
        /// <param name="xmlDocument"></param>
        /// <returns></returns>
        public override DisconnectRequest CreateDisconnectRequestFromXml(string xmlDocument)
        {
            // The document is parsed once here, and the same root is then searched for either a
            // disconnect or an abort element.
            XElement element = CreateXElementWithCheck(xmlDocument);
            bool isAbort;
            // The helper looks for DisconnectRequest first and falls back to Abort. It sets
            // isAbort to tell the two apart, and it throws when neither is found, so the returned
            // element is never null.
            XElement disconnectRequest = GetDisconnectRequestOrAbortFromXml(element, out isAbort);

            // get reference
            Guid communicationReference = GetCommunicationReferenceWithCheck(disconnectRequest);

            // create request
            var request = new Fdt.Communication.Modbus.ModbusDisconnectRequest(communicationReference);
            // A document that held Abort instead of DisconnectRequest produces a disconnect
            // request with AbortPendingTransactions set to true. The reference comes from
            // whichever of the two elements was found.
            request.AbortPendingTransactions = isAbort;
            return request;
        }

        /// <summary>
        /// Creates a xml string from the given DisconnectRequest object.
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public override string CreateDisconnectRequestXml(DisconnectRequest request)
        {
            CheckForNull(request);

            // The cast limits this writer to Modbus disconnect requests; any other
            // DisconnectRequest subtype leads to the exception below.
            Fdt.Communication.Modbus.ModbusDisconnectRequest modbusRequest = request as Fdt.Communication.Modbus.ModbusDisconnectRequest;
            if (modbusRequest == null)
            {
                throw new FdtXmlTransformationException("The provided object is not of expected type");
            }

            // The root has the same three prefix declarations as the connect response, so both
            // documents start the same way.
            var element = new XElement(NsModbusCommunication + "FDT",
                                       new XAttribute(XNamespace.Xmlns + "fdt", Fdt121Schema.NsFdt.ToString()),
                                       new XAttribute(XNamespace.Xmlns + "fdtparam", NsFdtParam.ToString()),
                                       new XAttribute(XNamespace.Xmlns + "mb", NsModbusAddress.ToString()));

            // The element is written as DisconnectRequest and carries only the reference
            // attribute.
            var disconnectRequest = new XElement(NsModbusCommunication + "DisconnectRequest");
            var myref = new XAttribute("communicationReference", request.CommunicationReference.ToString());
            disconnectRequest.Add(myref);
            element.Add(disconnectRequest);

            return element.ToString();
        }

        // ## DisconnectResponse #########################################################
        /// <summary>
        /// Creates a DisconnectResponse from the given xml string.
        /// If the xml can not be parsed a FdtXmlTransformationException is thrown.
        /// </summary>
        /// <param name="xmlDocument"></param>
        /// <returns></returns>
        public override DisconnectResponse CreateDisconnectResponseFromXml(string xmlDocument)
        {
            XElement element = CreateXElementWithCheck(xmlDocument);
            // The first DisconnectResponse in document order is used. As with the connect
            // response, it must be in the Modbus namespace.
            XElement disconnectResponse = element.Descendants(NsModbusCommunication + "DisconnectResponse").FirstOrDefault();

            if (disconnectResponse != null)
            {
                // get reference
                Guid communicationReference = GetCommunicationReferenceWithCheck(disconnectResponse);

                // create response
                var response = new Fdt.Communication.Modbus.ModbusDisconnectResponse(communicationReference);

                // The response carries only the reference read from the element; there are no
                // other attributes to read.
                return response;
            }
            else
            {
                throw new FdtXmlTransformationException("The expected element 'DisconnectResponse' could not be found in the provided xml document.");
            }
        }

        /// <summary>
        /// Creates a DisconnectResponse object for an abort.
        /// </summary>
        /// <param name="communicationReference"></param>
        /// <returns></returns>
        public override DisconnectResponse CreateDisconnectResponseForAbort(Guid communicationReference)
        {
            // Builds the object directly from the given reference without parsing or producing any
            // XML.
            return new Fdt.Communication.Modbus.ModbusDisconnectResponse(communicationReference);
        }

        /// <summary>
        /// Creates a xml string from the given DisconnectResponse object.
        /// </summary>
        /// <param name="response"></param>
        /// <returns></returns>
        public override string CreateDisconnectResponseXml(DisconnectResponse response)
        {
            CheckForNull(response);

            // Only the Modbus response type passes; other DisconnectResponse subtypes are rejected
            // before anything is written.
            Fdt.Communication.Modbus.ModbusDisconnectResponse modbusResponse = response as Fdt.Communication.Modbus.ModbusDisconnectResponse;
            if (modbusResponse == null)
            {
                throw new FdtXmlTransformationException("The provided object is not of expected type");
            }

            // Unlike the other root elements built in this region, this one declares no prefixes.
            // The output still has the same element names because they do not depend on prefixes.
            var element = new XElement(NsModbusCommunication + "FDT");

            var disconnectResponse = new XElement(NsModbusCommunication + "DisconnectResponse");
            var myref = new XAttribute("communicationReference", response.CommunicationReference.ToString());
            disconnectResponse.Add(myref);
            element.Add(disconnectResponse);

            // The returned text holds the FDT root with a single DisconnectResponse child.
            return element.ToString();
        }
        #endregion

        #region TransactionRequest/Response
        /// <summary>
        /// This method creates a minimal transaction response of the same type
        /// as the given transaction request.
        /// Thereby it fills in the error details of the general infrastructure.
        /// </summary>
        /// <param name="transactionRequest"></param>
        public override TransactionResponse CreateEmptyTransactionResponse(TransactionRequest transactionRequest)
        {
            CheckForNull(transactionRequest);
            // A fresh reference is generated on every call; nothing from the request's own
            // reference is copied into the response.
            Guid communicationReference = Guid.NewGuid();

            // A three-byte zero buffer shared by the comm-event-log, report-slave-ID,
            // encapsulated-transport and private branches. The same array instance is passed to
            // each constructor that receives it during this call.
            byte[] emptyArrayOfBytes = new byte[3];

            // The else-if chain returns on the first type that matches. Bit-based responses get an
            // empty BitArray, register-based responses a one-element zero array, and counters and
            // codes zero. For example, a ModbusReadHoldingRegistersRequest yields a response
            // holding one register with value 0.
            if (transactionRequest is Communication.Modbus.ModbusReadCoilsRequest)
            {
                return new Communication.Modbus.ModbusReadCoilsResponse(communicationReference, new BitArray(0));
            }
            else if (transactionRequest is Communication.Modbus.ModbusReadDiscreteInputsRequest)
            {
                return new Communication.Modbus.ModbusReadDiscreteInputsResponse(communicationReference, new BitArray(0));
            }
            else if (transactionRequest is Communication.Modbus.ModbusReadHoldingRegistersRequest)
            {
                return new Communication.Modbus.ModbusReadHoldingRegistersResponse(communicationReference, new ushort[1]);
            }
            else if (transactionRequest is Communication.Modbus.ModbusReadInputRegistersRequest)
            {
                return new Communication.Modbus.ModbusReadInputRegistersResponse(communicationReference, new ushort[1]);
            }
            else if (transactionRequest is Communication.Modbus.ModbusWriteSingleCoilRequest)
            {
                return new Communication.Modbus.ModbusWriteSingleCoilResponse(communicationReference);
            }
            else if (transactionRequest is Communication.Modbus.ModbusWriteSingleRegisterRequest)
            {
                return new Communication.Modbus.ModbusWriteSingleRegisterResponse(communicationReference);
            }
            else if (transactionRequest is Communication.Modbus.ModbusReadExceptionStatusRequest)
            {
                return new Communication.Modbus.ModbusReadExceptionStatusResponse(communicationReference, 0);
            }
            else if (transactionRequest is Communication.Modbus.ModbusDiagnosticsRequest)
            {
                return new Communication.Modbus.ModbusDiagnosticsResponse(communicationReference, 0, new ushort[1]);
            }
            else if (transactionRequest is Communication.Modbus.ModbusGetCommEventCounterRequest)
            {
                return new Communication.Modbus.ModbusGetCommEventCounterResponse(communicationReference, 0, 0);
            }
            else if (transactionRequest is Communication.Modbus.ModbusGetCommEventLogRequest)
            {
                return new Communication.Modbus.ModbusGetCommEventLogResponse(communicationReference, 0, 0, 0, emptyArrayOfBytes);
            }
            else if (transactionRequest is Communication.Modbus.ModbusWriteMultipleCoilsRequest)
            {
                return new Communication.Modbus.ModbusWriteMultipleCoilsResponse(communicationReference);
            }
            else if (transactionRequest is Communication.Modbus.ModbusWriteMultipleRegistersRequest)
            {
                return new Communication.Modbus.ModbusWriteMultipleRegistersResponse(communicationReference);
            }
            else if (transactionRequest is Communication.Modbus.ModbusReportSlaveIDRequest)
            {
                return new Communication.Modbus.ModbusReportSlaveIDResponse(communicationReference, emptyArrayOfBytes);
            }
            else if (transactionRequest is Communication.Modbus.ModbusReadFileRecordRequest)
            {
                // File record reads get an empty sub-response list rather than a placeholder
                // entry.
                return new Communication.Modbus.ModbusReadFileRecordResponse(communicationReference, new FdtList<Communication.Modbus.ModbusReadFileSubResponse>());
            }
            else if (transactionRequest is Communication.Modbus.ModbusWriteFileRecordRequest)
            {
                return new Communication.Modbus.ModbusWriteFileRecordResponse(communicationReference);
            }
            else if (transactionRequest is Communication.Modbus.ModbusMaskWriteRegisterRequest)
            {
                return new Communication.Modbus.ModbusMaskWriteRegisterResponse(communicationReference);
            }
            else if (transactionRequest is Communication.Modbus.ModbusReadWriteRegistersRequest)
            {
                return new Communication.Modbus.ModbusReadWriteRegistersResponse(communicationReference, new ushort[1]);
            }
            else if (transactionRequest is Communication.Modbus.ModbusReadFiFoQueueRequest)
            {
                return new Communication.Modbus.ModbusReadFiFoQueueResponse(communicationReference, new ushort[1]);
            }
            else if (transactionRequest is Communication.Modbus.ModbusEncapsulatedInterfaceTransportRequest)
            {
                return new Communication.Modbus.ModbusEncapsulatedInterfaceTransportResponse(communicationReference, 0, emptyArrayOfBytes);
            }
            else if (transactionRequest is Communication.Modbus.ModbusReadDeviceIdentificationRequest)
            {
                // Every numeric field of the identification response is zero, moreFollows is false
                // and the object list is empty.
                return new Communication.Modbus.ModbusReadDeviceIdentificationResponse(communicationReference, 0, 0, false, 0, 0, new FdtList<Communication.Modbus.ModbusIdentificationObject>());
            }
            else if (transactionRequest is Communication.Modbus.ModbusPrivateRequest)
            {
                return new Communication.Modbus.ModbusPrivateResponse(communicationReference, emptyArrayOfBytes);
            }
            else if (transactionRequest is Communication.Modbus.ModbusUnconfirmedPrivateRequest)
            {
                return new Communication.Modbus.ModbusUnconfirmedPrivateResponse(communicationReference);
            }
            // Any TransactionRequest type not tested above, including a non-Modbus one, ends here.
            throw new FdtXmlTransformationException("Given request is not supported by this transformer.");
        }

        /// <summary>
        /// This method creates a transaction request from a xml string.
        /// If the xml string can not be parsed to a transaction request
        /// an FdtXmlTransformationException is thrown.
        /// The communicationReference is available after calling this method.
        /// </summary>
        /// <param name="xmlDocument"></param>
        /// <returns></returns>
        public override TransactionRequest CreateTransactionRequestFromXml(string xmlDocument)
        {
            Guid communicationReference;
            // The reference is read and validated by the overload below even though this caller
            // discards it, so a document without a usable reference still fails.
            return CreateTransactionRequestFromXml(xmlDocument, out communicationReference);
        }

        /// <summary>
        /// This method creates a transaction request from a xml string.
        /// If the xml string can not be parsed to a transaction request
        /// an FdtXmlTransformationException is thrown.
        /// The communicationReference is available after calling this method.
        /// </summary>
        /// <param name="xmlDocument"></param>
        /// <param name="communicationReference"></param>
        /// <returns></returns>
        public override TransactionRequest CreateTransactionRequestFromXml(string xmlDocument, out Guid communicationReference)
        {
            // Parsing failures surface as FdtXmlTransformationException from the helper before any
            // lookup.
            XElement element = CreateXElementWithCheck(xmlDocument);

            // The reference is taken from the first direct child of the root that carries it. This
            // happens before any request element is looked for, so a missing or malformed
            // reference fails the call even when a valid request element is present.
            communicationReference = GetCommunicationReferenceFromElementsWithCheck(element);

            // Stays null until a lookup matches. The check at the end of the method relies on this
            // initial value.
            TransactionRequest request = null;

            // Each lookup below runs regardless of earlier matches, and none is an else branch. If
            // a document held more than one kind of request element, the assignment from the last
            // matching lookup would be the one returned.
            XElement requestElement = element.Descendants(NsModbusCommunication + "ReadCoilsReq").FirstOrDefault();

            if (requestElement != null)
            {
                // The builders read only payload attributes. The reference read above is returned
                // to the caller separately and is not stored in the request object.
                request = GetReadCoilsRequest(requestElement);
            }

            requestElement = element.Descendants(NsModbusCommunication + "ReadDiscreteInputsReq").FirstOrDefault();

            if (requestElement != null)
            {
                // Discrete inputs use the same startAddress and quantity attributes as coils, both
                // in decimal.
                request = GetReadDiscreteInputsRequest(requestElement);
            }

            requestElement = element.Descendants(NsModbusCommunication + "ReadHoldingRegistersReq").FirstOrDefault();

            if (requestElement != null)
            {
                // Holding-register reads share the address and quantity layout of the coil read.
                request = GetReadHoldingRegistersRequest(requestElement);
            }

            requestElement = element.Descendants(NsModbusCommunication + "ReadInputRegistersReq").FirstOrDefault();

            if (requestElement != null)
            {
                // Input-register reads share the address and quantity layout of the coil read.
                request = GetReadInputRegistersRequest(requestElement);
            }

            requestElement = element.Descendants(NsModbusCommunication + "WriteSingleCoilReq").FirstOrDefault();

            if (requestElement != null)
            {
                // The single-coil builder reads its on or off state from a "1" or "0" attribute.
                request = GetWriteSingleCoilRequest(requestElement);
            }

            requestElement = element.Descendants(NsModbusCommunication + "WriteSingleRegisterReq").FirstOrDefault();

            if (requestElement != null)
            {
                // The single-register builder reads the address in decimal and the value in hex.
                request = GetWriteSingleRegisterRequest(requestElement);
            }

            requestElement = element.Descendants(NsModbusCommunication + "ReadExceptionStatusReq").FirstOrDefault();

            if (requestElement != null)
            {
                // Exception status requests carry no payload; the element only has to exist.
                request = GetReadExceptionStatusRequest(requestElement);
            }

            requestElement = element.Descendants(NsModbusCommunication + "DiagnosticsReq").FirstOrDefault();

            if (requestElement != null)
            {
                // Diagnostics needs both a hex subfunction and non-empty hex data.
                request = GetDiagnosticsRequest(requestElement);
            }

            requestElement = element.Descendants(NsModbusCommunication + "GetCommEventCounterReq").FirstOrDefault();

            if (requestElement != null)
            {
                // The comm-event-counter builder ignores the element's attributes entirely.
                request = GetCommEventCounterRequest(requestElement);
            }

            requestElement = element.Descendants(NsModbusCommunication + "GetCommEventLogReq").FirstOrDefault();

            if (requestElement != null)
            {
                // Like the counter request, the event-log request needs only the element to be
                // present.
                request = GetCommEventLogRequest(requestElement);
            }

            requestElement = element.Descendants(NsModbusCommunication + "WriteMultipleCoilsReq").FirstOrDefault();

            if (requestElement != null)
            {
                // Multiple coils are read from a '0'/'1' string, one character per coil.
                request = GetWriteMultipleCoilsRequest(requestElement);
            }

            requestElement = element.Descendants(NsModbusCommunication + "WriteMultipleRegistersReq").FirstOrDefault();

            if (requestElement != null)
            {
                // Register values are read as groups of four hex digits.
                request = GetWriteMultipleRegistersRequest(requestElement);
            }

            requestElement = element.Descendants(NsModbusCommunication + "ReportSlaveIDReq").FirstOrDefault();

            if (requestElement != null)
            {
                // The element name uses the capitalised "ID" spelling, and the lookup must match
                // it exactly.
                request = GetReportSlaveIdRequest(requestElement);
            }

            requestElement = element.Descendants(NsModbusCommunication + "ReadFileRecordReq").FirstOrDefault();

            if (requestElement != null)
            {
                // File record reads collect every ReadFileSubRequest element below the request, in
                // document order.
                request = GetReadFileRecordRequest(requestElement);
            }

            requestElement = element.Descendants(NsModbusCommunication + "WriteFileRecordReq").FirstOrDefault();

            if (requestElement != null)
            {
                // File record writes collect every WriteFileSubRequest element in the same way as
                // the read variant.
                request = GetWriteFileRecordRequest(requestElement);
            }

            requestElement = element.Descendants(NsModbusCommunication + "MaskWriteRegisterReq").FirstOrDefault();

            if (requestElement != null)
            {
                // The element name is MaskWriteRegisterReq, while the builder it calls is named
                // for registers.
                request = GetMaskWriteRegistersRequest(requestElement);
            }

            requestElement = element.Descendants(NsModbusCommunication + "ReadWriteRegistersReq").FirstOrDefault();

            if (requestElement != null)
            {
                // Read/write requests need four attributes, including non-empty hex write data.
                request = GetReadWriteRegistersRequest(requestElement);
            }

            requestElement = element.Descendants(NsModbusCommunication + "ReadFifoQueueReq").FirstOrDefault();

            if (requestElement != null)
            {
                // The element name spells "Fifo" with a lower-case f, while the request type
                // spells it "FiFo".
                request = GetReadFifoQueueRequest(requestElement);
            }

            requestElement = element.Descendants(NsModbusCommunication + "EncapsulatedInterfaceTransportReq").FirstOrDefault();

            if (requestElement != null)
            {
                // Encapsulated transport needs a hex MEI type and non-empty hex MEI data.
                request = GetEncapsulatedInterfaceTransportRequest(requestElement);
            }

            requestElement = element.Descendants(NsModbusCommunication + "ReadDeviceIdentificationReq").FirstOrDefault();

            if (requestElement != null)
            {
                // Device identification mixes decimal and hex attributes; see its builder.
                request = GetReadDeviceIdentificationRequest(requestElement);
            }

            requestElement = element.Descendants(NsModbusCommunication + "PrivateModbusReq").FirstOrDefault();

            if (requestElement != null)
            {
                // Private requests carry their payload as one hex byte string.
                request = GetPrivateModbusRequest(requestElement);
            }

            requestElement = element.Descendants(NsModbusCommunication + "UnconfirmedPrivateModbusReq").FirstOrDefault();

            if (requestElement != null)
            {
                // The unconfirmed variant reads the same privateRequest attribute as the confirmed
                // one.
                request = GetUnConfirmedPrivateModbusRequest(requestElement);
            }

            // Still null means none of the known request element names was found in the Modbus
            // namespace anywhere under the root.
            if (request == null)
            {
                throw new FdtXmlTransformationException("The expected element could not be found in the provided xml document.");
            }

            return request;
        }

        /// <summary>
        /// This method creates a TransactionRequest object from the given xml element.
        /// If the element can not be parsed a FdtXmlTransformationException is thrown
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public TransactionRequest GetReadCoilsRequest(XElement element)
        {
            // Both attributes are fetched through GetAttributeWithCheck, and their Value is read
            // without a null test, so this builder relies on the helper for missing attributes.
            XAttribute startAddressAttribute = GetAttributeWithCheck(element, "startAddress");
            XAttribute quantityAttribute = GetAttributeWithCheck(element, "quantity");

            // UInt16.Parse without a style or culture argument reads decimal text. For example,
            // "100" gives 100. Values above 65535 or non-digit text throw the framework's
            // OverflowException or FormatException, which are not wrapped here.
            ModbusReadCoilsRequest readCoilsRequest = new ModbusReadCoilsRequest(UInt16.Parse(startAddressAttribute.Value),
                                                                                 UInt16.Parse(quantityAttribute.Value));
            return readCoilsRequest;
        }

        /// <summary>
        /// The constructor receives the start address first and the quantity second, the same order
        /// as the coil read.
        /// </summary>
        public TransactionRequest GetReadDiscreteInputsRequest(XElement element)
        {
            // The attribute names are the same as for coils, so the writer for discrete inputs
            // must emit startAddress and quantity.
            XAttribute startAddressAttribute = GetAttributeWithCheck(element, "startAddress");
            XAttribute quantityAttribute = GetAttributeWithCheck(element, "quantity");

            // Both values are parsed as decimal, matching the InvariantCulture decimal text
            // written by GetXmlFromReadDiscreteInputsRequest.
            ModbusReadDiscreteInputsRequest readDiscreteInputsRequest = new ModbusReadDiscreteInputsRequest(UInt16.Parse(startAddressAttribute.Value),
                                                                                                            UInt16.Parse(quantityAttribute.Value));
            return readDiscreteInputsRequest;
        }

        /// <summary>
        /// The holding-register builder has the same shape as the coil builder, with a different
        /// constructor.
        /// </summary>
        public TransactionRequest GetReadHoldingRegistersRequest(XElement element)
        {
            XAttribute startAddressAttribute = GetAttributeWithCheck(element, "startAddress");
            XAttribute quantityAttribute = GetAttributeWithCheck(element, "quantity");

            // For example, startAddress "0" and quantity "10" give a request for ten registers
            // from address 0.
            ModbusReadHoldingRegistersRequest readHoldingRegistersRequest = new ModbusReadHoldingRegistersRequest(UInt16.Parse(startAddressAttribute.Value),
                                                                                                                  UInt16.Parse(quantityAttribute.Value));
            return readHoldingRegistersRequest;
        }

        /// <summary>
        /// The input-register builder uses the same decimal attributes as the holding-register
        /// builder.
        /// </summary>
        public TransactionRequest GetReadInputRegistersRequest(XElement element)
        {
            XAttribute startAddressAttribute = GetAttributeWithCheck(element, "startAddress");
            XAttribute quantityAttribute = GetAttributeWithCheck(element, "quantity");

            // Both attributes go through the same unwrapped decimal parse, so bad digits raise
            // framework exceptions.
            ModbusReadInputRegistersRequest readInputRegistersRequest = new ModbusReadInputRegistersRequest(UInt16.Parse(startAddressAttribute.Value),
                                                                                                            UInt16.Parse(quantityAttribute.Value));
            return readInputRegistersRequest;
        }

        /// <summary>
        /// The address is decimal, and the coil state is compared as text rather than parsed.
        /// </summary>
        public TransactionRequest GetWriteSingleCoilRequest(XElement element)
        {
            XAttribute outputAddress = GetAttributeWithCheck(element, "outputAddress");
            XAttribute singleCoilValue = GetAttributeWithCheck(element, "singleCoilValue");

            // Only the exact text "1" means on. "0", "true", "01" or any other value all give
            // false, with no exception. The writer emits "1" or "0".
            ModbusWriteSingleCoilRequest writeSingleCoilRequest = new ModbusWriteSingleCoilRequest(UInt16.Parse(outputAddress.Value),
                                                                                                   singleCoilValue.Value == "1");
            return writeSingleCoilRequest;
        }

        /// <summary>
        /// The output address is decimal, but the register value is hex.
        /// </summary>
        public TransactionRequest GetWriteSingleRegisterRequest(XElement element)
        {
            XAttribute outputAddress = GetAttributeWithCheck(element, "outputAddress");
            XAttribute singleRegister = GetAttributeWithCheck(element, "singleRegister");

            // NumberStyles.HexNumber reads the value without a prefix. For example, "00ff" gives
            // 255 and "a537" gives 42295, matching the four-digit form written with "x4".
            ModbusWriteSingleRegisterRequest writeSingleRegisterRequest = new ModbusWriteSingleRegisterRequest(UInt16.Parse(outputAddress.Value),
                                                                                                               UInt16.Parse(singleRegister.Value, NumberStyles.HexNumber));
            return writeSingleRegisterRequest;
        }

        public TransactionRequest GetReadExceptionStatusRequest(XElement element)
        {
            // The element's attributes are not read; any content of ReadExceptionStatusReq is
            // ignored.
            ModbusReadExceptionStatusRequest readExceptionStatusRequest = new ModbusReadExceptionStatusRequest();
            return readExceptionStatusRequest;
        }

        public TransactionRequest GetDiagnosticsRequest(XElement element)
        {
            // Both attributes are required, including the data attribute, unlike the diagnostics
            // response, where data is optional.
            XAttribute diagnosticsSubFct = GetAttributeWithCheck(element, "diagnosticsSubFct");
            XAttribute diagnosticsData = GetAttributeWithCheck(element, "diagnosticsData");

            // The subfunction is hex and the data is split into four-digit hex groups. For
            // example, "0000a537" gives two values, 0x0000 and 0xA537. An empty data string or a
            // length that is not a multiple of four throws FdtXmlTransformationException from the
            // converter.
            ModbusDiagnosticsRequest diagnosticsRequest = new ModbusDiagnosticsRequest(UInt16.Parse(diagnosticsSubFct.Value, NumberStyles.HexNumber),
                                                                                       ConvertBinhexStringToArrayOfUnsignedShort(diagnosticsData.Value));
            return diagnosticsRequest;
        }

        public TransactionRequest GetCommEventCounterRequest(XElement element)
        {
            // The element's attributes are not read.
            ModbusGetCommEventCounterRequest getCommEventCounterRequest = new ModbusGetCommEventCounterRequest();
            return getCommEventCounterRequest;
        }

        public TransactionRequest GetCommEventLogRequest(XElement element)
        {
            // The element's attributes are not read.
            ModbusGetCommEventLogRequest getCommEventLogRequest = new ModbusGetCommEventLogRequest();
            return getCommEventLogRequest;
        }

        public TransactionRequest GetWriteMultipleCoilsRequest(XElement element)
        {
            // The output address is decimal; the coil values come from a bit string.
            XAttribute outputAddress = GetAttributeWithCheck(element, "outputAddress");
            XAttribute multipleCoilValues = GetAttributeWithCheck(element, "multipleCoilValues");

            // Each character becomes one coil in order: "1011" gives true, false, true, true, with
            // the first character as the first coil. An empty attribute is rejected by the
            // converter.
            ModbusWriteMultipleCoilsRequest writeMultipleCoilsRequest = new ModbusWriteMultipleCoilsRequest(UInt16.Parse(outputAddress.Value),
                                                                                                            ConvertBinStringToBitArray(multipleCoilValues.Value));
            return writeMultipleCoilsRequest;
        }

        public TransactionRequest GetWriteMultipleRegistersRequest(XElement element)
        {
            // The output address is decimal; the register values come from hex text.
            XAttribute outputAddress = GetAttributeWithCheck(element, "outputAddress");
            XAttribute registerValues = GetAttributeWithCheck(element, "registerValues");

            // "0001000a" becomes two registers with values 1 and 10. The converter rejects an
            // empty value or a length that is not a multiple of four.
            ModbusWriteMultipleRegistersRequest writeMultipleRegistersRequest = new ModbusWriteMultipleRegistersRequest(UInt16.Parse(outputAddress.Value),
                                                                                                                        ConvertBinhexStringToArrayOfUnsignedShort(registerValues.Value));
            return writeMultipleRegistersRequest;
        }

        public TransactionRequest GetReportSlaveIdRequest(XElement element)
        {
            // The element's attributes are not read.
            ModbusReportSlaveIDRequest reportSlaveIdRequest = new ModbusReportSlaveIDRequest();
            return reportSlaveIdRequest;
        }

        public TransactionRequest GetReadFileRecordRequest(XElement element)
        {
            // Filled in document order, so the sub-request order in the XML is the order in the
            // request. A request element with no sub-elements yields an empty list rather than an
            // error.
            FdtList<ModbusReadFileSubRequest> readFileSubRequests = new FdtList<ModbusReadFileSubRequest>();
            // Descendants also finds sub-requests nested deeper than direct children, as long as
            // they are in the Modbus namespace.
            foreach (XElement subElement in element.Descendants(NsModbusCommunication + "ReadFileSubRequest"))
            {
                XAttribute referenceType = GetAttributeWithCheck(subElement, "referenceType");
                XAttribute fileNumber = GetAttributeWithCheck(subElement, "fileNumber");
                XAttribute recordNumber = GetAttributeWithCheck(subElement, "recordNumber");
                XAttribute quantity = GetAttributeWithCheck(subElement, "quantity");

                // All four sub-request fields are hex, unlike the decimal addresses elsewhere. For
                // example, referenceType "06" gives 6 and fileNumber "0004" gives 4. These match
                // the "x2" and "x4" text written by GetXmlFromReadFileRecordRequest.
                ModbusReadFileSubRequest readFileSubRequest = new ModbusReadFileSubRequest(Byte.Parse(referenceType.Value, NumberStyles.HexNumber), 
                                                                                           UInt16.Parse(fileNumber.Value, NumberStyles.HexNumber), 
                                                                                           UInt16.Parse(recordNumber.Value, NumberStyles.HexNumber),
                                                                                           UInt16.Parse(quantity.Value, NumberStyles.HexNumber));
                readFileSubRequests.Add(readFileSubRequest);
            }

            // The list is handed over after every sub-element has been read, so one bad
            // sub-element fails the whole request.
            ModbusReadFileRecordRequest readFileRecordRequest = new ModbusReadFileRecordRequest(readFileSubRequests);
        
            return readFileRecordRequest;
        }

        public TransactionRequest GetWriteFileRecordRequest(XElement element)
        {
            // The write variant collects WriteFileSubRequest elements with the same in-order,
            // empty-allowed behaviour as the read variant.
            FdtList<ModbusWriteFileSubRequest> writeFileSubRequests = new FdtList<ModbusWriteFileSubRequest>();
            foreach (XElement subElement in element.Descendants(NsModbusCommunication + "WriteFileSubRequest"))
            {
                XAttribute referenceType = GetAttributeWithCheck(subElement, "referenceType");
                XAttribute fileNumber = GetAttributeWithCheck(subElement, "fileNumber");
                XAttribute recordNumber = GetAttributeWithCheck(subElement, "recordNumber");
                XAttribute recordData = GetAttributeWithCheck(subElement, "recordData");

                // The reference type, file number and record number are hex. The record data is
                // read in four-digit hex groups, so "00010002" gives two values, 1 and 2, and
                // empty record data throws FdtXmlTransformationException.
                ModbusWriteFileSubRequest writeFileSubRequest = new ModbusWriteFileSubRequest(Byte.Parse(referenceType.Value, NumberStyles.HexNumber), 
                                                                                              UInt16.Parse(fileNumber.Value, NumberStyles.HexNumber), 
                                                                                              UInt16.Parse(recordNumber.Value, NumberStyles.HexNumber),
                                                                                              ConvertBinhexStringToArrayOfUnsignedShort(recordData.Value));
                writeFileSubRequests.Add(writeFileSubRequest);
            }

            ModbusWriteFileRecordRequest writeFileRecordRequest = new ModbusWriteFileRecordRequest(writeFileSubRequests);

            return writeFileRecordRequest;
        }

        public TransactionRequest GetMaskWriteRegistersRequest(XElement element)
        {
            // The reference address is decimal, while the two masks are hex.
            XAttribute referenceAddress = GetAttributeWithCheck(element, "referenceAddress");
            XAttribute andMask = GetAttributeWithCheck(element, "andMask");
            XAttribute orMask = GetAttributeWithCheck(element, "orMask");

            // For example, andMask "00f2" gives 242 and orMask "0025" gives 37. These match the
            // "x4" text written by the mask-write writer.
            ModbusMaskWriteRegisterRequest maskWriteRegisterRequest = new ModbusMaskWriteRegisterRequest(UInt16.Parse(referenceAddress.Value), 
                                                                                                         UInt16.Parse(andMask.Value, NumberStyles.HexNumber), 
                                                                                                         UInt16.Parse(orMask.Value, NumberStyles.HexNumber));
            return maskWriteRegisterRequest;
        }

        public TransactionRequest GetReadWriteRegistersRequest(XElement element)
        {
            // Three attributes are decimal and the fourth holds hex register data.
            XAttribute readStartAddress = GetAttributeWithCheck(element, "readStartAddress");
            XAttribute readQuantity = GetAttributeWithCheck(element, "readQuantity");
            XAttribute writeStartAddress = GetAttributeWithCheck(element, "writeStartAddress");
            XAttribute writeRegisterValues = GetAttributeWithCheck(element, "writeRegisterValues");

            // The read start, read quantity and write start are decimal; the write values are
            // four-digit hex groups. Non-empty write data is required, so a read/write request
            // with no values to write cannot be parsed.
            ModbusReadWriteRegistersRequest readWriteRegistersRequest = new ModbusReadWriteRegistersRequest(UInt16.Parse(readStartAddress.Value), 
                                                                                                            UInt16.Parse(readQuantity.Value), 
                                                                                                            UInt16.Parse(writeStartAddress.Value),
                                                                                                            ConvertBinhexStringToArrayOfUnsignedShort(writeRegisterValues.Value));
            return readWriteRegistersRequest;
        }
        
        public TransactionRequest GetReadFifoQueueRequest(XElement element)
        {
            // The FIFO pointer address is the only attribute and is read as decimal.
            XAttribute fifoPointerAddress = GetAttributeWithCheck(element, "fifoPointerAddress");

            // For example, "1234" is parsed as decimal 1234, not as hex.
            ModbusReadFiFoQueueRequest readFiFoQueueRequest = new ModbusReadFiFoQueueRequest(UInt16.Parse(fifoPointerAddress.Value));
            return readFiFoQueueRequest;
        }

        public TransactionRequest GetEncapsulatedInterfaceTransportRequest(XElement element)
        {
            // Both attributes are required.
            XAttribute meiType = GetAttributeWithCheck(element, "meiType");
            XAttribute meiData = GetAttributeWithCheck(element, "meiData");

            // The MEI type is one hex byte and the data is split into two-digit hex pairs. For
            // example, "0e" gives 14, and "0104" gives the bytes 1 and 4. An odd-length or empty
            // data string throws FdtXmlTransformationException.
            ModbusEncapsulatedInterfaceTransportRequest encapsulatedInterfaceTransportRequest = new ModbusEncapsulatedInterfaceTransportRequest(Byte.Parse(meiType.Value, NumberStyles.HexNumber), ConvertBinhexStringToArrayOfBytes(meiData.Value));
            return encapsulatedInterfaceTransportRequest;
        }

        public TransactionRequest GetReadDeviceIdentificationRequest(XElement element)
        {
            // Two bytes are read with different encodings, so the order of the parse styles below
            // matters.
            XAttribute readDeviceIdCode = GetAttributeWithCheck(element, "readDeviceIdCode");
            XAttribute objectId = GetAttributeWithCheck(element, "objectId");

            // readDeviceIdCode is parsed as decimal but objectId as hex. "1" and "0a" give 1 and
            // 10, while objectId "10" gives 16. Byte.Parse throws OverflowException for values
            // above 255 and is not wrapped.
            ModbusReadDeviceIdentificationRequest readDeviceIdentificationRequest = new ModbusReadDeviceIdentificationRequest(Byte.Parse(readDeviceIdCode.Value), Byte.Parse(objectId.Value, NumberStyles.HexNumber));
            return readDeviceIdentificationRequest;
        }

        public TransactionRequest GetPrivateModbusRequest(XElement element)
        {
            // The payload is one hex string of byte pairs.
            XAttribute privateRequest = GetAttributeWithCheck(element, "privateRequest");

            // "0102ff" becomes the bytes 1, 2 and 255. An empty payload is rejected by the
            // converter.
            ModbusPrivateRequest privateModbusRequest = new ModbusPrivateRequest(ConvertBinhexStringToArrayOfBytes(privateRequest.Value));
            return privateModbusRequest;
        }

        public TransactionRequest GetUnConfirmedPrivateModbusRequest(XElement element)
        {
            // The unconfirmed variant reads the same attribute and uses the same conversion as the
            // confirmed private request.
            XAttribute privateRequest = GetAttributeWithCheck(element, "privateRequest");

            // Only the constructed type differs from GetPrivateModbusRequest.
            ModbusUnconfirmedPrivateRequest privateModbusRequest = new ModbusUnconfirmedPrivateRequest(ConvertBinhexStringToArrayOfBytes(privateRequest.Value));
            return privateModbusRequest;
        }

        /// <summary>
        /// This method creates a xml string from the given transaction request.
        /// If the request can not be parsed a FdtXmlTransformationException is thrown.
        /// </summary>
        /// <param name="request"></param>
        /// <param name="communicationReference"></param>
        /// <returns></returns>
        public override string CreateTransactionRequestXml(TransactionRequest request, Guid communicationReference)
        {
            // The as-cast also yields null for a null argument, so a null request is reported with
            // the same type exception as a non-Modbus one.
            Communication.Modbus.ModbusTransactionRequest modbusRequest = request as Communication.Modbus.ModbusTransactionRequest;
            if (modbusRequest == null)
            {
                throw new FdtXmlTransformationException("The provided object is not of expected type");
            }

            // Stays null unless one of the type tests below matches. Each GetXmlFrom* method
            // returns a non-null string, so null here means no writer was chosen.
            string xmlRequest = null;

            // Every test runs, with no else between them, so the string from the last matching
            // test is returned. Each writer also repeats its own cast before adding attributes.
            if (modbusRequest is Communication.Modbus.ModbusReadCoilsRequest)
            {
                xmlRequest = GetXmlFromReadCoilsRequest(modbusRequest, communicationReference);
            }

            if (modbusRequest is Communication.Modbus.ModbusReadDiscreteInputsRequest)
            {
                xmlRequest = GetXmlFromReadDiscreteInputsRequest(modbusRequest, communicationReference);
            }

            if (modbusRequest is Communication.Modbus.ModbusReadHoldingRegistersRequest)
            {
                xmlRequest = GetXmlFromReadHoldingRegistersRequest(modbusRequest, communicationReference);
            }

            if (modbusRequest is Communication.Modbus.ModbusReadInputRegistersRequest)
            {
                xmlRequest = GetXmlFromReadInputRegistersRequest(modbusRequest, communicationReference);
            }

            if (modbusRequest is Communication.Modbus.ModbusWriteSingleCoilRequest)
            {
                xmlRequest = GetXmlFromWriteSingleCoilRequest(modbusRequest, communicationReference);
            }

            if (modbusRequest is Communication.Modbus.ModbusWriteSingleRegisterRequest)
            {
                xmlRequest = GetXmlFromWriteSingleRegisterRequest(modbusRequest, communicationReference);
            }

            if (modbusRequest is Communication.Modbus.ModbusReadExceptionStatusRequest)
            {
                xmlRequest = GetXmlFromReadExceptionStatusRequest(modbusRequest, communicationReference);
            }

            if (modbusRequest is Communication.Modbus.ModbusDiagnosticsRequest)
            {
                xmlRequest = GetXmlFromDiagnosticsRequest(modbusRequest, communicationReference);
            }

            if (modbusRequest is Communication.Modbus.ModbusGetCommEventCounterRequest)
            {
                xmlRequest = GetXmlFromGetCommEventCounterRequest(modbusRequest, communicationReference);
            }

            if (modbusRequest is Communication.Modbus.ModbusGetCommEventLogRequest)
            {
                xmlRequest = GetXmlFromGetCommEventLogRequest(modbusRequest, communicationReference);
            }

            if (modbusRequest is Communication.Modbus.ModbusWriteMultipleCoilsRequest)
            {
                xmlRequest = GetXmlFromWriteMultipleCoilsRequest(modbusRequest, communicationReference);
            }

            if (modbusRequest is Communication.Modbus.ModbusWriteMultipleRegistersRequest)
            {
                xmlRequest = GetXmlFromWriteMultipleRegistersRequest(modbusRequest, communicationReference);
            }

            if (modbusRequest is Communication.Modbus.ModbusReportSlaveIDRequest)
            {
                xmlRequest = GetXmlFromReportSlaveIdRequest(modbusRequest, communicationReference);
            }

            if (modbusRequest is Communication.Modbus.ModbusReadFileRecordRequest)
            {
                xmlRequest = GetXmlFromReadFileRecordRequest(modbusRequest, communicationReference);
            }

            if (modbusRequest is Communication.Modbus.ModbusWriteFileRecordRequest)
            {
                xmlRequest = GetXmlFromWriteFileRecordRequest(modbusRequest, communicationReference);
            }

            if (modbusRequest is Communication.Modbus.ModbusMaskWriteRegisterRequest)
            {
                xmlRequest = GetXmlFromMaskWriteRegisterRequest(modbusRequest, communicationReference);
            }

            if (modbusRequest is Communication.Modbus.ModbusReadWriteRegistersRequest)
            {
                xmlRequest = GetXmlFromReadWriteRegisterRequest(modbusRequest, communicationReference);
            }

            if (modbusRequest is Communication.Modbus.ModbusReadFiFoQueueRequest)
            {
                xmlRequest = GetXmlFromReadFifoQueueRequest(modbusRequest, communicationReference);
            }

            if (modbusRequest is Communication.Modbus.ModbusEncapsulatedInterfaceTransportRequest)
            {
                xmlRequest = GetXmlFromEncapsulatedInterfaceTransportRequest(modbusRequest, communicationReference);
            }

            if (modbusRequest is Communication.Modbus.ModbusReadDeviceIdentificationRequest)
            {
                xmlRequest = GetXmlFromReadDeviceIdentificationRequest(modbusRequest, communicationReference);
            }

            if (modbusRequest is Communication.Modbus.ModbusPrivateRequest)
            {
                xmlRequest = GetXmlFromPrivateModbusRequest(modbusRequest, communicationReference);
            }

            if (modbusRequest is Communication.Modbus.ModbusUnconfirmedPrivateRequest)
            {
                xmlRequest = GetXmlFromUnConfirmedPrivateModbusRequest(modbusRequest, communicationReference);
            }

            // A Modbus request of a subtype not listed above passes the first cast but reaches
            // this exception.
            if(xmlRequest == null)
            {
                throw new FdtXmlTransformationException("The provided object is not of expected type");
            }

            return xmlRequest;
        }

        /// <summary>
        /// This method creates a xml string from the given transaction request.
        /// If the request can not be parsed a FdtXmlTransformationException is thrown.
        /// </summary>
        /// <param name="transactionRequest"></param>
        /// <param name="communicationReference"></param>
        /// <returns></returns>
        public string GetXmlFromReadCoilsRequest(Communication.Modbus.ModbusTransactionRequest transactionRequest, Guid communicationReference)
        {
            // The root declares the fdt and mb prefixes but not fdtparam, unlike the connect and
            // disconnect documents.
            XElement element = new XElement(NsModbusCommunication + "FDT",
                                            new XAttribute(XNamespace.Xmlns + "fdt", Fdt121Schema.NsFdt.ToString()),
                                            new XAttribute(XNamespace.Xmlns + "mb", NsModbusAddress.ToString()));
            // The element name must equal the one looked for in CreateTransactionRequestFromXml,
            // or the document cannot be read back.
            XElement transactionElement = new XElement(NsModbusCommunication + "ReadCoilsReq");
            // The attribute is built up front but attached only inside the cast branch below.
            XAttribute reference = new XAttribute("communicationReference", communicationReference.ToString());


            // The dispatcher calls this method only after the matching type test, so the cast is
            // expected to succeed. Called directly with another type, the method emits a
            // ReadCoilsReq with no attributes at all.
            Fdt.Communication.Modbus.ModbusReadCoilsRequest readCoilsRequest = transactionRequest as Fdt.Communication.Modbus.ModbusReadCoilsRequest;
            if (readCoilsRequest != null)
            {
                // The InvariantCulture decimal form, for example 100 as "100", is what
                // UInt16.Parse reads back in GetReadCoilsRequest.
                XAttribute startAddress = new XAttribute("startAddress", readCoilsRequest.StartAddress.ToString(CultureInfo.InvariantCulture));
                XAttribute quantity = new XAttribute("quantity", readCoilsRequest.Quantity.ToString(CultureInfo.InvariantCulture));

                // Attribute order does not matter to the readers here, which look each attribute
                // up by name.
                transactionElement.Add(reference);
                transactionElement.Add(startAddress);
                transactionElement.Add(quantity);
            }
            // The transaction element is added even when the cast failed; it is then empty.
            element.Add(transactionElement);

            return element.ToString();
        }

        public string GetXmlFromReadDiscreteInputsRequest(Communication.Modbus.ModbusTransactionRequest transactionRequest, Guid communicationReference)
        {
            XElement element = new XElement(NsModbusCommunication + "FDT",
                                            new XAttribute(XNamespace.Xmlns + "fdt", Fdt121Schema.NsFdt.ToString()),
                                            new XAttribute(XNamespace.Xmlns + "mb", NsModbusAddress.ToString()));
            // This is the same name CreateTransactionRequestFromXml looks for.
            XElement transactionElement = new XElement(NsModbusCommunication + "ReadDiscreteInputsReq");
            XAttribute reference = new XAttribute("communicationReference", communicationReference.ToString());

            // Writers of this shape add no attributes when the cast fails; the dispatcher avoids
            // that case.
            Fdt.Communication.Modbus.ModbusReadDiscreteInputsRequest readDiscreteInputsRequest = transactionRequest as Fdt.Communication.Modbus.ModbusReadDiscreteInputsRequest;
            if (readDiscreteInputsRequest != null)
            {
                // Decimal text matches the decimal parse in GetReadDiscreteInputsRequest.
                XAttribute startAddress = new XAttribute("startAddress", readDiscreteInputsRequest.StartAddress.ToString(CultureInfo.InvariantCulture));
                XAttribute quantity = new XAttribute("quantity", readDiscreteInputsRequest.Quantity.ToString(CultureInfo.InvariantCulture));

                transactionElement.Add(reference);
                transactionElement.Add(startAddress);
                transactionElement.Add(quantity);
            }
            element.Add(transactionElement);

            return element.ToString();
        }

        public string GetXmlFromReadHoldingRegistersRequest(Communication.Modbus.ModbusTransactionRequest transactionRequest, Guid communicationReference)
        {
            XElement element = new XElement(NsModbusCommunication + "FDT",
                                            new XAttribute(XNamespace.Xmlns + "fdt", Fdt121Schema.NsFdt.ToString()),
                                            new XAttribute(XNamespace.Xmlns + "mb", NsModbusAddress.ToString()));
            // This is the same name CreateTransactionRequestFromXml looks for.
            XElement transactionElement = new XElement(NsModbusCommunication + "ReadHoldingRegistersReq");
            XAttribute reference = new XAttribute("communicationReference", communicationReference.ToString());

            Fdt.Communication.Modbus.ModbusReadHoldingRegistersRequest readHoldingRegistersRequest = transactionRequest as Fdt.Communication.Modbus.ModbusReadHoldingRegistersRequest;
            if (readHoldingRegistersRequest != null)
            {
                // Decimal, like the other read requests.
                XAttribute startAddress = new XAttribute("startAddress", readHoldingRegistersRequest.StartAddress.ToString(CultureInfo.InvariantCulture));
                XAttribute quantity = new XAttribute("quantity", readHoldingRegistersRequest.Quantity.ToString(CultureInfo.InvariantCulture));

                transactionElement.Add(reference);
                transactionElement.Add(startAddress);
                transactionElement.Add(quantity);
            }
            element.Add(transactionElement);

            return element.ToString();
        }

        public string GetXmlFromReadInputRegistersRequest(Communication.Modbus.ModbusTransactionRequest transactionRequest, Guid communicationReference)
        {
            XElement element = new XElement(NsModbusCommunication + "FDT",
                                            new XAttribute(XNamespace.Xmlns + "fdt", Fdt121Schema.NsFdt.ToString()),
                                            new XAttribute(XNamespace.Xmlns + "mb", NsModbusAddress.ToString()));
            // This is the same name CreateTransactionRequestFromXml looks for.
            XElement transactionElement = new XElement(NsModbusCommunication + "ReadInputRegistersReq");
            XAttribute reference = new XAttribute("communicationReference", communicationReference.ToString());

            Fdt.Communication.Modbus.ModbusReadInputRegistersRequest readInputRegistersRequest = transactionRequest as Fdt.Communication.Modbus.ModbusReadInputRegistersRequest;
            if (readInputRegistersRequest != null)
            {
                // Decimal, like the other read requests.
                XAttribute startAddress = new XAttribute("startAddress", readInputRegistersRequest.StartAddress.ToString(CultureInfo.InvariantCulture));
                XAttribute quantity = new XAttribute("quantity", readInputRegistersRequest.Quantity.ToString(CultureInfo.InvariantCulture));

                transactionElement.Add(reference);
                transactionElement.Add(startAddress);
                transactionElement.Add(quantity);
            }
            element.Add(transactionElement);

            return element.ToString();
        }

        public string GetXmlFromWriteSingleCoilRequest(Communication.Modbus.ModbusTransactionRequest transactionRequest, Guid communicationReference)
        {
            XElement element = new XElement(NsModbusCommunication + "FDT",
                                            new XAttribute(XNamespace.Xmlns + "fdt", Fdt121Schema.NsFdt.ToString()),
                                            new XAttribute(XNamespace.Xmlns + "mb", NsModbusAddress.ToString()));
            // This is the same name CreateTransactionRequestFromXml looks for.
            XElement transactionElement = new XElement(NsModbusCommunication + "WriteSingleCoilReq");
            XAttribute reference = new XAttribute("communicationReference", communicationReference.ToString());

            Fdt.Communication.Modbus.ModbusWriteSingleCoilRequest writeSingleCoilRequest = transactionRequest as Fdt.Communication.Modbus.ModbusWriteSingleCoilRequest;
            if (writeSingleCoilRequest != null)
            {
                XAttribute outputAddress = new XAttribute("outputAddress", writeSingleCoilRequest.OutputAddress.ToString(CultureInfo.InvariantCulture));
                // The boolean is written as "1" or "0", the only text GetWriteSingleCoilRequest
                // turns into true or false respectively.
                XAttribute singleCoilValue = new XAttribute("singleCoilValue", writeSingleCoilRequest.SingleCoilValue ? "1" : "0");

                transactionElement.Add(reference);
                transactionElement.Add(outputAddress);
                transactionElement.Add(singleCoilValue);
            }
            element.Add(transactionElement);

            return element.ToString();
        }

        public string GetXmlFromWriteSingleRegisterRequest(Communication.Modbus.ModbusTransactionRequest transactionRequest, Guid communicationReference)
        {
            XElement element = new XElement(NsModbusCommunication + "FDT",
                                            new XAttribute(XNamespace.Xmlns + "fdt", Fdt121Schema.NsFdt.ToString()),
                                            new XAttribute(XNamespace.Xmlns + "mb", NsModbusAddress.ToString()));
            // This is the same name CreateTransactionRequestFromXml looks for.
            XElement transactionElement = new XElement(NsModbusCommunication + "WriteSingleRegisterReq");
            XAttribute reference = new XAttribute("communicationReference", communicationReference.ToString());

            Fdt.Communication.Modbus.ModbusWriteSingleRegisterRequest writeSingleRegisterRequest = transactionRequest as Fdt.Communication.Modbus.ModbusWriteSingleRegisterRequest;
            if (writeSingleRegisterRequest != null)
            {
                XAttribute outputAddress = new XAttribute("outputAddress", writeSingleRegisterRequest.OutputAddress.ToString(CultureInfo.InvariantCulture));
                // "x4" gives four lower-case hex digits with leading zeros. For example, 255
                // becomes "00ff" and 42295 becomes "a537". The reader parses this back with
                // NumberStyles.HexNumber.
                XAttribute singleRegister = new XAttribute("singleRegister", writeSingleRegisterRequest.SingleRegister.ToString("x4"));

                transactionElement.Add(reference);
                transactionElement.Add(outputAddress);
                transactionElement.Add(singleRegister);
            }
            element.Add(transactionElement);

            return element.ToString();
        }

        public string GetXmlFromReadExceptionStatusRequest(Communication.Modbus.ModbusTransactionRequest transactionRequest, Guid communicationReference)
        {
            XElement element = new XElement(NsModbusCommunication + "FDT",
                                            new XAttribute(XNamespace.Xmlns + "fdt", Fdt121Schema.NsFdt.ToString()),
                                            new XAttribute(XNamespace.Xmlns + "mb", NsModbusAddress.ToString()));
            // This request has no payload, so no cast is needed and the reference is always
            // attached.
            XElement transactionElement = new XElement(NsModbusCommunication + "ReadExceptionStatusReq");
            XAttribute reference = new XAttribute("communicationReference", communicationReference.ToString());

            // Only the reference is written.
            transactionElement.Add(reference);
            element.Add(transactionElement);

            return element.ToString();
        }

        public string GetXmlFromDiagnosticsRequest(Communication.Modbus.ModbusTransactionRequest transactionRequest, Guid communicationReference)
        {
            XElement element = new XElement(NsModbusCommunication + "FDT",
                                            new XAttribute(XNamespace.Xmlns + "fdt", Fdt121Schema.NsFdt.ToString()),
                                            new XAttribute(XNamespace.Xmlns + "mb", NsModbusAddress.ToString()));
            // This is the same name CreateTransactionRequestFromXml looks for.
            XElement transactionElement = new XElement(NsModbusCommunication + "DiagnosticsReq");
            XAttribute reference = new XAttribute("communicationReference", communicationReference.ToString());

            Fdt.Communication.Modbus.ModbusDiagnosticsRequest diagnosticsRequest = transactionRequest as Fdt.Communication.Modbus.ModbusDiagnosticsRequest;
            if (diagnosticsRequest != null)
            {
                // The subfunction is written as four hex digits. For example, 10 becomes "000a".
                XAttribute diagnosticsSubFct = new XAttribute("diagnosticsSubFct", diagnosticsRequest.DiagnosticsSubFct.ToString("x4"));

                // Each value adds four hex digits, so [0, 0xA537] becomes "0000a537". A null data
                // array throws FdtXmlTransformationException from the converter. An empty array
                // becomes "", which GetDiagnosticsRequest rejects when the document is read back.
                string binHexString = ConvertArrayOfuShortToBinHexString(diagnosticsRequest.DiagnosticsData);
                XAttribute diagnosticsData = new XAttribute("diagnosticsData", binHexString);

                transactionElement.Add(reference);
                transactionElement.Add(diagnosticsSubFct);
                transactionElement.Add(diagnosticsData);
            }
            element.Add(transactionElement);

            return element.ToString();
        }

        public string GetXmlFromGetCommEventCounterRequest(Communication.Modbus.ModbusTransactionRequest transactionRequest, Guid communicationReference)
        {
            XElement element = new XElement(NsModbusCommunication + "FDT",
                                            new XAttribute(XNamespace.Xmlns + "fdt", Fdt121Schema.NsFdt.ToString()),
                                            new XAttribute(XNamespace.Xmlns + "mb", NsModbusAddress.ToString()));
            // No payload, so the reference is always attached.
            XElement transactionElement = new XElement(NsModbusCommunication + "GetCommEventCounterReq");
            XAttribute reference = new XAttribute("communicationReference", communicationReference.ToString());

            transactionElement.Add(reference);
            element.Add(transactionElement);

            return element.ToString();
        }

        public string GetXmlFromGetCommEventLogRequest(Communication.Modbus.ModbusTransactionRequest transactionRequest, Guid communicationReference)
        {
            XElement element = new XElement(NsModbusCommunication + "FDT",
                                            new XAttribute(XNamespace.Xmlns + "fdt", Fdt121Schema.NsFdt.ToString()),
                                            new XAttribute(XNamespace.Xmlns + "mb", NsModbusAddress.ToString()));
            // No payload, so the reference is always attached.
            XElement transactionElement = new XElement(NsModbusCommunication + "GetCommEventLogReq");
            XAttribute reference = new XAttribute("communicationReference", communicationReference.ToString());

            transactionElement.Add(reference);
            element.Add(transactionElement);

            return element.ToString();
        }

        public string GetXmlFromWriteMultipleCoilsRequest(Communication.Modbus.ModbusTransactionRequest transactionRequest, Guid communicationReference)
        {
            XElement element = new XElement(NsModbusCommunication + "FDT",
                                            new XAttribute(XNamespace.Xmlns + "fdt", Fdt121Schema.NsFdt.ToString()),
                                            new XAttribute(XNamespace.Xmlns + "mb", NsModbusAddress.ToString()));
            // This is the same name CreateTransactionRequestFromXml looks for.
            XElement transactionElement = new XElement(NsModbusCommunication + "WriteMultipleCoilsReq");
            XAttribute reference = new XAttribute("communicationReference", communicationReference.ToString());

            Fdt.Communication.Modbus.ModbusWriteMultipleCoilsRequest writeMultipleCoilsRequest = transactionRequest as Fdt.Communication.Modbus.ModbusWriteMultipleCoilsRequest;
            if (writeMultipleCoilsRequest != null)
            {
                XAttribute outputAddress = new XAttribute("outputAddress", writeMultipleCoilsRequest.OutputAddress.ToString(CultureInfo.InvariantCulture));

                // One character per coil in index order: [true, false, true] becomes "101". A null
                // BitArray throws; an empty one gives "", which the reader rejects.
                string binString = ConvertBitArrayToBinString(writeMultipleCoilsRequest.MultipleCoilValues);
                XAttribute multipleCoilValues = new XAttribute("multipleCoilValues", binString);

                transactionElement.Add(reference);
                transactionElement.Add(outputAddress);
                transactionElement.Add(multipleCoilValues);
            }
            element.Add(transactionElement);

            return element.ToString();
        }

        public string GetXmlFromWriteMultipleRegistersRequest(Communication.Modbus.ModbusTransactionRequest transactionRequest, Guid communicationReference)
        {
            XElement element = new XElement(NsModbusCommunication + "FDT",
                                            new XAttribute(XNamespace.Xmlns + "fdt", Fdt121Schema.NsFdt.ToString()),
                                            new XAttribute(XNamespace.Xmlns + "mb", NsModbusAddress.ToString()));
            // This is the same name CreateTransactionRequestFromXml looks for.
            XElement transactionElement = new XElement(NsModbusCommunication + "WriteMultipleRegistersReq");
            XAttribute reference = new XAttribute("communicationReference", communicationReference.ToString());

            Fdt.Communication.Modbus.ModbusWriteMultipleRegistersRequest writeMultipleRegistersRequest = transactionRequest as Fdt.Communication.Modbus.ModbusWriteMultipleRegistersRequest;
            if (writeMultipleRegistersRequest != null)
            {
                XAttribute outputAddress = new XAttribute("outputAddress", writeMultipleRegistersRequest.OutputAddress.ToString(CultureInfo.InvariantCulture));

                // Register values are written as concatenated four-digit hex groups. For example,
                // [1, 10] becomes "0001000a".
                string binHexString = ConvertArrayOfuShortToBinHexString(writeMultipleRegistersRequest.RegisterValues);
                XAttribute registerValues = new XAttribute("registerValues", binHexString);

                transactionElement.Add(reference);
                transactionElement.Add(outputAddress);
                transactionElement.Add(registerValues);
            }
            element.Add(transactionElement);

            return element.ToString();
        }

        public string GetXmlFromReportSlaveIdRequest(Communication.Modbus.ModbusTransactionRequest transactionRequest, Guid communicationReference)
        {
            XElement element = new XElement(NsModbusCommunication + "FDT",
                                            new XAttribute(XNamespace.Xmlns + "fdt", Fdt121Schema.NsFdt.ToString()),
                                            new XAttribute(XNamespace.Xmlns + "mb", NsModbusAddress.ToString()));
            // The name uses the capitalised "ID" form that the reader expects. No payload follows.
            XElement transactionElement = new XElement(NsModbusCommunication + "ReportSlaveIDReq");
            XAttribute reference = new XAttribute("communicationReference", communicationReference.ToString());

            transactionElement.Add(reference);
            element.Add(transactionElement);

            return element.ToString();
        }

        public string GetXmlFromReadFileRecordRequest(Communication.Modbus.ModbusTransactionRequest transactionRequest, Guid communicationReference)
        {
            XElement element = new XElement(NsModbusCommunication + "FDT",
                                            new XAttribute(XNamespace.Xmlns + "fdt", Fdt121Schema.NsFdt.ToString()),
                                            new XAttribute(XNamespace.Xmlns + "mb", NsModbusAddress.ToString()));
            // This is the same name CreateTransactionRequestFromXml looks for.
            XElement transactionElement = new XElement(NsModbusCommunication + "ReadFileRecordReq");
            XAttribute reference = new XAttribute("communicationReference", communicationReference.ToString());
            // Unlike the single-payload writers, the reference is attached before the cast, so it
            // is present even if the cast fails.
            transactionElement.Add(reference);

            Fdt.Communication.Modbus.ModbusReadFileRecordRequest readFileRecordRequest = transactionRequest as Fdt.Communication.Modbus.ModbusReadFileRecordRequest;
            if (readFileRecordRequest != null)
            {
                var readFileSubRequests = readFileRecordRequest.ReadFileSubRequests;
                // One ReadFileSubRequest child is added per sub-request, in list order. An empty
                // list gives a request element with only the reference.
                foreach (ModbusReadFileSubRequest readFileSubRequest in readFileSubRequests)
                {
                    XElement readFileSubElement = new XElement(NsModbusCommunication + "ReadFileSubRequest");

                    // "x2" and "x4" give two- and four-digit lower-case hex. For example,
                    // reference type 6 becomes "06" and file number 4 becomes "0004", matching the
                    // hex parses in GetReadFileRecordRequest.
                    XAttribute referenceType = new XAttribute("referenceType", readFileSubRequest.ReferenceType.ToString("x2"));
                    XAttribute fileNumber = new XAttribute("fileNumber", readFileSubRequest.FileNumber.ToString("x4"));
                    XAttribute recordNumber = new XAttribute("recordNumber", readFileSubRequest.RecordNumber.ToString("x4"));
                    XAttribute quantity = new XAttribute("quantity", readFileSubRequest.Quantity.ToString("x4"));

                    readFileSubElement.Add(referenceType);
                    readFileSubElement.Add(fileNumber);
                    readFileSubElement.Add(recordNumber);
                    readFileSubElement.Add(quantity);
                    transactionElement.Add(readFileSubElement);
                }
            }
            element.Add(transactionElement);

            return element.ToString();
        }

        public string GetXmlFromWriteFileRecordRequest(Communication.Modbus.ModbusTransactionRequest transactionRequest, Guid communicationReference)
        {
            XElement element = new XElement(NsModbusCommunication + "FDT",
                                            new XAttribute(XNamespace.Xmlns + "fdt", Fdt121Schema.NsFdt.ToString()),
                                            new XAttribute(XNamespace.Xmlns + "mb", NsModbusAddress.ToString()));
            // This is the same name CreateTransactionRequestFromXml looks for.
            XElement transactionElement = new XElement(NsModbusCommunication + "WriteFileRecordReq");
            XAttribute reference = new XAttribute("communicationReference", communicationReference.ToString());
            // As in the read variant, the reference is attached before the cast.
            transactionElement.Add(reference);

            Fdt.Communication.Modbus.ModbusWriteFileRecordRequest writeFileRecordRequest = transactionRequest as Fdt.Communication.Modbus.ModbusWriteFileRecordRequest;
            if (writeFileRecordRequest != null)
            {
                var writeFileSubRequests = writeFileRecordRequest.WriteFileSubRequests;
                // Each sub-request becomes one WriteFileSubRequest child, in list order.
                foreach (ModbusWriteFileSubRequest writeFileSubRequest in writeFileSubRequests)
                {
                    XElement writeFileSubElement = new XElement(NsModbusCommunication + "WriteFileSubRequest");

                    XAttribute referenceType = new XAttribute("referenceType", writeFileSubRequest.ReferenceType.ToString("x2"));
                    XAttribute fileNumber = new XAttribute("fileNumber", writeFileSubRequest.FileNumber.ToString("x4"));
                    XAttribute recordNumber = new XAttribute("recordNumber", writeFileSubRequest.RecordNumber.ToString("x4"));

                    // Record data uses four hex digits per value. Null data throws, and empty data
                    // produces "", which the reader rejects.
                    string binHexString = ConvertArrayOfuShortToBinHexString(writeFileSubRequest.RecordData);
                    XAttribute recordData = new XAttribute("recordData", binHexString);

                    writeFileSubElement.Add(referenceType);
                    writeFileSubElement.Add(fileNumber);
                    writeFileSubElement.Add(recordNumber);
                    writeFileSubElement.Add(recordData);
                    transactionElement.Add(writeFileSubElement);
                }
            }
            element.Add(transactionElement);

            return element.ToString();
        }

        public string GetXmlFromMaskWriteRegisterRequest(Communication.Modbus.ModbusTransactionRequest transactionRequest, Guid communicationReference)
        {
            XElement element = new XElement(NsModbusCommunication + "FDT",
                                            new XAttribute(XNamespace.Xmlns + "fdt", Fdt121Schema.NsFdt.ToString()),
                                            new XAttribute(XNamespace.Xmlns + "mb", NsModbusAddress.ToString()));
            // The element name is singular (MaskWriteRegisterReq) and matches the reader's lookup.
            XElement transactionElement = new XElement(NsModbusCommunication + "MaskWriteRegisterReq");
            XAttribute reference = new XAttribute("communicationReference", communicationReference.ToString());

            Fdt.Communication.Modbus.ModbusMaskWriteRegisterRequest maskWriteRegisterRequest = transactionRequest as Fdt.Communication.Modbus.ModbusMaskWriteRegisterRequest;
            if (maskWriteRegisterRequest != null)
            {
                // The address is written in decimal, while the masks below are in hex, mirroring
                // GetMaskWriteRegistersRequest.
                XAttribute referenceAddress = new XAttribute("referenceAddress", maskWriteRegisterRequest.ReferenceAddress.ToString(CultureInfo.InvariantCulture));
                // For example, an AND mask of 242 becomes "00f2" and an OR mask of 37 becomes
                // "0025".
                XAttribute andMask = new XAttribute("andMask", maskWriteRegisterRequest.AndMask.ToString("x4"));
                XAttribute orMask = new XAttribute("orMask", maskWriteRegisterRequest.OrMask.ToString("x4"));

                transactionElement.Add(reference);
                transactionElement.Add(referenceAddress);
                transactionElement.Add(andMask);
                transactionElement.Add(orMask);
            }
            element.Add(transactionElement);

            return element.ToString();
        }

        public string GetXmlFromReadWriteRegisterRequest(Communication.Modbus.ModbusTransactionRequest transactionRequest, Guid communicationReference)
        {
            XElement element = new XElement(NsModbusCommunication + "FDT",
                                            new XAttribute(XNamespace.Xmlns + "fdt", Fdt121Schema.NsFdt.ToString()),
                                            new XAttribute(XNamespace.Xmlns + "mb", NsModbusAddress.ToString()));
            // This is the same name CreateTransactionRequestFromXml looks for.
            XElement transactionElement = new XElement(NsModbusCommunication + "ReadWriteRegistersReq");
            XAttribute reference = new XAttribute("communicationReference", communicationReference.ToString());

            Fdt.Communication.Modbus.ModbusReadWriteRegistersRequest readWriteRegistersRequest = transactionRequest as Fdt.Communication.Modbus.ModbusReadWriteRegistersRequest;
            if (readWriteRegistersRequest != null)
            {
                // All three addressing values are decimal; only the register data is hex.
                XAttribute readStartAddress = new XAttribute("readStartAddress", readWriteRegistersRequest.ReadStartAddress.ToString(CultureInfo.InvariantCulture));
                XAttribute readQuantity = new XAttribute("readQuantity", readWriteRegistersRequest.ReadQuantity.ToString(CultureInfo.InvariantCulture));
                XAttribute writeStartAddress = new XAttribute("writeStartAddress", readWriteRegistersRequest.WriteStartAddress.ToString(CultureInfo.InvariantCulture));

                // Four hex digits per value. An empty array yields "", which the reader rejects.
                string binHexString = ConvertArrayOfuShortToBinHexString(readWriteRegistersRequest.WriteRegisterValues);
                XAttribute writeRegisterValues = new XAttribute("writeRegisterValues", binHexString);

                transactionElement.Add(reference);
                transactionElement.Add(readStartAddress);
                transactionElement.Add(readQuantity);
                transactionElement.Add(writeStartAddress);
                transactionElement.Add(writeRegisterValues);
            }
            element.Add(transactionElement);

            return element.ToString();
        }

        public string GetXmlFromReadFifoQueueRequest(Communication.Modbus.ModbusTransactionRequest transactionRequest, Guid communicationReference)
        {
            XElement element = new XElement(NsModbusCommunication + "FDT",
                                            new XAttribute(XNamespace.Xmlns + "fdt", Fdt121Schema.NsFdt.ToString()),
                                            new XAttribute(XNamespace.Xmlns + "mb", NsModbusAddress.ToString()));
            // The name uses the "Fifo" spelling that the reader looks for.
            XElement transactionElement = new XElement(NsModbusCommunication + "ReadFifoQueueReq");
            XAttribute reference = new XAttribute("communicationReference", communicationReference.ToString());

            Fdt.Communication.Modbus.ModbusReadFiFoQueueRequest readFifoQueueRequest = transactionRequest as Fdt.Communication.Modbus.ModbusReadFiFoQueueRequest;
            if (readFifoQueueRequest != null)
            {
                // Decimal, matching the decimal parse in GetReadFifoQueueRequest.
                XAttribute fifoPointerAddress = new XAttribute("fifoPointerAddress", readFifoQueueRequest.FifoPointerAddress.ToString(CultureInfo.InvariantCulture));

                transactionElement.Add(reference);
                transactionElement.Add(fifoPointerAddress);
            }
            element.Add(transactionElement);

            return element.ToString();
        }

        public string GetXmlFromEncapsulatedInterfaceTransportRequest(Communication.Modbus.ModbusTransactionRequest transactionRequest, Guid communicationReference)
        {
            XElement element = new XElement(NsModbusCommunication + "FDT",
                                            new XAttribute(XNamespace.Xmlns + "fdt", Fdt121Schema.NsFdt.ToString()),
                                            new XAttribute(XNamespace.Xmlns + "mb", NsModbusAddress.ToString()));
            // This is the same name CreateTransactionRequestFromXml looks for.
            XElement transactionElement = new XElement(NsModbusCommunication + "EncapsulatedInterfaceTransportReq");
            XAttribute reference = new XAttribute("communicationReference", communicationReference.ToString());

            Fdt.Communication.Modbus.ModbusEncapsulatedInterfaceTransportRequest encapsulatedInterfaceTransportRequest = transactionRequest as Fdt.Communication.Modbus.ModbusEncapsulatedInterfaceTransportRequest;
            if (encapsulatedInterfaceTransportRequest != null)
            {
                // One byte as two hex digits; 14 becomes "0e".
                XAttribute meiType = new XAttribute("meiType", encapsulatedInterfaceTransportRequest.MeiType.ToString("x2"));

                // Two hex digits per byte. For example, bytes 1 and 4 become "0104", and a null
                // MeiData throws.
                string binHexString = ConvertArrayOfBytesToBinHexString(encapsulatedInterfaceTransportRequest.MeiData);
                XAttribute meiData = new XAttribute("meiData", binHexString);

                transactionElement.Add(reference);
                transactionElement.Add(meiType);
                transactionElement.Add(meiData);
            }
            element.Add(transactionElement);

            return element.ToString();
        }

        public string GetXmlFromReadDeviceIdentificationRequest(Communication.Modbus.ModbusTransactionRequest transactionRequest, Guid communicationReference)
        {
            XElement element = new XElement(NsModbusCommunication + "FDT",
                                            new XAttribute(XNamespace.Xmlns + "fdt", Fdt121Schema.NsFdt.ToString()),
                                            new XAttribute(XNamespace.Xmlns + "mb", NsModbusAddress.ToString()));
            // This is the same name CreateTransactionRequestFromXml looks for.
            XElement transactionElement = new XElement(NsModbusCommunication + "ReadDeviceIdentificationReq");
            XAttribute reference = new XAttribute("communicationReference", communicationReference.ToString());

            Fdt.Communication.Modbus.ModbusReadDeviceIdentificationRequest readDeviceIdentificationRequest = transactionRequest as Fdt.Communication.Modbus.ModbusReadDeviceIdentificationRequest;
            if (readDeviceIdentificationRequest != null)
            {
                // The ID code is decimal but the object ID is hex. For example, code 1 with object
                // 10 is written as "1" and "0a", mirroring the parse styles in
                // GetReadDeviceIdentificationRequest.
                XAttribute readDeviceIdCode = new XAttribute("readDeviceIdCode", readDeviceIdentificationRequest.ReadDeviceIdCode.ToString(CultureInfo.InvariantCulture));

                string binHexString = readDeviceIdentificationRequest.ObjectId.ToString("x2");
                XAttribute objectId = new XAttribute("objectId", binHexString);

                transactionElement.Add(reference);
                transactionElement.Add(readDeviceIdCode);
                transactionElement.Add(objectId);
            }
            element.Add(transactionElement);

            return element.ToString();
        }

        public string GetXmlFromPrivateModbusRequest(Communication.Modbus.ModbusTransactionRequest transactionRequest, Guid communicationReference)
        {
            XElement element = new XElement(NsModbusCommunication + "FDT",
                                            new XAttribute(XNamespace.Xmlns + "fdt", Fdt121Schema.NsFdt.ToString()),
                                            new XAttribute(XNamespace.Xmlns + "mb", NsModbusAddress.ToString()));
            // This is the same name CreateTransactionRequestFromXml looks for.
            XElement transactionElement = new XElement(NsModbusCommunication + "PrivateModbusReq");
            XAttribute reference = new XAttribute("communicationReference", communicationReference.ToString());

            Fdt.Communication.Modbus.ModbusPrivateRequest privateModbusRequest = transactionRequest as Fdt.Communication.Modbus.ModbusPrivateRequest;
            if (privateModbusRequest != null)
            {
                // The whole private payload goes into a single hex attribute, two digits per byte.
                string binHexString = ConvertArrayOfBytesToBinHexString(privateModbusRequest.PrivateRequest);
                XAttribute privateRequest = new XAttribute("privateRequest", binHexString);

                transactionElement.Add(reference);
                transactionElement.Add(privateRequest);
            }
            element.Add(transactionElement);

            return element.ToString();
        }

        public string GetXmlFromUnConfirmedPrivateModbusRequest(Communication.Modbus.ModbusTransactionRequest transactionRequest, Guid communicationReference)
        {
            XElement element = new XElement(NsModbusCommunication + "FDT",
                                            new XAttribute(XNamespace.Xmlns + "fdt", Fdt121Schema.NsFdt.ToString()),
                                            new XAttribute(XNamespace.Xmlns + "mb", NsModbusAddress.ToString()));
            // This is the same name CreateTransactionRequestFromXml looks for.
            XElement transactionElement = new XElement(NsModbusCommunication + "UnconfirmedPrivateModbusReq");
            XAttribute reference = new XAttribute("communicationReference", communicationReference.ToString());

            Fdt.Communication.Modbus.ModbusUnconfirmedPrivateRequest privateModbusRequest = transactionRequest as Fdt.Communication.Modbus.ModbusUnconfirmedPrivateRequest;
            if (privateModbusRequest != null)
            {
                // The attribute name and encoding are the same as the confirmed variant; only the
                // element name differs.
                string binHexString = ConvertArrayOfBytesToBinHexString(privateModbusRequest.PrivateRequest);
                XAttribute privateRequest = new XAttribute("privateRequest", binHexString);

                transactionElement.Add(reference);
                transactionElement.Add(privateRequest);
            }
            element.Add(transactionElement);

            return element.ToString();
        }

        /// <summary>
        /// This method creates a response object from the given xml document.
        /// If the xml document can not be parsed a FdtXmlTransformationException is thrown.
        /// </summary>
        /// <param name="xmlDocument"></param>
        /// <returns></returns>
        public override Communication.TransactionResponse CreateTransactionResponseFromXml(string xmlDocument)
        {
            // Unlike the request parser, no document-level reference is read here. Each response
            // builder reads communicationReference from its own element.
            XElement element = CreateXElementWithCheck(xmlDocument);
            // Stays null until a lookup matches; the check at the end of the method relies on this
            // initial value.
            TransactionResponse response = null;

            // The lookups run one after another without else, as in
            // CreateTransactionRequestFromXml, so the last matching element kind determines the
            // result.
            XElement responseElement = element.Descendants(NsModbusCommunication + "ReadCoilsRsp").FirstOrDefault();
            if (responseElement != null)
            {
                response = GetReadCoilsResponse(responseElement);
            }

            responseElement = element.Descendants(NsModbusCommunication + "ReadDiscreteInputsRsp").FirstOrDefault();
            if (responseElement != null)
            {
                response = GetReadDiscreteInputsResponse(responseElement);
            }

            responseElement = element.Descendants(NsModbusCommunication + "ReadHoldingRegistersRsp").FirstOrDefault();
            if (responseElement != null)
            {
                // The holding-register response builder reads registerValues as four-digit hex
                // groups.
                response = GetReadHoldingRegistersRsp(responseElement);
            }

            responseElement = element.Descendants(NsModbusCommunication + "ReadInputRegistersRsp").FirstOrDefault();
            if (responseElement != null)
            {
                response = GetReadInputRegistersResponse(responseElement);
            }

            responseElement = element.Descendants(NsModbusCommunication + "WriteSingleCoilRsp").FirstOrDefault();
            if (responseElement != null)
            {
                response = GetWriteSingleCoilResponse(responseElement);
            }

            responseElement = element.Descendants(NsModbusCommunication + "WriteSingleRegisterRsp").FirstOrDefault();
            if (responseElement != null)
            {
                response = GetWriteSingleRegisterResponse(responseElement);
            }

            responseElement = element.Descendants(NsModbusCommunication + "ReadExceptionStatusRsp").FirstOrDefault();
            if (responseElement != null)
            {
                response = GetReadExceptionStatusResponse(responseElement);
            }

            responseElement = element.Descendants(NsModbusCommunication + "DiagnosticsRsp").FirstOrDefault();
            if (responseElement != null)
            {
                // The diagnostics response builder treats its data attribute as optional.
                response = GetDiagnsoticsResponse(responseElement);
            }

            responseElement = element.Descendants(NsModbusCommunication + "GetCommEventCounterRsp").FirstOrDefault();
            if (responseElement != null)
            {
                response = GetCommEventCounterResponse(responseElement);
            }

            responseElement = element.Descendants(NsModbusCommunication + "GetCommEventLogRsp").FirstOrDefault();
            if (responseElement != null)
            {
                // The event-log response builder treats its events attribute as optional.
                response = GetCommEventLogResponse(responseElement);
            }

            responseElement = element.Descendants(NsModbusCommunication + "WriteMultipleCoilsRsp").FirstOrDefault();
            if (responseElement != null)
            {
                response = GetWriteMultipleCoilsResponse(responseElement);
            }

            responseElement = element.Descendants(NsModbusCommunication + "WriteMultipleRegistersRsp").FirstOrDefault();
            if (responseElement != null)
            {
                response = GetWriteMultiplerRegistersResponse(responseElement);
            }

            responseElement = element.Descendants(NsModbusCommunication + "ReportSlaveIDRsp").FirstOrDefault();
            if (responseElement != null)
            {
                response = GetReportSlaveIdResponse(responseElement);
            }

            responseElement = element.Descendants(NsModbusCommunication + "ReadFileRecordRsp").FirstOrDefault();
            if (responseElement != null)
            {
                response = GetReadFileRecordResponse(responseElement);
            }

            responseElement = element.Descendants(NsModbusCommunication + "WriteFileRecordRsp").FirstOrDefault();
            if (responseElement != null)
            {
                response = GetWriteFileRecordResponse(responseElement);
            }

            responseElement = element.Descendants(NsModbusCommunication + "MaskWriteRegisterRsp").FirstOrDefault();
            if (responseElement != null)
            {
                response = GetMaskWriteRegisterResponse(responseElement);
            }

            responseElement = element.Descendants(NsModbusCommunication + "ReadWriteRegistersRsp").FirstOrDefault();
            if (responseElement != null)
            {
                response = GetReadWriteRegisterResponse(responseElement);
            }

            responseElement = element.Descendants(NsModbusCommunication + "ReadFifoQueueRsp").FirstOrDefault();
            if (responseElement != null)
            {
                response = GetReadFifoQueueResponse(responseElement);
            }

            responseElement = element.Descendants(NsModbusCommunication + "EncapsulatedInterfaceTransportRsp").FirstOrDefault();
            if (responseElement != null)
            {
                response = GetEncapsulatedInterfaceTransportResponse(responseElement);
            }

            responseElement = element.Descendants(NsModbusCommunication + "ReadDeviceIdentificationRsp").FirstOrDefault();
            if (responseElement != null)
            {
                response = GetReadDeviceIdentificationRsp(responseElement);
            }

            responseElement = element.Descendants(NsModbusCommunication + "ModbusExceptionRsp").FirstOrDefault();
            if (responseElement != null)
            {
                // Exception responses are parsed into their own response type, which records the
                // failed service and the exception code.
                response = GetModbusExceptionRsp(responseElement);
            }

            responseElement = element.Descendants(NsModbusCommunication + "PrivateModbusRsp").FirstOrDefault();
            if (responseElement != null)
            {
                response = GetPrivateModbusResponse(responseElement);
            }

            responseElement = element.Descendants(NsModbusCommunication + "UnconfirmedPrivateModbusRsp").FirstOrDefault();
            if (responseElement != null)
            {
                response = GetUnConfirmedPrivateModbusResponse(responseElement);
            }

            // Null means no known response element was found in the Modbus namespace under the
            // root.
            if (response == null)
            {
                throw new FdtXmlTransformationException("The expected element could not be found in the provided xml document.");
            }

            return response;
        }

        /// <summary>
        /// This method creates a response object from the given xml element.
        /// If the xml element can not be parsed a FdtXmlTransformationException is thrown.
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public Communication.TransactionResponse GetReadCoilsResponse(XElement element)
        {
            // The reference must be on the response element itself. A missing, empty or malformed
            // value throws FdtXmlTransformationException.
            Guid communicationReference = GetCommunicationReferenceWithCheck(element);

            XAttribute multipleCoilValues = GetAttributeWithCheck(element, "multipleCoilValues");

            // Each '1' becomes a set coil. The attribute must not be empty, so a response with
            // zero coils cannot be parsed.
            Communication.Modbus.ModbusReadCoilsResponse readCoilsResponse = new Communication.Modbus.ModbusReadCoilsResponse(communicationReference,
                                                                                                                               ConvertBinStringToBitArray(multipleCoilValues.Value));
            return readCoilsResponse;
        }

        public Communication.TransactionResponse GetReadDiscreteInputsResponse(XElement element)
        {
            Guid communicationReference = GetCommunicationReferenceWithCheck(element);

            // The attribute name differs from the coil response (discreteInputsStatus rather than
            // multipleCoilValues).
            XAttribute discreteInputsStatus = GetAttributeWithCheck(element, "discreteInputsStatus");
            Communication.Modbus.ModbusReadDiscreteInputsResponse readDiscreteInputsResponse = new Communication.Modbus.ModbusReadDiscreteInputsResponse(communicationReference,
                                                                                                                                                           ConvertBinStringToBitArray(discreteInputsStatus.Value));
            return readDiscreteInputsResponse;
        }

        public Communication.TransactionResponse GetReadHoldingRegistersRsp(XElement element)
        {
            Guid communicationReference = GetCommunicationReferenceWithCheck(element);

            // Read as four-digit hex groups. For example, "00640000" gives the registers 100 and
            // 0.
            XAttribute registerValues = GetAttributeWithCheck(element, "registerValues");
            Communication.Modbus.ModbusReadHoldingRegistersResponse readHoldingRegistersResponse = new Communication.Modbus.ModbusReadHoldingRegistersResponse(communicationReference,
                                                                                                                                                                 ConvertBinhexStringToArrayOfUnsignedShort(registerValues.Value));
            return readHoldingRegistersResponse;
        }

        public Communication.TransactionResponse GetReadInputRegistersResponse(XElement element)
        {
            Guid communicationReference = GetCommunicationReferenceWithCheck(element);

            // This uses the same encoding and the same non-empty requirement as the
            // holding-register response.
            XAttribute registerValues = GetAttributeWithCheck(element, "registerValues");
            Communication.Modbus.ModbusReadInputRegistersResponse readInputRegistersResponse = new Communication.Modbus.ModbusReadInputRegistersResponse(communicationReference,
                                                                                                                                                            ConvertBinhexStringToArrayOfUnsignedShort(registerValues.Value));
            return readInputRegistersResponse;
        }

        public Communication.TransactionResponse GetWriteSingleCoilResponse(XElement element)
        {
            Guid communicationReference = GetCommunicationReferenceWithCheck(element);

            // Only the reference is read; any other attributes are ignored.
            Communication.Modbus.ModbusWriteSingleCoilResponse writeSingleCoilResponse = new Communication.Modbus.ModbusWriteSingleCoilResponse(communicationReference);
            return writeSingleCoilResponse;
        }

        public Communication.TransactionResponse GetWriteSingleRegisterResponse(XElement element)
        {
            Guid communicationReference = GetCommunicationReferenceWithCheck(element);

            // Only the reference is read.
            Communication.Modbus.ModbusWriteSingleRegisterResponse writeSingleRegisterResponse = new Communication.Modbus.ModbusWriteSingleRegisterResponse(communicationReference);
            return writeSingleRegisterResponse;
        }

        public Communication.TransactionResponse GetReadExceptionStatusResponse(XElement element)
        {
            Guid communicationReference = GetCommunicationReferenceWithCheck(element);

            XAttribute exceptionStatus = GetAttributeWithCheck(element, "exceptionStatus");
            // A single hex byte; "0a" gives 10.
            Communication.Modbus.ModbusReadExceptionStatusResponse readExceptionStatusResponse = new Communication.Modbus.ModbusReadExceptionStatusResponse(communicationReference, Byte.Parse(exceptionStatus.Value, NumberStyles.HexNumber));
            return readExceptionStatusResponse;
        }

        public Communication.TransactionResponse GetDiagnsoticsResponse(XElement element)
        {
            Guid communicationReference = GetCommunicationReferenceWithCheck(element);

            XAttribute diagnosticsSubFct = GetAttributeWithCheck(element, "diagnosticsSubFct");
            // This attribute is read without the check helper because it is optional.
            XAttribute diagnosticsData = element.Attribute("diagnosticsData");

            // The subfunction is hex. The data maps as follows: a missing attribute gives null, an
            // empty attribute gives a zero-length array, and anything else is converted in groups
            // of four, so "ff00" gives one value, 0xFF00. Handling "" here avoids the converter's
            // rejection of empty strings.
            Communication.Modbus.ModbusDiagnosticsResponse diagnosticsResponse = new Communication.Modbus.ModbusDiagnosticsResponse(communicationReference,
                                                                                                                                    UInt16.Parse(diagnosticsSubFct.Value,
                                                                                                                                                 NumberStyles.HexNumber),
                                                                                                                                    diagnosticsData == null ? null : diagnosticsData.Value == string.Empty ? new ushort[0] : ConvertBinhexStringToArrayOfUnsignedShort(diagnosticsData.Value));
            return diagnosticsResponse;
        }

        public Communication.TransactionResponse GetCommEventCounterResponse(XElement element)
        {
            Guid communicationReference = GetCommunicationReferenceWithCheck(element);

            XAttribute commStatus = GetAttributeWithCheck(element, "commStatus");
            XAttribute eventCount = GetAttributeWithCheck(element, "eventCount");
            // Both the status and the count are hex; for example, "ffff" and "0003" give 65535 and
            // 3.
            Communication.Modbus.ModbusGetCommEventCounterResponse getCommEventCounterResponse = new Communication.Modbus.ModbusGetCommEventCounterResponse(communicationReference,
                                                                                                                                                              UInt16.Parse(commStatus.Value, NumberStyles.HexNumber), UInt16.Parse(eventCount.Value, NumberStyles.HexNumber));
            return getCommEventCounterResponse;
        }

        public Communication.TransactionResponse GetCommEventLogResponse(XElement element)
        {
            Guid communicationReference = GetCommunicationReferenceWithCheck(element);

            XAttribute commStatus = GetAttributeWithCheck(element, "commStatus");
            XAttribute eventCount = GetAttributeWithCheck(element, "eventCount");
            XAttribute messageCount = GetAttributeWithCheck(element, "messageCount");
            // Optional, like diagnostics data, so it is read without the check helper.
            XAttribute events = element.Attribute("events");
            // The three counters are hex. Events map the same way as diagnostics data: absent
            // gives null, "" gives an empty array, and otherwise the text is split into byte
            // pairs, so "0a0b" gives 10 and 11.
            Communication.Modbus.ModbusGetCommEventLogResponse getCommEventLogResponse = new Communication.Modbus.ModbusGetCommEventLogResponse(communicationReference,
                                                                                                                                                    UInt16.Parse(commStatus.Value, NumberStyles.HexNumber), 
                                                                                                                                                    UInt16.Parse(eventCount.Value, NumberStyles.HexNumber), 
                                                                                                                                                    UInt16.Parse(messageCount.Value, NumberStyles.HexNumber),
                                                                                                                                                    events == null ? null : events.Value == string.Empty ? new byte[0] : ConvertBinhexStringToArrayOfBytes(events.Value));
            return getCommEventLogResponse;
        }

        public Communication.TransactionResponse GetWriteMultipleCoilsResponse(XElement element)
        {
            Guid communicationReference = GetCommunicationReferenceWithCheck(element);

            // Only the reference is read.
            Communication.Modbus.ModbusWriteMultipleCoilsResponse writeMultipleCoilsResponse = new Communication.Modbus.ModbusWriteMultipleCoilsResponse(communicationReference);
            return writeMultipleCoilsResponse;
        }

        public Communication.TransactionResponse GetWriteMultiplerRegistersResponse(XElement element)
        {
            Guid communicationReference = GetCommunicationReferenceWithCheck(element);

            // Only the reference is read.
            Communication.Modbus.ModbusWriteMultipleRegistersResponse writeMultipleRegistersResponse = new Communication.Modbus.ModbusWriteMultipleRegistersResponse(communicationReference);
            return writeMultipleRegistersResponse;
        }

        public Communication.TransactionResponse GetReportSlaveIdResponse(XElement element)
        {
            Guid communicationReference = GetCommunicationReferenceWithCheck(element);

            // Required, and not special-cased when empty, so an empty data string throws from the
            // converter.
            XAttribute data = GetAttributeWithCheck(element, "data");
            Communication.Modbus.ModbusReportSlaveIDResponse reportSlaveIdResponse = new Communication.Modbus.ModbusReportSlaveIDResponse(communicationReference,
                                                                                                                                          ConvertBinhexStringToArrayOfBytes(data.Value));
            return reportSlaveIdResponse;
        }

        public Communication.TransactionResponse GetReadFileRecordResponse(XElement element)
        {
            Guid communicationReference = GetCommunicationReferenceWithCheck(element);

            FdtList<ModbusReadFileSubResponse> readFileSubResponses = new FdtList<ModbusReadFileSubResponse>();
            // Sub-responses keep document order, and a response with none yields an empty list.
            foreach (XElement subElement in element.Descendants(NsModbusCommunication + "ReadFileSubResponse"))
            {
                XAttribute recordData = GetAttributeWithCheck(subElement, "recordData");

                // Each sub-response holds only its record data, in four-digit hex groups.
                ModbusReadFileSubResponse readFileSubResponse = new ModbusReadFileSubResponse(ConvertBinhexStringToArrayOfUnsignedShort(recordData.Value));
                readFileSubResponses.Add(readFileSubResponse);
            }

            ModbusReadFileRecordResponse readFileRecordResponse = new ModbusReadFileRecordResponse(communicationReference, readFileSubResponses);

            return readFileRecordResponse;
        }

        public Communication.TransactionResponse GetWriteFileRecordResponse(XElement element)
        {
            Guid communicationReference = GetCommunicationReferenceWithCheck(element);

            Communication.Modbus.ModbusWriteFileRecordResponse writeFileRecordResponse = new Communication.Modbus.ModbusWriteFileRecordResponse(communicationReference);
            return writeFileRecordResponse;
        }

        public Communication.TransactionResponse GetMaskWriteRegisterResponse(XElement element)
        {
            Guid communicationReference = GetCommunicationReferenceWithCheck(element);

            // Only the reference is read.
            Communication.Modbus.ModbusMaskWriteRegisterResponse maskWriteRegisterResponse = new Communication.Modbus.ModbusMaskWriteRegisterResponse(communicationReference);
            return maskWriteRegisterResponse;
        }

        public Communication.TransactionResponse GetReadWriteRegisterResponse(XElement element)
        {
            Guid communicationReference = GetCommunicationReferenceWithCheck(element);

            XAttribute readRegisterValues = GetAttributeWithCheck(element, "readRegisterValues");
            // The read values are in four-digit hex groups; an empty string throws.
            Communication.Modbus.ModbusReadWriteRegistersResponse readWriteRegisterResponse = new Communication.Modbus.ModbusReadWriteRegistersResponse(communicationReference,
                                                                                                                                                          ConvertBinhexStringToArrayOfUnsignedShort(readRegisterValues.Value));
            return readWriteRegisterResponse;
        }

        public Communication.TransactionResponse GetReadFifoQueueResponse(XElement element)
        {
            Guid communicationReference = GetCommunicationReferenceWithCheck(element);

            XAttribute fifoRegisterValues = GetAttributeWithCheck(element, "fifoRegisterValues");
            // The FIFO contents are in four-digit hex groups; an empty string throws.
            Communication.Modbus.ModbusReadFiFoQueueResponse readFifoQueueResponse = new Communication.Modbus.ModbusReadFiFoQueueResponse(communicationReference,
                                                                                                                                            ConvertBinhexStringToArrayOfUnsignedShort(fifoRegisterValues.Value));
            return readFifoQueueResponse;
        }

        public Communication.TransactionResponse GetEncapsulatedInterfaceTransportResponse(XElement element)
        {
            Guid communicationReference = GetCommunicationReferenceWithCheck(element);

            XAttribute meiType = GetAttributeWithCheck(element, "meiType");
            XAttribute meiData = GetAttributeWithCheck(element, "meiData");
            Communication.Modbus.ModbusEncapsulatedInterfaceTransportResponse encapsulatedInterfaceTransportResponse = new Communication.Modbus.ModbusEncapsulatedInterfaceTransportResponse(communicationReference,
                                                                                                                                                                                        Byte.Parse(meiType.Value, NumberStyles.HexNumber),
                                                                                                                                                                                        ConvertBinhexStringToArrayOfBytes(meiData.Value));
            return encapsulatedInterfaceTransportResponse;
        }

        public Communication.TransactionResponse GetReadDeviceIdentificationRsp(XElement element)
        {
            // The reference is fetched as a plain attribute here and converted further down with
            // new Guid rather than through GetCommunicationReferenceWithCheck. A malformed value
            // therefore surfaces as the framework's FormatException instead of
            // FdtXmlTransformationException.
            XAttribute reference = GetAttributeWithCheck(element, "communicationReference");
            // All six attributes are required. Their parse styles differ, as set out at the
            // constructor call below.
            XAttribute readDeviceIdCode = GetAttributeWithCheck(element, "readDeviceIdCode");
            XAttribute conformityLevel = GetAttributeWithCheck(element, "conformityLevel");
            XAttribute moreFollows = GetAttributeWithCheck(element, "moreFollows");
            XAttribute nextObjectId = GetAttributeWithCheck(element, "nextObjectId");
            XAttribute numberOfObjects = GetAttributeWithCheck(element, "numberOfObjects");

            FdtList<ModbusIdentificationObject> identificationObjects = new FdtList<ModbusIdentificationObject>();
            // Identification objects are collected in document order. Their number is not compared
            // with the numberOfObjects attribute.
            foreach (XElement identificationObjectElement in element.Descendants(NsModbusCommunication + "IdentificationObject"))
            {
                XAttribute objectId = GetAttributeWithCheck(identificationObjectElement, "objectId");
                XAttribute objectValue = GetAttributeWithCheck(identificationObjectElement, "objectValue");

                // The object ID is one hex byte and the value is split into byte pairs. An empty
                // objectValue throws, so every object must carry at least one byte.
                ModbusIdentificationObject identificationObject = new ModbusIdentificationObject(Byte.Parse(objectId.Value, NumberStyles.HexNumber),
                                                                                                 ConvertBinhexStringToArrayOfBytes(objectValue.Value));
                identificationObjects.Add(identificationObject);
            }

            // The conversion happens only after all identification objects were read, so a bad
            // reference is reported after any object errors.
            Guid communicationReference = new Guid(reference.Value);
            // readDeviceIdCode and numberOfObjects are decimal, conformityLevel and nextObjectId
            // are hex, and only "1" makes moreFollows true. For example, conformityLevel "81"
            // gives 129, while numberOfObjects "10" gives 10.
            Communication.Modbus.ModbusReadDeviceIdentificationResponse readDeviceIdentificationResponse = new Communication.Modbus.ModbusReadDeviceIdentificationResponse(communicationReference,
                                                                                                                                                                          Byte.Parse(readDeviceIdCode.Value),
                                                                                                                                                                          Byte.Parse(conformityLevel.Value, NumberStyles.HexNumber),
                                                                                                                                                                          moreFollows.Value == "1",
                                                                                                                                                                          Byte.Parse(nextObjectId.Value, NumberStyles.HexNumber),
                                                                                                                                                                          Byte.Parse(numberOfObjects.Value),
                                                                                                                                                                          identificationObjects);
            return readDeviceIdentificationResponse;
        }

        public Communication.TransactionResponse GetModbusExceptionRsp(XElement element)
        {
            Guid communicationReference = GetCommunicationReferenceWithCheck(element);

            XAttribute modbusService = GetAttributeWithCheck(element, "modbusService");
            XAttribute modbusExceptionCode = GetAttributeWithCheck(element, "modbusExceptionCode");

            Communication.Modbus.ModbusServiceEnum service;
            // The generic Enum.TryParse without ignoreCase is case-sensitive. It accepts member
            // names as written by ModbusService.ToString(), and also numeric text.
            if (!Enum.TryParse(modbusService.Value, out service))
            {
                // Unrecognised service text does not fail the parse; the response is built as if
                // the failed service were ReadExceptionStatus.
                service = Communication.Modbus.ModbusServiceEnum.ReadExceptionStatus;
            }

            // The exception code is read as one hex byte, for example "02" gives 2.
            Communication.Modbus.ModbusExceptionResponse modbusExceptionRsp = new Communication.Modbus.ModbusExceptionResponse(communicationReference,
                                                                                                                                service,
                                                                                                                                Byte.Parse(modbusExceptionCode.Value, NumberStyles.HexNumber));
            return modbusExceptionRsp;
        }

        public Communication.TransactionResponse GetPrivateModbusResponse(XElement element)
        {
            Guid communicationReference = GetCommunicationReferenceWithCheck(element);

            XAttribute privateResponse = GetAttributeWithCheck(element, "privateResponse");
            // The private response bytes come from hex pairs and must not be empty.
            Communication.Modbus.ModbusPrivateResponse privateModbusResponse = new Communication.Modbus.ModbusPrivateResponse(communicationReference,
                                                                                                                               ConvertBinhexStringToArrayOfBytes(privateResponse.Value));
            return privateModbusResponse;
        }

        public Communication.TransactionResponse GetUnConfirmedPrivateModbusResponse(XElement element)
        {
            Guid communicationReference = GetCommunicationReferenceWithCheck(element);

            // Only the reference is read; the unconfirmed response has no payload.
            Communication.Modbus.ModbusUnconfirmedPrivateResponse privateModbusResponse = new Communication.Modbus.ModbusUnconfirmedPrivateResponse(communicationReference);
            return privateModbusResponse;
        }

        /// <summary>
        /// Creates an xml document from a given response object.
        /// If the xml document can not be created a FdtXmlTransformationException is thrown.
        /// </summary>
        public override string CreateTransactionResponseXml(TransactionResponse response)
        {
            // A null response or any non-Modbus response fails this cast and is reported as the
            // wrong type.
            Communication.Modbus.ModbusTransactionResponse modbusResponse = response as Communication.Modbus.ModbusTransactionResponse;
            if (modbusResponse == null)
            {
                throw new FdtXmlTransformationException("The provided object is not of expected type");
            }

            string xmlResponse = null;

            // Every test runs with no else between them, so the last matching writer's output is
            // returned.
            if (modbusResponse is Communication.Modbus.ModbusReadCoilsResponse)
            {
                xmlResponse = GetXmlFromReadCoilsResponse(modbusResponse);
            }

            if (modbusResponse is Communication.Modbus.ModbusReadDiscreteInputsResponse)
            {
                xmlResponse = GetXmlFromReadDiscreteInputsResponse(modbusResponse);
            }

            if (modbusResponse is Communication.Modbus.ModbusReadHoldingRegistersResponse)
            {
                xmlResponse = GetXmlFromReadHoldingRegistersResponse(modbusResponse);
            }

            if (modbusResponse is Communication.Modbus.ModbusReadInputRegistersResponse)
            {
                xmlResponse = GetXmlFromReadInputRegistersResponse(modbusResponse);
            }

            if (modbusResponse is Communication.Modbus.ModbusWriteSingleCoilResponse)
            {
                xmlResponse = GetXmlFromWriteSingleCoilResponse(modbusResponse);
            }

            if (modbusResponse is Communication.Modbus.ModbusWriteSingleRegisterResponse)
            {
                xmlResponse = GetXmlFromWriteSingleRegisterResponse(modbusResponse);
            }

            if (modbusResponse is Communication.Modbus.ModbusReadExceptionStatusResponse)
            {
                xmlResponse = GetXmlFromReadExceptionStatusResponse(modbusResponse);
            }

            if (modbusResponse is Communication.Modbus.ModbusDiagnosticsResponse)
            {
                xmlResponse = GetXmlFromDiagnosticsResponse(modbusResponse);
            }

            if (modbusResponse is Communication.Modbus.ModbusGetCommEventCounterResponse)
            {
                xmlResponse = GetXmlFromGetCommEventCounterResponse(modbusResponse);
            }

            if (modbusResponse is Communication.Modbus.ModbusGetCommEventLogResponse)
            {
                xmlResponse = GetXmlFromGetCommEventLogResponse(modbusResponse);
            }

            if (modbusResponse is Communication.Modbus.ModbusWriteMultipleCoilsResponse)
            {
                xmlResponse = GetXmlFromWriteMultipleCoilsResponse(modbusResponse);
            }

            if (modbusResponse is Communication.Modbus.ModbusWriteMultipleRegistersResponse)
            {
                xmlResponse = GetXmlFromWriteMultipleRegistersResponse(modbusResponse);
            }

            if (modbusResponse is Communication.Modbus.ModbusReportSlaveIDResponse)
            {
                xmlResponse = GetXmlFromReportSlaveIdResponse(modbusResponse);
            }

            if (modbusResponse is Communication.Modbus.ModbusReadFileRecordResponse)
            {
                xmlResponse = GetXmlFromReadFileRecordResponse(modbusResponse);
            }

            if (modbusResponse is Communication.Modbus.ModbusWriteFileRecordResponse)
            {
                xmlResponse = GetXmlFromWriteFileRecordResponse(modbusResponse);
            }

            if (modbusResponse is Communication.Modbus.ModbusMaskWriteRegisterResponse)
            {
                xmlResponse = GetXmlFromMaskWriteRegisterResponse(modbusResponse);
            }

            if (modbusResponse is Communication.Modbus.ModbusReadWriteRegistersResponse)
            {
                xmlResponse = GetXmlFromReadWriteRegisterResponse(modbusResponse);
            }

            if (modbusResponse is Communication.Modbus.ModbusReadFiFoQueueResponse)
            {
                xmlResponse = GetXmlFromReadFifoQueueResponse(modbusResponse);
            }

            if (modbusResponse is Communication.Modbus.ModbusEncapsulatedInterfaceTransportResponse)
            {
                xmlResponse = GetXmlFromEncapsulatedInterfaceTransportResponse(modbusResponse);
            }

            if (modbusResponse is Communication.Modbus.ModbusReadDeviceIdentificationResponse)
            {
                xmlResponse = GetXmlFromReadDeviceIdentificationResponse(modbusResponse);
            }

            if (modbusResponse is Communication.Modbus.ModbusExceptionResponse)
            {
                xmlResponse = GetXmlFromModbusExceptionResponse(modbusResponse);
            }

            if (modbusResponse is Communication.Modbus.ModbusPrivateResponse)
            {
                xmlResponse = GetXmlFromModbusPrivateResponse(modbusResponse);
            }

            if (modbusResponse is Communication.Modbus.ModbusUnconfirmedPrivateResponse)
            {
                xmlResponse = GetXmlFromUnConfirmedModbusPrivateResponse(modbusResponse);
            }

            // A Modbus response of a subtype not listed above passes the cast but reaches this
            // exception.
            if (xmlResponse == null)
            {
                throw new FdtXmlTransformationException("The provided object is not of expected type");
            }

            return xmlResponse;
        }

        /// <summary>
        /// Creates an xml document from a given response object.
        /// If the xml document can not be created a FdtXmlTransformationException is thrown.
        /// </summary>
        public string GetXmlFromReadCoilsResponse(Communication.Modbus.ModbusTransactionResponse transactionResponse)
        {
            // This response root declares only the fdt prefix. Some other response writers also
            // declare mb; the readers do not depend on either prefix.
            XElement element = new XElement(NsModbusCommunication + "FDT",
                                            new XAttribute(XNamespace.Xmlns + "fdt", Fdt121Schema.NsFdt.ToString()));
            // This is the same name CreateTransactionResponseFromXml looks for.
            XElement transactionElement = new XElement(NsModbusCommunication + "ReadCoilsRsp");
            XAttribute reference = new XAttribute("communicationReference", transactionResponse.CommunicationReference.ToString());

            Fdt.Communication.Modbus.ModbusReadCoilsResponse readCoilsResponse = transactionResponse as Fdt.Communication.Modbus.ModbusReadCoilsResponse;
            if (readCoilsResponse != null)
            {
                // The bits are written in index order as '1' or '0'. An empty BitArray yields "",
                // which GetReadCoilsResponse rejects when the document is read back.
                XAttribute multipleCoilValues = new XAttribute("multipleCoilValues", ConvertBitArrayToBinString(readCoilsResponse.MultipleCoilValues));

                transactionElement.Add(reference);
                transactionElement.Add(multipleCoilValues);
            }
            element.Add(transactionElement);

            return element.ToString();
        }

        public string GetXmlFromReadDiscreteInputsResponse(Communication.Modbus.ModbusTransactionResponse transactionResponse)
        {
            XElement element = new XElement(NsModbusCommunication + "FDT",
                                            new XAttribute(XNamespace.Xmlns + "fdt", Fdt121Schema.NsFdt.ToString()));
            XElement transactionElement = new XElement(NsModbusCommunication + "ReadDiscreteInputsRsp");
            XAttribute reference = new XAttribute("communicationReference", transactionResponse.CommunicationReference.ToString());

            Fdt.Communication.Modbus.ModbusReadDiscreteInputsResponse readDiscreteInputsResponse = transactionResponse as Fdt.Communication.Modbus.ModbusReadDiscreteInputsResponse;
            if (readDiscreteInputsResponse != null)
            {
                // Same encoding as the coil values, but under the attribute name the
                // discrete-input reader expects.
                XAttribute discreteInputsStatus = new XAttribute("discreteInputsStatus", ConvertBitArrayToBinString(readDiscreteInputsResponse.DiscreteInputsStatus));

                transactionElement.Add(reference);
                transactionElement.Add(discreteInputsStatus);
            }
            element.Add(transactionElement);

            return element.ToString();
        }

        public string GetXmlFromReadHoldingRegistersResponse(Communication.Modbus.ModbusTransactionResponse transactionResponse)
        {
            XElement element = new XElement(NsModbusCommunication + "FDT",
                                            new XAttribute(XNamespace.Xmlns + "fdt", Fdt121Schema.NsFdt.ToString()),
                                            new XAttribute(XNamespace.Xmlns + "mb", NsModbusAddress.ToString()));
            // This is the same name CreateTransactionResponseFromXml looks for.
            XElement transactionElement = new XElement(NsModbusCommunication + "ReadHoldingRegistersRsp");
            XAttribute reference = new XAttribute("communicationReference", transactionResponse.CommunicationReference.ToString());

            Fdt.Communication.Modbus.ModbusReadHoldingRegistersResponse readHoldingRegistersResponse = transactionResponse as Fdt.Communication.Modbus.ModbusReadHoldingRegistersResponse;
            if (readHoldingRegistersResponse != null)
            {
                // Four hex digits per register; [100, 0] becomes "00640000".
                string binHexString = ConvertArrayOfuShortToBinHexString(readHoldingRegistersResponse.RegisterValues);
                XAttribute registerValues = new XAttribute("registerValues", binHexString);

                transactionElement.Add(reference);
                transactionElement.Add(registerValues);
            }
            element.Add(transactionElement);

            return element.ToString();
        }

        public string GetXmlFromReadInputRegistersResponse(Communication.Modbus.ModbusTransactionResponse transactionResponse)
        {
            XElement element = new XElement(NsModbusCommunication + "FDT",
                                            new XAttribute(XNamespace.Xmlns + "fdt", Fdt121Schema.NsFdt.ToString()));
            XElement transactionElement = new XElement(NsModbusCommunication + "ReadInputRegistersRsp");
            XAttribute reference = new XAttribute("communicationReference", transactionResponse.CommunicationReference.ToString());

            Fdt.Communication.Modbus.ModbusReadInputRegistersResponse readInputRegistersResponse = transactionResponse as Fdt.Communication.Modbus.ModbusReadInputRegistersResponse;
            if (readInputRegistersResponse != null)
            {
                // Same encoding as the holding-register response; an empty array gives "", which
                // the reader rejects.
                string binHexString = ConvertArrayOfuShortToBinHexString(readInputRegistersResponse.RegisterValues);
                XAttribute registerValues = new XAttribute("registerValues", binHexString);

                transactionElement.Add(reference);
                transactionElement.Add(registerValues);
            }
            element.Add(transactionElement);

            return element.ToString();
        }

        public string GetXmlFromWriteSingleCoilResponse(Communication.Modbus.ModbusTransactionResponse transactionResponse)
        {
            XElement element = new XElement(NsModbusCommunication + "FDT",
                                            new XAttribute(XNamespace.Xmlns + "fdt", Fdt121Schema.NsFdt.ToString()));
            // Only the reference is written.
            XElement transactionElement = new XElement(NsModbusCommunication + "WriteSingleCoilRsp");
            XAttribute reference = new XAttribute("communicationReference", transactionResponse.CommunicationReference.ToString());

            transactionElement.Add(reference);
            element.Add(transactionElement);

            return element.ToString();
        }

        public string GetXmlFromWriteSingleRegisterResponse(Communication.Modbus.ModbusTransactionResponse transactionResponse)
        {
            XElement element = new XElement(NsModbusCommunication + "FDT",
                                            new XAttribute(XNamespace.Xmlns + "fdt", Fdt121Schema.NsFdt.ToString()));
            // Only the reference is written.
            XElement transactionElement = new XElement(NsModbusCommunication + "WriteSingleRegisterRsp");
            XAttribute reference = new XAttribute("communicationReference", transactionResponse.CommunicationReference.ToString());

            transactionElement.Add(reference);
            element.Add(transactionElement);

            return element.ToString();
        }

        public string GetXmlFromReadExceptionStatusResponse(Communication.Modbus.ModbusTransactionResponse transactionResponse)
        {
            XElement element = new XElement(NsModbusCommunication + "FDT",
                                            new XAttribute(XNamespace.Xmlns + "fdt", Fdt121Schema.NsFdt.ToString()));
            XElement transactionElement = new XElement(NsModbusCommunication + "ReadExceptionStatusRsp");
            XAttribute reference = new XAttribute("communicationReference", transactionResponse.CommunicationReference.ToString());

            Fdt.Communication.Modbus.ModbusReadExceptionStatusResponse readExceptionStatusResponse = transactionResponse as Fdt.Communication.Modbus.ModbusReadExceptionStatusResponse;
            if (readExceptionStatusResponse != null)
            {
                // Two lower-case hex digits; 10 becomes "0a".
                XAttribute exceptionStatus = new XAttribute("exceptionStatus", readExceptionStatusResponse.ExceptionStatus.ToString("x2"));

                transactionElement.Add(reference);
                transactionElement.Add(exceptionStatus);
            }
            element.Add(transactionElement);

            return element.ToString();
        }

        public string GetXmlFromDiagnosticsResponse(Communication.Modbus.ModbusTransactionResponse transactionResponse)
        {
            XElement element = new XElement(NsModbusCommunication + "FDT",
                                            new XAttribute(XNamespace.Xmlns + "fdt", Fdt121Schema.NsFdt.ToString()),
                                            new XAttribute(XNamespace.Xmlns + "mb", NsModbusAddress.ToString()));
            XElement transactionElement = new XElement(NsModbusCommunication + "DiagnosticsRsp");
            XAttribute reference = new XAttribute("communicationReference", transactionResponse.CommunicationReference.ToString());

            Fdt.Communication.Modbus.ModbusDiagnosticsResponse diagnosticsResponse = transactionResponse as Fdt.Communication.Modbus.ModbusDiagnosticsResponse;
            if (diagnosticsResponse != null)
            {
                // Four hex digits; 1 becomes "0001".
                XAttribute diagnosticsSubFct = new XAttribute("diagnosticsSubFct", diagnosticsResponse.DiagnosticsSubFct.ToString("x4"));

                transactionElement.Add(reference);
                transactionElement.Add(diagnosticsSubFct);

                // A null data array omits the attribute, which GetDiagnsoticsResponse maps back to
                // null. An empty array writes "", which the reader maps back to an empty array.
                if (diagnosticsResponse.DiagnosticsData != null)
                {
                    string binHexString = ConvertArrayOfuShortToBinHexString(diagnosticsResponse.DiagnosticsData);
                    XAttribute diagnosticsData = new XAttribute("diagnosticsData", binHexString);

                    transactionElement.Add(diagnosticsData);
                }
            }
            element.Add(transactionElement);

            return element.ToString();
        }

        public string GetXmlFromGetCommEventCounterResponse(Communication.Modbus.ModbusTransactionResponse transactionResponse)
        {
            XElement element = new XElement(NsModbusCommunication + "FDT",
                                            new XAttribute(XNamespace.Xmlns + "fdt", Fdt121Schema.NsFdt.ToString()),
                                            new XAttribute(XNamespace.Xmlns + "mb", NsModbusAddress.ToString()));
            XElement transactionElement = new XElement(NsModbusCommunication + "GetCommEventCounterRsp");
            XAttribute reference = new XAttribute("communicationReference", transactionResponse.CommunicationReference.ToString());

            Fdt.Communication.Modbus.ModbusGetCommEventCounterResponse commEventCounterResponse = transactionResponse as Fdt.Communication.Modbus.ModbusGetCommEventCounterResponse;
            if (commEventCounterResponse != null)
            {
                // Both counters are written as four hex digits, matching the hex parse in
                // GetCommEventCounterResponse.
                XAttribute commStatus = new XAttribute("commStatus", commEventCounterResponse.CommStatus.ToString("x4"));
                XAttribute eventCount = new XAttribute("eventCount", commEventCounterResponse.EventCount.ToString("x4"));

                transactionElement.Add(reference);
                transactionElement.Add(commStatus);
                transactionElement.Add(eventCount);
            }
            element.Add(transactionElement);

            return element.ToString();
        }

        public string GetXmlFromGetCommEventLogResponse(Communication.Modbus.ModbusTransactionResponse transactionResponse)
        {
            XElement element = new XElement(NsModbusCommunication + "FDT",
                                            new XAttribute(XNamespace.Xmlns + "fdt", Fdt121Schema.NsFdt.ToString()),
                                            new XAttribute(XNamespace.Xmlns + "mb", NsModbusAddress.ToString()));
            XElement transactionElement = new XElement(NsModbusCommunication + "GetCommEventLogRsp");
            XAttribute reference = new XAttribute("communicationReference", transactionResponse.CommunicationReference.ToString());

            Fdt.Communication.Modbus.ModbusGetCommEventLogResponse commEventLogResponse = transactionResponse as Fdt.Communication.Modbus.ModbusGetCommEventLogResponse;
            if (commEventLogResponse != null)
            {
                // All three counters are written as four hex digits.
                XAttribute commStatus = new XAttribute("commStatus", commEventLogResponse.CommStatus.ToString("x4"));
                XAttribute eventCount = new XAttribute("eventCount", commEventLogResponse.EventCount.ToString("x4"));
                XAttribute messageCount = new XAttribute("messageCount", commEventLogResponse.MessageCount.ToString("x4"));

                transactionElement.Add(reference);
                transactionElement.Add(commStatus);
                transactionElement.Add(eventCount);
                transactionElement.Add(messageCount);
            }

            // A separate check, so a null Events list omits the attribute while the counters are
            // still written. The reader turns an absent attribute back into null.
            if (commEventLogResponse != null && commEventLogResponse.Events != null)
            {
                XAttribute events = new XAttribute("events", ConvertArrayOfBytesToBinHexString(commEventLogResponse.Events));
                transactionElement.Add(events);
            }

            element.Add(transactionElement);

            return element.ToString();
        }

        public string GetXmlFromWriteMultipleCoilsResponse(Communication.Modbus.ModbusTransactionResponse transactionResponse)
        {
            XElement element = new XElement(NsModbusCommunication + "FDT",
                                            new XAttribute(XNamespace.Xmlns + "fdt", Fdt121Schema.NsFdt.ToString()));
            // Only the reference is written.
            XElement transactionElement = new XElement(NsModbusCommunication + "WriteMultipleCoilsRsp");
            XAttribute reference = new XAttribute("communicationReference", transactionResponse.CommunicationReference.ToString());

            transactionElement.Add(reference);
            element.Add(transactionElement);

            return element.ToString();
        }

        public string GetXmlFromWriteMultipleRegistersResponse(Communication.Modbus.ModbusTransactionResponse transactionResponse)
        {
            XElement element = new XElement(NsModbusCommunication + "FDT",
                                            new XAttribute(XNamespace.Xmlns + "fdt", Fdt121Schema.NsFdt.ToString()));
            // Only the reference is written.
            XElement transactionElement = new XElement(NsModbusCommunication + "WriteMultipleRegistersRsp");
            XAttribute reference = new XAttribute("communicationReference", transactionResponse.CommunicationReference.ToString());

            transactionElement.Add(reference);
            element.Add(transactionElement);

            return element.ToString();
        }

        public string GetXmlFromReportSlaveIdResponse(Communication.Modbus.ModbusTransactionResponse transactionResponse)
        {
            XElement element = new XElement(NsModbusCommunication + "FDT",
                                            new XAttribute(XNamespace.Xmlns + "fdt", Fdt121Schema.NsFdt.ToString()),
                                            new XAttribute(XNamespace.Xmlns + "mb", NsModbusAddress.ToString()));
            // The name uses the capitalised "ID" form that the reader expects.
            XElement transactionElement = new XElement(NsModbusCommunication + "ReportSlaveIDRsp");
            XAttribute reference = new XAttribute("communicationReference", transactionResponse.CommunicationReference.ToString());

            Fdt.Communication.Modbus.ModbusReportSlaveIDResponse reportSlaveIdResponse = transactionResponse as Fdt.Communication.Modbus.ModbusReportSlaveIDResponse;
            if (reportSlaveIdResponse != null)
            {
                // Two hex digits per byte. A null Data throws, and empty Data gives "", which
                // GetReportSlaveIdResponse rejects.
                string binHexString = ConvertArrayOfBytesToBinHexString(reportSlaveIdResponse.Data);
                XAttribute data = new XAttribute("data", binHexString);

                transactionElement.Add(reference);
                transactionElement.Add(data);
            }
            element.Add(transactionElement);

            return element.ToString();
        }

        public string GetXmlFromReadFileRecordResponse(Communication.Modbus.ModbusTransactionResponse transactionResponse)
        {
            XElement element = new XElement(NsModbusCommunication + "FDT",
                                            new XAttribute(XNamespace.Xmlns + "fdt", Fdt121Schema.NsFdt.ToString()),
                                            new XAttribute(XNamespace.Xmlns + "mb", NsModbusAddress.ToString()));
            XElement transactionElement = new XElement(NsModbusCommunication + "ReadFileRecordRsp");
            XAttribute reference = new XAttribute("communicationReference", transactionResponse.CommunicationReference.ToString());
            // The reference is attached before the cast, as in the file record request writers.
            transactionElement.Add(reference);

            Fdt.Communication.Modbus.ModbusReadFileRecordResponse readFileRecordResponse = transactionResponse as Fdt.Communication.Modbus.ModbusReadFileRecordResponse;
            if (readFileRecordResponse != null)
            {
                var readFileSubResponses = readFileRecordResponse.ReadFileSubResponses;
                // One ReadFileSubResponse child per sub-response, each carrying only recordData in
                // four-digit hex groups.
                foreach (ModbusReadFileSubResponse readFileSubResponse in readFileSubResponses)
                {
                    XElement readFileSubElement = new XElement(NsModbusCommunication + "ReadFileSubResponse");

                    XAttribute recordData = new XAttribute("recordData", ConvertArrayOfuShortToBinHexString(readFileSubResponse.RecordData));

                    readFileSubElement.Add(recordData);
                    transactionElement.Add(readFileSubElement);
                }
            }
            element.Add(transactionElement);

            return element.ToString();
        }

        public string GetXmlFromWriteFileRecordResponse(Communication.Modbus.ModbusTransactionResponse transactionResponse)
        {
            XElement element = new XElement(NsModbusCommunication + "FDT",
                                            new XAttribute(XNamespace.Xmlns + "fdt", Fdt121Schema.NsFdt.ToString()));
            // Only the reference is written.
            XElement transactionElement = new XElement(NsModbusCommunication + "WriteFileRecordRsp");
            XAttribute reference = new XAttribute("communicationReference", transactionResponse.CommunicationReference.ToString());

            transactionElement.Add(reference);
            element.Add(transactionElement);

            return element.ToString();
        }

        public string GetXmlFromMaskWriteRegisterResponse(Communication.Modbus.ModbusTransactionResponse transactionResponse)
        {
            XElement element = new XElement(NsModbusCommunication + "FDT",
                                            new XAttribute(XNamespace.Xmlns + "fdt", Fdt121Schema.NsFdt.ToString()));
            // Only the reference is written.
            XElement transactionElement = new XElement(NsModbusCommunication + "MaskWriteRegisterRsp");
            XAttribute reference = new XAttribute("communicationReference", transactionResponse.CommunicationReference.ToString());

            transactionElement.Add(reference);
            element.Add(transactionElement);

            return element.ToString();
        }

        public string GetXmlFromReadWriteRegisterResponse(Communication.Modbus.ModbusTransactionResponse transactionResponse)
        {
            XElement element = new XElement(NsModbusCommunication + "FDT",
                                            new XAttribute(XNamespace.Xmlns + "fdt", Fdt121Schema.NsFdt.ToString()));
            XElement transactionElement = new XElement(NsModbusCommunication + "ReadWriteRegistersRsp");
            XAttribute reference = new XAttribute("communicationReference", transactionResponse.CommunicationReference.ToString());

            Fdt.Communication.Modbus.ModbusReadWriteRegistersResponse readWriteRegistersResponse = transactionResponse as Fdt.Communication.Modbus.ModbusReadWriteRegistersResponse;
            if (readWriteRegistersResponse != null)
            {
                // Only the values read are written back; nothing about the write half appears in
                // the response.
                string binHexString = ConvertArrayOfuShortToBinHexString(readWriteRegistersResponse.ReadRegisterValues);
                XAttribute readRegisterValues = new XAttribute("readRegisterValues", binHexString);

                transactionElement.Add(reference);
                transactionElement.Add(readRegisterValues);
            }
            element.Add(transactionElement);

            return element.ToString();
        }

        public string GetXmlFromReadFifoQueueResponse(Communication.Modbus.ModbusTransactionResponse transactionResponse)
        {
            XElement element = new XElement(NsModbusCommunication + "FDT",
                                            new XAttribute(XNamespace.Xmlns + "fdt", Fdt121Schema.NsFdt.ToString()),
                                            new XAttribute(XNamespace.Xmlns + "mb", NsModbusAddress.ToString()));
            XElement transactionElement = new XElement(NsModbusCommunication + "ReadFifoQueueRsp");
            XAttribute reference = new XAttribute("communicationReference", transactionResponse.CommunicationReference.ToString());

            Fdt.Communication.Modbus.ModbusReadFiFoQueueResponse readFifoQueueResponse = transactionResponse as Fdt.Communication.Modbus.ModbusReadFiFoQueueResponse;
            if (readFifoQueueResponse != null)
            {
                // Four hex digits per FIFO value.
                string binHexString = ConvertArrayOfuShortToBinHexString(readFifoQueueResponse.FifoRegisterValues);
                XAttribute fifoRegisterValues = new XAttribute("fifoRegisterValues", binHexString);

                transactionElement.Add(reference);
                transactionElement.Add(fifoRegisterValues);
            }
            element.Add(transactionElement);

            return element.ToString();
        }

        public string GetXmlFromEncapsulatedInterfaceTransportResponse(Communication.Modbus.ModbusTransactionResponse transactionResponse)
        {
            XElement element = new XElement(NsModbusCommunication + "FDT",
                                            new XAttribute(XNamespace.Xmlns + "fdt", Fdt121Schema.NsFdt.ToString()),
                                            new XAttribute(XNamespace.Xmlns + "mb", NsModbusAddress.ToString()));
            XElement transactionElement = new XElement(NsModbusCommunication + "EncapsulatedInterfaceTransportRsp");
            XAttribute reference = new XAttribute("communicationReference", transactionResponse.CommunicationReference.ToString());

            Fdt.Communication.Modbus.ModbusEncapsulatedInterfaceTransportResponse encapsulatedInterfaceTransportResponse = transactionResponse as Fdt.Communication.Modbus.ModbusEncapsulatedInterfaceTransportResponse;
            if (encapsulatedInterfaceTransportResponse != null)
            {
                // The MEI type is one hex byte and the data is in byte pairs, matching
                // GetEncapsulatedInterfaceTransportResponse.
                XAttribute meiType = new XAttribute("meiType", encapsulatedInterfaceTransportResponse.MeiType.ToString("x2"));

                string binHexString = ConvertArrayOfBytesToBinHexString(encapsulatedInterfaceTransportResponse.MeiData);
                XAttribute meiData = new XAttribute("meiData", binHexString);

                transactionElement.Add(reference);
                transactionElement.Add(meiType);
                transactionElement.Add(meiData);
            }
            element.Add(transactionElement);

            return element.ToString();
        }

        public string GetXmlFromReadDeviceIdentificationResponse(Communication.Modbus.ModbusTransactionResponse transactionResponse)
        {
            XElement element = new XElement(NsModbusCommunication + "FDT",
                                            new XAttribute(XNamespace.Xmlns + "fdt", Fdt121Schema.NsFdt.ToString()));
            XElement transactionElement = new XElement(NsModbusCommunication + "ReadDeviceIdentificationRsp");
            XAttribute reference = new XAttribute("communicationReference", transactionResponse.CommunicationReference.ToString());

            Fdt.Communication.Modbus.ModbusReadDeviceIdentificationResponse readDeviceIdentificationResponse = transactionResponse as Fdt.Communication.Modbus.ModbusReadDeviceIdentificationResponse;
            if (readDeviceIdentificationResponse != null)
            {
                // The decimal and hex choices here mirror the parse styles in
                // GetReadDeviceIdentificationRsp. For example, conformity level 129 becomes "81"
                // while numberOfObjects 3 becomes "3".
                XAttribute readDeviceIdCode = new XAttribute("readDeviceIdCode", readDeviceIdentificationResponse.ReadDeviceIdCode.ToString(CultureInfo.InvariantCulture));
                XAttribute conformityLevel = new XAttribute("conformityLevel", readDeviceIdentificationResponse.ConformityLevel.ToString("x2"));
                // "1" or "0", the form the reader compares against.
                XAttribute moreFollows = new XAttribute("moreFollows", readDeviceIdentificationResponse.MoreFollows ? "1" : "0");
                XAttribute nextObjectId = new XAttribute("nextObjectId", readDeviceIdentificationResponse.NextObjectId.ToString("x2"));
                XAttribute numberOfObjects = new XAttribute("numberOfObjects", readDeviceIdentificationResponse.NumberOfObjects.ToString(CultureInfo.InvariantCulture));

                transactionElement.Add(reference);
                transactionElement.Add(readDeviceIdCode);
                transactionElement.Add(conformityLevel);
                transactionElement.Add(moreFollows);
                transactionElement.Add(nextObjectId);
                transactionElement.Add(numberOfObjects);
            }

            // Identification objects are added after the scalar attributes, one
            // IdentificationObject child each, in list order.
            if (readDeviceIdentificationResponse != null)
            {
                var modbusIdentificationObjects = readDeviceIdentificationResponse.ModbusIdentificationObjects;
                foreach (ModbusIdentificationObject identificationObject in modbusIdentificationObjects)
                {
                    XElement identificationObjectElement = new XElement(NsModbusCommunication + "IdentificationObject");

                    // The object ID is two hex digits and the value is hex byte pairs. An object
                    // with an empty value would be written as "" and rejected by the reader.
                    XAttribute objectId = new XAttribute("objectId", identificationObject.ObjectId.ToString("x2"));

                    XAttribute objectValue = new XAttribute("objectValue", ConvertArrayOfBytesToBinHexString(identificationObject.ObjectValue));

                    identificationObjectElement.Add(objectId);
                    identificationObjectElement.Add(objectValue);

                    transactionElement.Add(identificationObjectElement);
                }
            }
            element.Add(transactionElement);

            return element.ToString();
        }

        public string GetXmlFromModbusExceptionResponse(Communication.Modbus.ModbusTransactionResponse transactionResponse)
        {
            XElement element = new XElement(NsModbusCommunication + "FDT",
                                            new XAttribute(XNamespace.Xmlns + "fdt", Fdt121Schema.NsFdt.ToString()));
            XElement transactionElement = new XElement(NsModbusCommunication + "ModbusExceptionRsp");
            XAttribute reference = new XAttribute("communicationReference", transactionResponse.CommunicationReference.ToString());

            Fdt.Communication.Modbus.ModbusExceptionResponse modbusExceptionResponse = transactionResponse as Fdt.Communication.Modbus.ModbusExceptionResponse;
            if (modbusExceptionResponse != null)
            {
                // The enum member name, which Enum.TryParse in GetModbusExceptionRsp reads back
                // exactly.
                XAttribute modbusService = new XAttribute("modbusService", modbusExceptionResponse.ModbusService.ToString());
                // Two hex digits; 2 becomes "02".
                XAttribute modbusExceptionCode = new XAttribute("modbusExceptionCode", modbusExceptionResponse.ModbusExceptionCode.ToString("x2"));

                transactionElement.Add(reference);
                transactionElement.Add(modbusService);
                transactionElement.Add(modbusExceptionCode);
            }
            element.Add(transactionElement);

            return element.ToString();
        }

        public string GetXmlFromModbusPrivateResponse(Communication.Modbus.ModbusTransactionResponse transactionResponse)
        {
            XElement element = new XElement(NsModbusCommunication + "FDT",
                                            new XAttribute(XNamespace.Xmlns + "fdt", Fdt121Schema.NsFdt.ToString()));
            XElement transactionElement = new XElement(NsModbusCommunication + "PrivateModbusRsp");
            XAttribute reference = new XAttribute("communicationReference", transactionResponse.CommunicationReference.ToString());

            Fdt.Communication.Modbus.ModbusPrivateResponse privateResponse = transactionResponse as Fdt.Communication.Modbus.ModbusPrivateResponse;
            if (privateResponse != null)
            {
                // Two hex digits per byte of the private response.
                string binHexString = ConvertArrayOfBytesToBinHexString(privateResponse.PrivateResponse);
                XAttribute privateResponseAttribute = new XAttribute("privateResponse", binHexString);

                transactionElement.Add(reference);
                transactionElement.Add(privateResponseAttribute);
            }
            element.Add(transactionElement);

            return element.ToString();
        }

        public string GetXmlFromUnConfirmedModbusPrivateResponse(Communication.Modbus.ModbusTransactionResponse transactionResponse)
        {
            XElement element = new XElement(NsModbusCommunication + "FDT",
                                            new XAttribute(XNamespace.Xmlns + "fdt", Fdt121Schema.NsFdt.ToString()));
            // Only the reference is written.
            XElement transactionElement = new XElement(NsModbusCommunication + "UnconfirmedPrivateModbusRsp");
            XAttribute reference = new XAttribute("communicationReference", transactionResponse.CommunicationReference.ToString());

            transactionElement.Add(reference);
            element.Add(transactionElement);

            return element.ToString();
        }


        /// <summary>
        /// Returns the type of TransactionResponse within the xml document
        /// This is a convenience method so that Dtm-Implementer only need to implement one CreateResponseFromXml method
        /// </summary>
        /// <param name="xmlDocument"></param>
        /// <returns></returns>
        public override FdtCommunicationSchemaTransformer.TypeOfTransactionResponse GetTypeOfTransactionResponse(string xmlDocument)
        {
            XElement element = CreateXElementWithCheck(xmlDocument);

            // Checked before any response element, so a document carrying error information is
            // classified as CommunicationError even if it also contains a response element.
            if (GetErrorInformationFromXmlWithoutCheck(element) != null)
            {
                return TypeOfTransactionResponse.CommunicationError;
            }

            // Each check returns on its first match and every match gives the same value, so the
            // order only affects how many lookups run.
            XElement response = element.Descendants(NsModbusCommunication + "ReadCoilsRsp").FirstOrDefault();
            if (response != null)
            {
                return TypeOfTransactionResponse.TransactionResponse;
            }

            response = element.Descendants(NsModbusCommunication + "ReadDiscreteInputsRsp").FirstOrDefault();
            if (response != null)
            {
                return TypeOfTransactionResponse.TransactionResponse;
            }

            response = element.Descendants(NsModbusCommunication + "ReadHoldingRegistersRsp").FirstOrDefault();
            if (response != null)
            {
                return TypeOfTransactionResponse.TransactionResponse;
            }

            response = element.Descendants(NsModbusCommunication + "ReadInputRegistersRsp").FirstOrDefault();
            if (response != null)
            {
                return TypeOfTransactionResponse.TransactionResponse;
            }

            response = element.Descendants(NsModbusCommunication + "WriteSingleCoilRsp").FirstOrDefault();
            if (response != null)
            {
                return TypeOfTransactionResponse.TransactionResponse;
            }

            response = element.Descendants(NsModbusCommunication + "WriteSingleRegisterRsp").FirstOrDefault();
            if (response != null)
            {
                return TypeOfTransactionResponse.TransactionResponse;
            }

            response = element.Descendants(NsModbusCommunication + "ReadExceptionStatusRsp").FirstOrDefault();
            if (response != null)
            {
                return TypeOfTransactionResponse.TransactionResponse;
            }

            response = element.Descendants(NsModbusCommunication + "DiagnosticsRsp").FirstOrDefault();
            if (response != null)
            {
                return TypeOfTransactionResponse.TransactionResponse;
            }

            response = element.Descendants(NsModbusCommunication + "GetCommEventCounterRsp").FirstOrDefault();
            if (response != null)
            {
                return TypeOfTransactionResponse.TransactionResponse;
            }

            response = element.Descendants(NsModbusCommunication + "GetCommEventLogRsp").FirstOrDefault();
            if (response != null)
            {
                return TypeOfTransactionResponse.TransactionResponse;
            }

            response = element.Descendants(NsModbusCommunication + "WriteMultipleCoilsRsp").FirstOrDefault();
            if (response != null)
            {
                return TypeOfTransactionResponse.TransactionResponse;
            }

            response = element.Descendants(NsModbusCommunication + "WriteMultipleRegistersRsp").FirstOrDefault();
            if (response != null)
            {
                return TypeOfTransactionResponse.TransactionResponse;
            }

            response = element.Descendants(NsModbusCommunication + "ReportSlaveIDRsp").FirstOrDefault();
            if (response != null)
            {
                return TypeOfTransactionResponse.TransactionResponse;
            }

            response = element.Descendants(NsModbusCommunication + "ReadFileRecordRsp").FirstOrDefault();
            if (response != null)
            {
                return TypeOfTransactionResponse.TransactionResponse;
            }

            response = element.Descendants(NsModbusCommunication + "WriteFileRecordRsp").FirstOrDefault();
            if (response != null)
            {
                return TypeOfTransactionResponse.TransactionResponse;
            }

            response = element.Descendants(NsModbusCommunication + "MaskWriteRegisterRsp").FirstOrDefault();
            if (response != null)
            {
                return TypeOfTransactionResponse.TransactionResponse;
            }

            response = element.Descendants(NsModbusCommunication + "ReadWriteRegistersRsp").FirstOrDefault();
            if (response != null)
            {
                return TypeOfTransactionResponse.TransactionResponse;
            }

            response = element.Descendants(NsModbusCommunication + "ReadFifoQueueRsp").FirstOrDefault();
            if (response != null)
            {
                return TypeOfTransactionResponse.TransactionResponse;
            }

            response = element.Descendants(NsModbusCommunication + "EncapsulatedInterfaceTransportRsp").FirstOrDefault();
            if (response != null)
            {
                return TypeOfTransactionResponse.TransactionResponse;
            }

            response = element.Descendants(NsModbusCommunication + "ReadDeviceIdentificationRsp").FirstOrDefault();
            if (response != null)
            {
                return TypeOfTransactionResponse.TransactionResponse;
            }

            response = element.Descendants(NsModbusCommunication + "ModbusExceptionRsp").FirstOrDefault();
            if (response != null)
            {
                return TypeOfTransactionResponse.TransactionResponse;
            }

            response = element.Descendants(NsModbusCommunication + "PrivateModbusRsp").FirstOrDefault();
            if (response != null)
            {
                return TypeOfTransactionResponse.TransactionResponse;
            }

            response = element.Descendants(NsModbusCommunication + "UnconfirmedPrivateModbusRsp").FirstOrDefault();
            if (response != null)
            {
                return TypeOfTransactionResponse.TransactionResponse;
            }
            // Reached when the document is neither error information nor any known response
            // element.
            throw new FdtXmlTransformationException("The document is not supported by this transformer.");
        }

        /// <summary>
        /// Gets the type of TransactionRequest within the xml document.
        /// Throws an exception if there is no matching type.
        /// </summary>
        /// <param name="xmlDocument"></param>
        /// <returns></returns>
        public override FdtCommunicationSchemaTransformer.TypeOfTransactionRequest GetTypeOfTransactionRequest(string xmlDocument)
        {
            XElement element = CreateXElementWithCheck(xmlDocument);

            // Error information is reported as TransactionRequest, the same value a real request
            // gets.
            if (GetErrorInformationFromXmlWithoutCheck(element) != null)
            {
                return TypeOfTransactionRequest.TransactionRequest;
            }

            // The variable is named response but holds request elements; every match returns
            // TransactionRequest.
            XElement response = element.Descendants(NsModbusCommunication + "ReadCoilsReq").FirstOrDefault();
            if (response != null)
            {
                return TypeOfTransactionRequest.TransactionRequest;
            }

            response = element.Descendants(NsModbusCommunication + "ReadDiscreteInputsReq").FirstOrDefault();
            if (response != null)
            {
                return TypeOfTransactionRequest.TransactionRequest;
            }

            response = element.Descendants(NsModbusCommunication + "ReadHoldingRegistersReq").FirstOrDefault();
            if (response != null)
            {
                return TypeOfTransactionRequest.TransactionRequest;
            }

            response = element.Descendants(NsModbusCommunication + "ReadInputRegistersReq").FirstOrDefault();
            if (response != null)
            {
                return TypeOfTransactionRequest.TransactionRequest;
            }

            response = element.Descendants(NsModbusCommunication + "WriteSingleCoilReq").FirstOrDefault();
            if (response != null)
            {
                return TypeOfTransactionRequest.TransactionRequest;
            }

            response = element.Descendants(NsModbusCommunication + "WriteSingleRegisterReq").FirstOrDefault();
            if (response != null)
            {
                return TypeOfTransactionRequest.TransactionRequest;
            }

            response = element.Descendants(NsModbusCommunication + "ReadExceptionStatusReq").FirstOrDefault();
            if (response != null)
            {
                return TypeOfTransactionRequest.TransactionRequest;
            }

            response = element.Descendants(NsModbusCommunication + "DiagnosticsReq").FirstOrDefault();
            if (response != null)
            {
                return TypeOfTransactionRequest.TransactionRequest;
            }

            response = element.Descendants(NsModbusCommunication + "GetCommEventCounterReq").FirstOrDefault();
            if (response != null)
            {
                return TypeOfTransactionRequest.TransactionRequest;
            }

            response = element.Descendants(NsModbusCommunication + "GetCommEventLogReq").FirstOrDefault();
            if (response != null)
            {
                return TypeOfTransactionRequest.TransactionRequest;
            }

            response = element.Descendants(NsModbusCommunication + "WriteMultipleCoilsReq").FirstOrDefault();
            if (response != null)
            {
                return TypeOfTransactionRequest.TransactionRequest;
            }

            response = element.Descendants(NsModbusCommunication + "WriteMultipleRegistersReq").FirstOrDefault();
            if (response != null)
            {
                return TypeOfTransactionRequest.TransactionRequest;
            }

            response = element.Descendants(NsModbusCommunication + "ReportSlaveIDReq").FirstOrDefault();
            if (response != null)
            {
                return TypeOfTransactionRequest.TransactionRequest;
            }

            response = element.Descendants(NsModbusCommunication + "ReadFileRecordReq").FirstOrDefault();
            if (response != null)
            {
                return TypeOfTransactionRequest.TransactionRequest;
            }

            response = element.Descendants(NsModbusCommunication + "WriteFileRecordReq").FirstOrDefault();
            if (response != null)
            {
                return TypeOfTransactionRequest.TransactionRequest;
            }

            response = element.Descendants(NsModbusCommunication + "MaskWriteRegisterReq").FirstOrDefault();
            if (response != null)
            {
                return TypeOfTransactionRequest.TransactionRequest;
            }

            response = element.Descendants(NsModbusCommunication + "ReadWriteRegistersReq").FirstOrDefault();
            if (response != null)
            {
                return TypeOfTransactionRequest.TransactionRequest;
            }

            response = element.Descendants(NsModbusCommunication + "ReadFifoQueueReq").FirstOrDefault();
            if (response != null)
            {
                return TypeOfTransactionRequest.TransactionRequest;
            }

            response = element.Descendants(NsModbusCommunication + "EncapsulatedInterfaceTransportReq").FirstOrDefault();
            if (response != null)
            {
                return TypeOfTransactionRequest.TransactionRequest;
            }

            response = element.Descendants(NsModbusCommunication + "ReadDeviceIdentificationReq").FirstOrDefault();
            if (response != null)
            {
                return TypeOfTransactionRequest.TransactionRequest;
            }

            response = element.Descendants(NsModbusCommunication + "PrivateModbusReq").FirstOrDefault();
            if (response != null)
            {
                return TypeOfTransactionRequest.TransactionRequest;
            }

            response = element.Descendants(NsModbusCommunication + "UnconfirmedPrivateModbusReq").FirstOrDefault();
            if (response != null)
            {
                return TypeOfTransactionRequest.TransactionRequest;
            }
            // Reached when no known request element name is found.
            throw new FdtXmlTransformationException("The document is not supported by this transformer.");
        }
        #endregion

        #region Abort

        /// <summary>
        /// Creates an XML string for abort message.
        /// </summary>
        /// <param name="communicationReference">The communication reference .</param>
        /// <returns>XML string</returns>
        public override string CreateAbortXml(Guid communicationReference)
        {
            // The root declares no prefixes. Both CreateDisconnectRequestFromXml (which then sets
            // the abort flag) and CreateAbortFromXml can read this document.
            var doc = new XElement(NsModbusCommunication + "FDT");
            XElement abort = new XElement(NsModbusCommunication + "Abort");
            // The Guid object is given to XAttribute directly; LINQ to XML converts it to its
            // hyphenated text form.
            abort.Add(new XAttribute("communicationReference", communicationReference));
            doc.Add(abort);
            return doc.ToString();
        }


        /// <summary>
        /// This method creates a AbortMessage from the given xml string.
        /// If the xml can not be parsed a FdtXmlTransformationException is thrown.
        /// </summary>
        /// <param name="message">The message should contain the finder information of the abort message</param>
        /// <returns>AbortMessage object</returns>
        public override AbortMessage CreateAbortFromXml(string message)
        {
            try
            {
                // Parsing and the reference lookup share one try block, so a document that fails
                // to parse is reported with the same missing-reference message as a document
                // without a reference.
                Guid communicationReference = GetCommunicationReferenceFromAbortXml(CreateXElementWithCheck(message));
                // The abort details are fixed text. GetType().Name gives the name of the concrete
                // derived transformer, not of this base class.
                return new Communication.Modbus.ModbusAbortMessage(communicationReference, new FdtList<AbortDetails>(new AbortDetails("Unknown cause of abort due to mixed topology", this.GetType().Name)));
            }
            catch (Exception e)
            {
                // The condition is traced at Error level and then rethrown as
                // FdtXmlTransformationException with the original exception as the inner
                // exception.
                this.TraceEvent(Frame.TraceEventType.Error, "An xml document was passed for Abort which does not contain a communication reference!\nThis is valid according to FDT 1.2 schema but does not work in practice.");
                throw new FdtXmlTransformationException("An xml document was passed for Abort which does not contain a communication reference!\nThis is valid according to FDT 1.2 schema but does not work in practice.", e);
            }
		}

        /// <summary>
        /// Creates the on abort message object.
        /// </summary>
        /// <param name="communicationReference">Communication reference</param>
        /// <returns>ModbusAbortMessage object</returns>
        
        public override AbortMessage CreateOnAbortMessage(string communicationReference)
        {
            try
            {
                // new Guid(string) throws ArgumentNullException for null and FormatException for
                // unreadable text. The catches below turn these into FdtXmlTransformationException
                // with the cause kept as the inner exception.
                Communication.Modbus.ModbusAbortMessage msg = new Communication.Modbus.ModbusAbortMessage(new Guid(communicationReference),
                                                                                                           new FdtList<AbortDetails>(new AbortDetails("Unknown cause of abort due to mixed topology", this.GetType().Name)));
                return msg;
            }
            catch (ArgumentNullException ae)
            {
                // A null reference string ends up here.
                throw new FdtXmlTransformationException("The provided string is invalid (null)", ae);
            }
            catch (FormatException fe)
            {
                // Text that is not a GUID, for example "abc", ends up here.
                throw new FdtXmlTransformationException("The provided string is of invalid format)", fe);
            }
            catch (OverflowException oe)
            {
                // The constructor's OverflowException is wrapped in the same way as the other two
                // cases.
                throw new FdtXmlTransformationException("The provided string is invalid)", oe);
            }
        }
        #endregion

        #region CommunicationError
        /// <summary>
        /// This method creates a xml string from a given communication error object.
        /// </summary>
        /// <param name="error"></param>
        /// <returns></returns>
        public override string CreateCommunicationErrorXml(CommunicationError error)
        {
            CheckForNull(error);

            // The root is in the Modbus namespace, while the error element below is in the FDT
            // namespace.
            XElement element = new XElement(NsModbusCommunication + "FDT",
                                            new XAttribute(XNamespace.Xmlns + "fdt", Fdt121Schema.NsFdt.ToString()));
            // GetErrorInformationFromXmlWithCheck is used when reading this back, so the element
            // lives in the FDT namespace rather than the Modbus one.
            XElement errorElement = new XElement(Fdt121Schema.NsFdt + "CommunicationError");

            // Enum.GetName returns null for a value that is not a defined member; in that case the
            // communicationError attribute is left out.
            string errorString = Enum.GetName(error.Error.GetType(), error.Error);
            if (errorString != null)
            {
                // Only the first letter is lowered. For example, "UnknownError" becomes
                // "unknownError", which the case-insensitive Enum.Parse in
                // CreateCommunicationErrorFromXml reads back.
                errorString = string.Format("{0}{1}", errorString.Substring(0, 1).ToLowerInvariant(), errorString.Substring(1));
                errorElement.Add(new XAttribute("communicationError", errorString));
            }

            // Always added. XAttribute does not accept a null value, so the label has to be set
            // before this method is called.
            errorElement.Add(new XAttribute("tag", error.DtmSystemGuiLabel));

            // Optional; omitted when null, which the reader in turn accepts.
            if (error.ErrorCode != null)
            {
                errorElement.Add(new XAttribute("errorCode", error.ErrorCode));
            }

            // Optional, like the error code.
            if (error.ErrorDescriptor != null)
            {
                errorElement.Add(new XAttribute("descriptor", error.ErrorDescriptor));
            }

            element.Add(errorElement);
            return element.ToString();
        }

        /// <summary>
        /// This method creates a communication error object from the given xml string.
        /// If the xml string is not valid a FdtXmlTransformationException is thrown.
        /// </summary>
        /// <param name="errorXml"></param>
        /// <returns></returns>
        public override CommunicationError CreateCommunicationErrorFromXml(string errorXml)
        {
            XElement element = CreateXElementWithCheck(errorXml);
            // This helper locates the error element; the code dereferences the result without a
            // null test.
            XElement communicationError = GetErrorInformationFromXmlWithCheck(element);

            XAttribute tag = GetAttributeWithCheck(communicationError, "tag");
            // Required; an empty tag is accepted but replaced below.
            string myLabel = tag.Value;
            if (myLabel == string.Empty)
            {
                this.TraceEvent(Frame.TraceEventType.Warning, "The tag is an empty string.");
                // An empty tag is replaced by fixed text so the error object never gets an empty
                // label.
                myLabel = "not available";
            }

            // Kept as the fallback when the attribute text below cannot be parsed.
            CommunicationErrors commError = CommunicationErrors.UnknownError;

            XAttribute communicationErrorAttribute = GetAttributeWithCheck(communicationError, "communicationError");
            try
            {
                // ignoreCase is true, so "unknownError" as written by this class matches the
                // UnknownError member.
                commError = (CommunicationErrors) Enum.Parse(commError.GetType(), communicationErrorAttribute.Value, true);
            }
            catch (Exception)
            {
                // A parse failure is only traced; the error keeps UnknownError instead of failing
                // the whole conversion.
                this.TraceEvent(Frame.TraceEventType.Warning, "The communicationError attribute is not valid.");
            }

            CommunicationError error = new CommunicationError(commError, myLabel);

            // Optional. Missing and empty values both leave ErrorCode unset; only the trace level
            // differs.
            XAttribute errorCodeAttribute = communicationError.Attribute("errorCode");
            if (errorCodeAttribute != null)
            {
                if (errorCodeAttribute.Value == string.Empty)
                {
                    this.TraceEvent(Frame.TraceEventType.Warning, "The errorCode is an empty string.");
                }
                else
                {
                    // Only non-empty text is stored.
                    error.ErrorCode = errorCodeAttribute.Value;
                }
            }
            else
            {
                this.TraceEvent(Frame.TraceEventType.Verbose, "The errorCode is not provided.");
            }

            // Handled like errorCode: optional, with empty text ignored and traced.
            XAttribute descriptorAttribute = communicationError.Attribute("descriptor");

            if (descriptorAttribute != null)
            {
                if (descriptorAttribute.Value == string.Empty)
                {
                    this.TraceEvent(Frame.TraceEventType.Warning, "The descriptor is an empty string.");
                }
                else
                {
                    // Only non-empty text is stored.
                    error.ErrorDescriptor = descriptorAttribute.Value;
                }
            }
            else
            {
                this.TraceEvent(Frame.TraceEventType.Verbose, "The descriptor is not provided.");
            }

            return error;
        }

        /// <summary>
        /// This convenience method creates a CommunicationError xml document
        /// with unknownError as communication error.
        /// </summary>
        /// <param name="systemGuiLabel"></param>
        /// <returns></returns>
        public override string CreateCommunicationErrorXmlForResponses(string systemGuiLabel)
        {
            // The same shape as CreateCommunicationErrorXml, but with fixed content and no error
            // code or descriptor.
            XElement element = new XElement(NsModbusCommunication + "FDT",
                                            new XAttribute(XNamespace.Xmlns + "fdt", Fdt121Schema.NsFdt.ToString()));
            XElement errorElement = new XElement(Fdt121Schema.NsFdt + "CommunicationError");

            // The literal matches the lower-camel form produced for UnknownError at 2848.
            errorElement.Add(new XAttribute("communicationError", "unknownError"));
            errorElement.Add(new XAttribute("tag", systemGuiLabel));

            element.Add(errorElement);
            return element.ToString();
        }
        #endregion

        #region private methods

        /// <summary>
        /// This method creates an xml element from a given xml string.
        /// If an exception occurs during processing the xml string, an
        /// FdtXmlTransformationException is thrown.
        /// </summary>
        /// <param name="xmlDocument"></param>
        /// <returns></returns>
        protected XElement CreateXElementWithCheck(string xmlDocument)
        {
            // Null and "" are rejected before the parser is created, so they never reach the catch
            // block below.
            if (string.IsNullOrEmpty(xmlDocument))
            {
                throw new FdtXmlTransformationException("XmlDocument is invalid.");
            }

            try
            {
                // The full document text is traced at Verbose level on every parse.
                this.TraceEvent(Frame.TraceEventType.Verbose, xmlDocument);
                // DTD processing is prohibited and no resolver is set, so a document with a
                // DOCTYPE fails to parse and is rewrapped below. Whitespace-only text nodes are
                // dropped during load.
                var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null, IgnoreWhitespace = true };
                using (var reader = XmlReader.Create(new StringReader(xmlDocument), settings))
                {
                    // Only the root element is returned; anything outside it, such as a
                    // declaration or comments, is not visible to callers.
                    return XDocument.Load(reader).Root;
                }
            }
            catch (Exception e)
            {
                // Every parse exception is wrapped, with the original kept as the inner exception.
                throw new FdtXmlTransformationException("The provided xml document could not be parsed.", e);
            }
        }

        /// <summary>
        /// This method retrieves the communication reference from a root element.
        /// The methods searches through the elements and takes the first communication reference it finds and assumes that there is no other communication reference.
        /// If there is no communication reference it throws an FdtXmlTransformationException.
        /// </summary>
        /// <param name="rootElement"></param>
        /// <returns></returns>
        private Guid GetCommunicationReferenceFromElementsWithCheck(XElement rootElement)
        {
            // Guid.Empty serves as the not-found marker checked after the loop.
            Guid communicationReference = Guid.Empty;
            // Elements() looks only at direct children of the root, not at deeper descendants.
            foreach (var element in rootElement.Elements())
            {
                // Children without the attribute are skipped. The first child that has it decides
                // the result, even if a later child carries a different reference.
                var communicationAttribute = element.Attribute("communicationReference");
                if (communicationAttribute != null)
                {
                    // An empty attribute on the first carrying child throws at once instead of
                    // moving on to later children.
                    if (string.IsNullOrEmpty(communicationAttribute.Value))
                    {
                        throw new FdtXmlTransformationException(
                            "The attribute 'communicationReference' has an empty value. A string representation of System.Guid is expected.");
                    }

                    try
                    {
                        communicationReference = new Guid(communicationAttribute.Value);
                        // The loop ends at the first successful parse.
                        break;
                    }
                    catch (FormatException fe)
                    {
                        throw new FdtXmlTransformationException(
                            "The attribute 'communicationReference' has an invalid value (invalid format).", fe);
                    }
                    catch (OverflowException oe)
                    {
                        throw new FdtXmlTransformationException(
                            "The attribute 'communicationReference' has an invalid value (overflow).", oe);
                    }
                }
            }

            // Reached with the marker still set when no direct child carries the attribute.
            if (communicationReference == Guid.Empty)
            {
                throw new FdtXmlTransformationException("The attribute 'communicationReference' is missing.");
            }

            return communicationReference;
        }

        /// <summary>
        /// This method returns the communication reference from an element.
        /// If there is no communication reference or it is empty, it throws an FdtXmlTransformationException.
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        private static Guid GetCommunicationReferenceWithCheck(XElement element)
        {
            // Unlike GetCommunicationReferenceFromElementsWithCheck, this reads the attribute from
            // the given element only, without searching children.
            XAttribute attribute = element.Attribute("communicationReference");

            if (attribute == null)
            {
                throw new FdtXmlTransformationException("No communicationReference found in provided XML element");
            }

            if (string.IsNullOrEmpty(attribute.Value))
            {
                throw new FdtXmlTransformationException("The attribute 'communicationReference' has an empty value. a string representation of System.Guid is expected.");
            }

            try
            {
                // The text must be in a form new Guid accepts. The default Guid.ToString() output
                // used by the writers in this class qualifies.
                Guid guid = new Guid(attribute.Value);
                return guid;
            }
            catch (FormatException fe)
            {
                throw new FdtXmlTransformationException("The attribute 'communicationReference' has an invalid value (invalid format).", fe);
            }
            catch (OverflowException oe)
            {
                throw new FdtXmlTransformationException("The attribute 'communicationReference' has an invalid value (overflow).", oe);
            }
        }

        private static XElement GetDisconnectRequestOrAbortFromXml(XElement xml, out bool isAbort)
        {
            // Set before the search so the DisconnectRequest path returns false.
            isAbort = false;
            // Searched first, so a document holding both elements is treated as a plain disconnect
            // with isAbort false.
            XElement request = xml.Descendants(NsModbusCommunication + "DisconnectRequest").FirstOrDefault();

            if (request == null)
            {
                request = xml.Descendants(NsModbusCommunication + "Abort").FirstOrDefault();
                // Set to true before the null test; when both lookups fail, the exception below is
                // thrown and the out value is never used.
                isAbort = true;

                if (request == null)
                {
                    throw new FdtXmlTransformationException("The expected element 'DisconnectRequest' or 'Abort' could not be found in the provided xml document.");
                }
            }

            return request;
        }

        private static ushort[] ConvertBinhexStringToArrayOfUnsignedShort(string binHexString)
        {
            // Empty input is refused here, which is why optional attributes are special-cased for
            // "" before this is called.
            if (string.IsNullOrEmpty(binHexString))
            {
                throw new FdtXmlTransformationException("Provided string is invalid. Empty string or null can't be converted.");
            }

            int numberOfChars = binHexString.Length;

            // Each value needs exactly four characters. "00ff1" (5 characters) is rejected, while
            // "00ff1234" (8 characters) gives 2 values.
            if (numberOfChars % 4 != 0)
            {
                throw new FdtXmlTransformationException("Provided string is invalid. The number of chars has to be dividable by 4.");
            }

            ushort[] array = new ushort[numberOfChars / 4];

            // i advances four characters at a time, and i / 4 is the output index. For "00ff1234":
            // i = 0 reads "00ff" into slot 0 as 255, and i = 4 reads "1234" into slot 1 as 4660.
            for (int i = 0; i < numberOfChars; i += 4)
            {
                try
                {
                    // Convert.ToUInt16 with base 16 reads each four-character slice; non-hex
                    // characters throw FormatException, which is wrapped below.
                    array[i / 4] = Convert.ToUInt16(binHexString.Substring(i, 4), 16);
                }
                catch (ArgumentException ae)
                {
                    throw new FdtXmlTransformationException("Provided string is invalid. See inner exception for details.", ae);
                }
                catch (FormatException fe)
                {
                    throw new FdtXmlTransformationException("Provided string is invalid. See inner exception for details.", fe);
                }
                catch (OverflowException oe)
                {
                    throw new FdtXmlTransformationException("Provided string is invalid. See inner exception for details.", oe);
                }
            }

            return array;
        }

        private static string ConvertArrayOfuShortToBinHexString(IEnumerable<ushort> data)
        {
            if (data == null)
            {
                throw new FdtXmlTransformationException("Provided bytes are null");
            }

            // Concatenates four zero-padded lower-case hex digits per value, so [255, 4660] gives
            // "00ff1234". An empty sequence gives "". The string is rebuilt on each step, so the
            // work grows with the square of the length.
            string binHexString = data.Aggregate("", (current, ushortBytes) => current + ushortBytes.ToString("x4"));
            return binHexString;
        }

        private static byte[] ConvertBinhexStringToArrayOfBytes(string binHexString)
        {
            if (string.IsNullOrEmpty(binHexString))
            {
                throw new FdtXmlTransformationException("Provided string is invalid. Empty string or null can't be converted.");
            }

            int numberOfChars = binHexString.Length;

            // Each byte needs exactly two characters, so an odd length is rejected.
            if (numberOfChars % 2 != 0)
            {
                throw new FdtXmlTransformationException("Provided string is invalid. The number of chars has to be dividable by 2.");
            }

            byte[] array = new byte[numberOfChars / 2];

            // i advances two characters at a time, and i / 2 is the output index. For "0aff": i =
            // 0 gives 10 in slot 0, and i = 2 gives 255 in slot 1.
            for (int i = 0; i < numberOfChars; i += 2)
            {
                try
                {
                    array[i / 2] = Convert.ToByte(binHexString.Substring(i, 2), 16);
                }
                catch (ArgumentException ae)
                {
                    throw new FdtXmlTransformationException("Provided string is invalid. See inner exception for details.", ae);
                }
                catch (FormatException fe)
                {
                    throw new FdtXmlTransformationException("Provided string is invalid. See inner exception for details.", fe);
                }
                catch (OverflowException oe)
                {
                    throw new FdtXmlTransformationException("Provided string is invalid. See inner exception for details.", oe);
                }
            }

            return array;
        }

        private static string ConvertArrayOfBytesToBinHexString(IEnumerable<byte> data)
        {
            if (data == null)
            {
                throw new FdtXmlTransformationException("Provided bytes are null");
            }

            // Two zero-padded lower-case hex digits per byte: [10, 255] gives "0aff", and an empty
            // sequence gives "".
            string binHexString = data.Aggregate("", (current, dataByte) => current + dataByte.ToString("x2"));
            return binHexString;
        }

        private static string ConvertBitArrayToBinString(BitArray bitArray)
        {
            if (bitArray == null)
            {
                throw new FdtXmlTransformationException("Provided bitArray is null");
            }

            var stringBuilder = new StringBuilder();

            // Index 0 comes first in the string, so the string's first character is the first
            // coil.
            for (int i = 0; i < bitArray.Length; i++)
            {
                // [true, false, true] gives "101".
                stringBuilder.Append(bitArray[i] ? "1" : "0");
            }

            return stringBuilder.ToString();
        }

        private static BitArray ConvertBinStringToBitArray(string binString)
        {
            // An empty bit string is refused, so a zero-length BitArray does not survive a write
            // and read round trip.
            if (string.IsNullOrEmpty(binString))
            {
                throw new FdtXmlTransformationException("Provided string is invalid. Empty string or null can't be converted.");
            }

            // One bool per character, so the resulting BitArray length equals the string length.
            bool[] bitArray = new bool[binString.Length];

            int counter = 0;
            try
            {
                foreach (char character in binString)
                {
                    // Only '1' gives true; every other character, including '0' and invalid ones,
                    // gives false without an exception. For example, "1x0" gives true, false,
                    // false.
                    bitArray[counter++] = character == '1';
                }
            }
            catch (ArgumentException ae)
            {
                throw new FdtXmlTransformationException("Provided string is invalid. See inner exception for details.", ae);
            }
            catch (FormatException fe)
            {
                throw new FdtXmlTransformationException("Provided string is invalid. See inner exception for details.", fe);
            }
            catch (OverflowException oe)
            {
                throw new FdtXmlTransformationException("Provided string is invalid. See inner exception for details.", oe);
            }

            // The BitArray copies the bool values in the same order.
            var myBitArray = new BitArray(bitArray);
            return myBitArray;
        }

        private static Guid GetCommunicationReferenceFromAbortXml(XElement xml)
        {
            // Get all descendant elements
            var elements = xml.Descendants();

            // Find an element whose name contains Abort
            // Once such an element is found, search its attributes for communicationReference and return it.
            // If none is found, throw an exception
            foreach (var element in elements)
            {
                // XName.ToString() includes the namespace in braces, so the text test matches any
                // element whose local name contains "Abort", in any namespace, and also sees the
                // namespace part of the name.
                if (element.Name.ToString().Contains("Abort"))
                {
                    foreach (var attribute in element.Attributes())
                    {
                        // Attribute names are matched by substring in the same way, so a
                        // namespaced attribute whose local name contains communicationReference
                        // also qualifies. The first matching attribute of the first matching
                        // element decides the result.
                        if (attribute.Name.ToString().Contains("communicationReference"))
                        {
                            // The value is converted through CreateGuidWithCheck. Its result is
                            // returned at once, ending both loops.
                            return CreateGuidWithCheck(attribute.Value);
                        }
                    }
                }
            }

            // Reached when no Abort-like element carries a matching attribute. CreateAbortFromXml
            // wraps this in its own exception.
            throw new FdtXmlTransformationException("No communicationReference attribute found in provided XML element!");
        }
        #endregion
    }
}
