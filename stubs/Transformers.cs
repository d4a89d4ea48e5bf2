// Stand-in for the FDT 2 Common Components (namespace Fdt.Transformers), which are not available here.
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Fdt.Dtm;
using Fdt.Dtm.Channels;
using Fdt.Dtm.IO;
using Fdt.Dtm.Network;

namespace Fdt.Transformers
{
    public class FdtXmlTransformationException : FdtException
    {
        public FdtXmlTransformationException(string message) : base(message)
        {
        }

        public FdtXmlTransformationException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }

    public static class Fdt121Schema
    {
        public static readonly XNamespace NsFdt = "x-schema:FDTDataTypesSchema.xml";
    }

    /// <summary>
    /// Shared checks of the transformers: each returns what it looks for or throws FdtXmlTransformationException.
    /// </summary>
    public abstract class FdtTransformerBase
    {
        protected static void CheckForNull(object value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }
        }

        protected static XAttribute GetAttributeWithCheck(XElement element, string name)
        {
            return GetAttributeWithCheck(element, XNamespace.None, name);
        }

        protected static XAttribute GetAttributeWithCheck(XElement element, XNamespace ns, string name)
        {
            return element.Attribute(ns + name)
                ?? throw new FdtXmlTransformationException($"The required attribute '{name}' could not be found in element '{element.Name.LocalName}'.");
        }

        protected static XElement GetElementWithCheck(XElement parent, XNamespace ns, string name)
        {
            return parent.Element(ns + name)
                ?? throw new FdtXmlTransformationException($"The required element '{name}' could not be found in element '{parent.Name.LocalName}'.");
        }
    }

    /// <summary>
    /// Writes and reads DTM parameter documents (FDT 1.2.1 DTMParameterSchema); the protocol specific parts come from the hooks.
    /// </summary>
    public abstract class DtmParameterSchemaTransformer : FdtTransformerBase
    {
        public static readonly XNamespace NsParameters = "x-schema:DTMParameterSchema.xml";

        public abstract Guid[] ProtocolId { get; }

        public abstract string SetActiveProtocol(string oldParameterDocument, List<Guid> activeProtocolId);

        public abstract string ChangeNetworkDataInfo(string oldParameterDocument, NetworkDataInfo newAddress, List<Guid> activeProtocolId);

        public abstract string ChangeAddress(string oldParameterDocument, AddressInfo newAddress, List<Guid> activeProtocolId);

        /// <summary>
        /// Writes a parameter document: the FDT root holding the DtmDevice element of the protocol.
        /// </summary>
        public string CreateParameterDocument(AddressInfo addressInfo, ProcessDataInfo processDataInfo, CommunicationChannelInfo channelInfo,
            NetworkDataInfo networkDataInfo, string systemGuiLabel, List<Guid> activeProtocolId)
        {
            var root = new XElement(NsParameters + "FDT",
                new XAttribute(XNamespace.Xmlns + "fdt", Fdt121Schema.NsFdt.ToString()),
                CreateDeviceInformationXml(addressInfo, processDataInfo, channelInfo, networkDataInfo, systemGuiLabel, activeProtocolId));
            return root.ToString();
        }

        /// <summary>
        /// Reads the address, network data and active protocols of a parameter document.
        /// </summary>
        public void ReadParameterDocument(string parameterDocument, ref AddressInfo addressInfo, ref NetworkDataInfo networkDataInfo, out List<Guid> activeProtocolId)
        {
            ReadProtocolSpecificInformationFromXml(GetRootFromXml(parameterDocument), ref addressInfo, ref networkDataInfo, out activeProtocolId);
        }

        /// <summary>
        /// The FDT 1.2.1 VersionInformation element of a device type.
        /// </summary>
        public static XElement CreateVersionInformationElement(DeviceTypeInfo deviceTypeInfo)
        {
            CheckForNull(deviceTypeInfo);
            return new XElement(Fdt121Schema.NsFdt + "VersionInformation",
                new XAttribute("name", deviceTypeInfo.Name ?? string.Empty),
                new XAttribute("vendor", deviceTypeInfo.Vendor ?? string.Empty),
                new XAttribute("version", deviceTypeInfo.Version ?? string.Empty));
        }

        protected abstract XElement CreateDeviceInformationXml(AddressInfo addressInfo, ProcessDataInfo processDataInfo, CommunicationChannelInfo channelInfo,
            NetworkDataInfo networkDataInfo, string systemGuiLabel, List<Guid> activeProtocolId);

        protected abstract void ReadProtocolSpecificInformationFromXml(XElement root, ref AddressInfo addressInfo, ref NetworkDataInfo networkDataInfo, out List<Guid> activeProtocolId);

        protected static XElement GetRootFromXml(string xml)
        {
            if (string.IsNullOrEmpty(xml))
            {
                throw new FdtXmlTransformationException("The XML document contains no data.");
            }
            try
            {
                return XDocument.Parse(xml).Root;
            }
            catch (Exception exception)
            {
                throw new FdtXmlTransformationException("The XML document contains no valid data.", exception);
            }
        }
    }

    public abstract class FdtChannelParameterSchemaTransformer : FdtTransformerBase
    {
        /// <summary>
        /// When set, the documents leave out what FDT 1.2.0 does not know (the channel descriptor).
        /// </summary>
        public bool Fdt120Compatibility { get; set; }

        public abstract Guid[] ProtocolId { get; }

        public abstract string CreateChannelParameterXml(IOSignalInfo ioSignalInfo, CommunicationChannelItem communicationChannelInfo, DeviceTypeInfo deviceTypeInfo);

        public abstract void CreateChannelInfoFromXml(string channelParameterXml, out IOSignalInfo ioSignalInfo, out CommunicationChannelItem communicationChannelInfo);
    }

    public abstract class FdtScanSchemaTransformer2
    {
        public abstract Guid[] ProtocolId { get; }

        public abstract FdtList<DeviceIdentInfo> CreateDeviceIdentInfoFromXML(string identInfoXML);

        public abstract FdtList<DeviceScanInfo> CreateDeviceScanInfoFromXML(string scanResponseXML);
    }
}
