// Stand-in for the FDT 2 Common Components (namespaces Fdt.Dtm.IO, Fdt.Dtm.Channels), which are not available here.
using Fdt.Datatypes;

namespace Fdt.Dtm.IO
{
    public enum SignalType
    {
        Input,
        Output
    }

    public class SemanticInfo
    {
        public string ApplicationDomain { get; set; }

        public string SemanticId { get; set; }
    }

    public abstract class ProtocolIOSignalInfo
    {
        public IECDatatype IECDatatype => GetIECDatatype();

        protected abstract IECDatatype GetIECDatatype();
    }

    public abstract class ProcessDataItem
    {
    }

    public class ProcessDataGroup : ProcessDataItem
    {
        public FdtList<ProcessDataItem> ProcessDataItems { get; set; }
    }

    public class ProcessDataInfo
    {
        public FdtList<ProcessDataItem> ProcessDataItems { get; set; }
    }

    public abstract class IOSignalInfo : ProcessDataItem
    {
        public string Id { get; }

        public string Name { get; }

        public string Label { get; }

        public string FrameApplicationTag { get; }

        public bool IsLocked { get; }

        public SignalType SignalType { get; }

        public bool IsReadOnly { get; }

        public IECDatatype IECDatatype { get; set; }

        public string Descriptor { get; set; }

        public FdtList<SemanticInfo> SemanticInfos { get; set; }

        protected IOSignalInfo(string id, string name, string label, string frameApplicationTag, bool isLocked, SignalType signalType, bool isReadOnly)
        {
            Id = id;
            Name = name;
            Label = label;
            FrameApplicationTag = frameApplicationTag;
            IsLocked = isLocked;
            SignalType = signalType;
            IsReadOnly = isReadOnly;
        }
    }

    public class IOSignalInfo<T> : IOSignalInfo where T : ProtocolIOSignalInfo
    {
        public T ProtocolSpecificInfo { get; }

        public IOSignalInfo(string id, string name, string label, string frameApplicationTag, bool isLocked, SignalType signalType, bool isReadOnly, T protocolSpecificInfo)
            : base(id, name, label, frameApplicationTag, isLocked, signalType, isReadOnly)
        {
            ProtocolSpecificInfo = protocolSpecificInfo;
        }
    }
}

namespace Fdt.Dtm.Channels
{
    public abstract class ChannelItem
    {
    }

    public class CommunicationChannelItem : ChannelItem
    {
        public string Id { get; }

        public string Label { get; }

        public CommunicationChannelItem(string id, string label)
        {
            Id = id;
            Label = label;
        }
    }

    public class ModuleChannelGroup : ChannelItem
    {
        public FdtList<ChannelItem> ChannelItems { get; set; }
    }

    public class CommunicationChannelInfo
    {
        public FdtList<ChannelItem> ChannelItems { get; set; }
    }
}
