// Stand-in for the FDT 2 Common Components (namespace Fdt.Communication), which are not available here.
using System;

namespace Fdt.Communication
{
    public abstract class ConnectRequest
    {
        public abstract Guid ProtocolId { get; }

        public Guid DtmSystemTag { get; set; }
    }

    public abstract class ConnectResponse
    {
        public Guid CommunicationReference { get; set; }
    }

    public abstract class DisconnectRequest
    {
        public Guid CommunicationReference { get; set; }

        public bool AbortPendingTransactions { get; set; }
    }

    public abstract class DisconnectResponse
    {
        public Guid CommunicationReference { get; set; }
    }

    public abstract class TransactionRequest
    {
    }

    public abstract class TransactionResponse
    {
        public Guid CommunicationReference { get; set; }
    }

    public abstract class AbortMessage
    {
        public Guid CommunicationReference { get; set; }

        public FdtList<AbortDetails> Details { get; set; }
    }

    public class AbortDetails
    {
        public string Description { get; set; }

        public string Source { get; set; }

        public AbortDetails(string description, string source)
        {
            Description = description;
            Source = source;
        }
    }

    /// <summary>
    /// The values of the FDT 1.2.1 communicationError attribute (written with a lower case first letter there).
    /// </summary>
    public enum CommunicationErrors
    {
        UnknownError,
        NoParallelServices,
        NotSupported,
        ConnectionLost,
        Timeout
    }

    public class CommunicationError
    {
        public CommunicationErrors Error { get; set; }

        public string DtmSystemGuiLabel { get; set; }

        public string ErrorCode { get; set; }

        public string ErrorDescriptor { get; set; }

        public CommunicationError(CommunicationErrors error, string dtmSystemGuiLabel)
        {
            Error = error;
            DtmSystemGuiLabel = dtmSystemGuiLabel;
        }
    }
}
