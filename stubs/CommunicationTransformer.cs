// Stand-in for the FDT 2 Common Components (communication transformers of namespace Fdt.Transformers), which are not available here.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Xml.Linq;
using Fdt.Communication;

namespace Fdt.Transformers
{
    public abstract class FdtCommunicationSchemaTransformer : FdtTransformerBase
    {
        public enum TypeOfTransactionResponse
        {
            TransactionResponse,
            CommunicationError
        }

        public enum TypeOfTransactionRequest
        {
            TransactionRequest
        }
    }

    /// <summary>
    /// Maps the FDT 1.2.1 communication XML documents of a protocol to FDT 2 communication objects and back.
    /// </summary>
    public abstract class FdtCommunicationSchemaTransformer2 : FdtCommunicationSchemaTransformer
    {
        public abstract Guid[] ProtocolId { get; }

        public abstract bool IsDeviceInitiatedDataTransferSupportedByProtocol { get; }

        public abstract ConnectRequest CreateConnectRequestFromXml(string xmlConnectRequest, string xmlParameterDocument, string fdt121SystemTag, List<Guid> activeProtocolId);

        public abstract string CreateConnectRequestXml(ConnectRequest request);

        public abstract ConnectResponse CreateConnectResponseFromXml(string xmlDocument);

        public abstract string CreateConnectResponseXml(ConnectResponse response);

        public abstract DisconnectRequest CreateDisconnectRequestFromXml(string xmlDocument);

        public abstract string CreateDisconnectRequestXml(DisconnectRequest request);

        public abstract DisconnectResponse CreateDisconnectResponseFromXml(string xmlDocument);

        public abstract DisconnectResponse CreateDisconnectResponseForAbort(Guid communicationReference);

        public abstract string CreateDisconnectResponseXml(DisconnectResponse response);

        public abstract TransactionResponse CreateEmptyTransactionResponse(TransactionRequest transactionRequest);

        public abstract TransactionRequest CreateTransactionRequestFromXml(string xmlDocument);

        public abstract TransactionRequest CreateTransactionRequestFromXml(string xmlDocument, out Guid communicationReference);

        public abstract string CreateTransactionRequestXml(TransactionRequest request, Guid communicationReference);

        public abstract TransactionResponse CreateTransactionResponseFromXml(string xmlDocument);

        public abstract string CreateTransactionResponseXml(TransactionResponse response);

        public abstract TypeOfTransactionResponse GetTypeOfTransactionResponse(string xmlDocument);

        public abstract TypeOfTransactionRequest GetTypeOfTransactionRequest(string xmlDocument);

        public abstract string CreateAbortXml(Guid communicationReference);

        public abstract AbortMessage CreateAbortFromXml(string message);

        public abstract AbortMessage CreateOnAbortMessage(string communicationReference);

        public abstract string CreateCommunicationErrorXml(CommunicationError error);

        public abstract CommunicationError CreateCommunicationErrorFromXml(string errorXml);

        public abstract string CreateCommunicationErrorXmlForResponses(string systemGuiLabel);

        protected static Guid CreateGuidWithCheck(string value)
        {
            if (!Guid.TryParse(value, out Guid guid))
            {
                throw new FdtXmlTransformationException($"'{value}' is not a valid GUID.");
            }
            return guid;
        }

        /// <summary>
        /// The fdt:CommunicationError element of the document, or null.
        /// </summary>
        protected static XElement GetErrorInformationFromXmlWithoutCheck(XElement root)
        {
            return root.DescendantsAndSelf(Fdt121Schema.NsFdt + "CommunicationError").FirstOrDefault();
        }

        protected static XElement GetErrorInformationFromXmlWithCheck(XElement root)
        {
            return GetErrorInformationFromXmlWithoutCheck(root)
                ?? throw new FdtXmlTransformationException("The expected element 'CommunicationError' could not be found in the provided xml document.");
        }

        protected void TraceEvent(Frame.TraceEventType eventType, string message)
        {
            Trace.WriteLine(message, $"{GetType().Name} {eventType}");
        }
    }
}
