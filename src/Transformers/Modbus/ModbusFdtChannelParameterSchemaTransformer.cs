/*
 * Converts Modbus channel descriptions between native objects and FDT 1.2.1 channel parameter XML,
 * in both directions. On writing, an IOSignalInfo carrying ModbusIOSignalInfo becomes an FDT root
 * in the Modbus channel namespace holding FDTChannelType, FDTChannel and a nested ModbusAccessData
 * element. A CommunicationChannelItem instead becomes an FDT root in the basic channel namespace
 * that holds only a tag and an id. On reading, the string is parsed, the root namespace picks the
 * path, and the matching object is rebuilt from attributes, including IEC data types, access flags
 * and semantic information. Data types go through paired string-to-enum tables, and because the
 * FDT 1.2.1 dataType table is lossy, the separate iecDataType attribute is also written and is
 * preferred on reading.
 */
using Fdt.Datatypes;
using Fdt.Datatypes.Modbus;
using Fdt.Dtm;
using Fdt.Dtm.Channels;
using Fdt.Dtm.IO;
using Fdt.Dtm.IO.Modbus;
using Fdt.Transformers;
using System;
using System.Globalization;
using System.Xml.Linq;

namespace Fdt.Transformers.Modbus
{
    /// <summary>
    /// ModbusFdtChannelParameterSchemaTransformer is a base class for the communication specific ChannelParameterSchema Transformers. It deals with ProcessChannel information.
    /// </summary>
    public abstract class ModbusFdtChannelParameterSchemaTransformer : FdtChannelParameterSchemaTransformer
    {
        #region constant

        /// <summary>
        /// Namespace of Modbus process channel documents. It qualifies the FDT root,
        /// FDTChannelType, FDTChannel and ModbusAccessData on writing, and a root in this namespace
        /// sends reading down the IOSignalInfo path.
        /// </summary>
        private static XNamespace NsMbChannelParameters = "x-schema:FDTModbusChannelParameterSchema.xml";

        /// <summary>
        /// Namespace of basic communication channel documents. A root in it makes
        /// CreateChannelInfoFromXml build a CommunicationChannelItem, and
        /// CreateFdt121CommunicationChannel qualifies all of its elements with it.
        /// </summary>
        private static XNamespace NsBasicChannelParameters = "x-schema:FDTBasicChannelParameterSchema.xml";

        #endregion constant

        #region public abstract methods

        /// <summary>
        /// Creates a ChannelParameterSchema Xml fragment
        /// </summary>
        /// <param name="ioSignalInfo">The process channel object</param>
        /// <param name="communicationChannelInfo">The communication channel object</param>
        /// <param name="deviceTypeInfo">The DeviceTypeInfo object</param>
        /// <returns>The channel parameter XML document</returns>
        /// <exception cref="FdtXmlTransformationException">Thrown if the transformation from the native object to XML fails</exception>
        public override string CreateChannelParameterXml(IOSignalInfo ioSignalInfo, CommunicationChannelItem communicationChannelInfo, DeviceTypeInfo deviceTypeInfo)
        {
            // deviceTypeInfo is checked before the channel arguments because both output paths
            // need it for the FDTChannelType version element.
            CheckForNull(deviceTypeInfo);

            // Exactly one source must be given. Both set is rejected here, and both null leaves
            // the result empty, which is rejected below.
            if (ioSignalInfo != null && communicationChannelInfo != null)
            {
                throw new FdtXmlTransformationException("Only one of the properties IOSignalInfo or CommunicationChannelItem shall be set.");
            }

            var localParametersXmlData = string.Empty;

            if (ioSignalInfo != null)
            {
                localParametersXmlData = CreateFdt121ProcessChannel(ioSignalInfo, deviceTypeInfo);
            }

            if (communicationChannelInfo != null)
            {
                localParametersXmlData = CreateFdt121CommunicationChannel(communicationChannelInfo, deviceTypeInfo);
            }

            // Only reached with an empty string when both arguments were null, since each builder
            // returns a serialized element that is never empty.
            if (string.IsNullOrEmpty(localParametersXmlData))
            {
                throw new FdtXmlTransformationException("No data available in property IOSignalInfo or CommunicationChannelInfo.");
            }

            return localParametersXmlData;
        }

        /// <summary>
        /// Creates a ChannelParameterObject from XML. The XML contains a root element 'FDTChannelParameterSchema'
        /// Depending of the aspect (ProcessChannel or CommunicationChannel) related methods will be called.
        /// It is not guaranteed that the method call will be successful. The conversion may fail due to issues in the XML.
        /// In such a case a FdtXmlTransformationException will be thrown.
        /// </summary>
        /// <param name="channelParameterXml">The XML of type root element 'FDTChannelParameterSchema'</param>
        /// <param name="ioSignalInfo">The io channel object</param>
        /// <param name="communicationChannelInfo">The communication channel object</param>
        /// <exception cref="FdtXmlTransformationException">Thrown if the transformation from XML to native object fails</exception>
        public override void CreateChannelInfoFromXml(string channelParameterXml, out IOSignalInfo ioSignalInfo, out CommunicationChannelItem communicationChannelInfo)
        {
            // Both outputs are cleared first, so a document whose root matches neither namespace
            // returns with both still null instead of throwing.
            ioSignalInfo = null;
            communicationChannelInfo = null;

            var rootElement = GetRootFromXml(channelParameterXml);
            var rootNamespace = rootElement.Name.Namespace;
            // The raw-text test lets a document whose root is in another namespace still be read
            // as a process channel when the Modbus schema name appears anywhere in the string. The
            // two namespace tests are separate ifs, not an else chain.
            if (rootNamespace == NsMbChannelParameters || channelParameterXml.Contains("FDTModbusChannelParameterSchema"))
            {
                ioSignalInfo = CreateFdt2IoSignal(rootElement);
            }

            if (rootNamespace == NsBasicChannelParameters)
            {
                communicationChannelInfo = CreateFdt2CommunicationChannel(rootElement);
            }
        }

        #endregion public abstract methods

        #region private methods

        /// <summary>
        /// Rebuilds an IOSignalInfo&lt;ModbusIOSignalInfo&gt; from an FDTChannel element, the
        /// inverse of CreateFdt121ProcessChannel. Required attributes go through
        /// GetAttributeWithCheck, and optional ones fall back to defaults.
        /// </summary>
        private static IOSignalInfo CreateFdt2IoSignal(XElement channelParameterXmlRoot)
        {
            // FDTChannel is looked up unqualified first and then in the Modbus namespace, so
            // documents written with or without the namespace on this element are both accepted.
            XElement fdtChannelXml = channelParameterXmlRoot.Element("FDTChannel") ?? GetElementWithCheck(channelParameterXmlRoot, NsMbChannelParameters, "FDTChannel");
            var id = GetAttributeWithCheck(fdtChannelXml, Fdt121Schema.NsFdt, "id").Value;
            var tag = GetAttributeWithCheck(fdtChannelXml, Fdt121Schema.NsFdt, "tag").Value;
            // frameApplicationTag defaults to the tag when its attribute is absent. For example,
            // tag "TI101" with no frameApplicationTag gives "TI101" for both.
            var frameApplicationTag = tag;

            var frameApplicationTagAttribute = fdtChannelXml.Attribute("frameApplicationTag");
            if (frameApplicationTagAttribute != null)
            {
                frameApplicationTag = frameApplicationTagAttribute.Value;
            }

            // Any value other than the literal "0" counts as locked, so "1", "true" or "yes" all
            // lock the channel. The writer emits only "1" or "0".
            var isLocked = GetAttributeWithCheck(fdtChannelXml, "protectedByChannelAssignment").Value != "0";

            var iecDatatype = CreateFdt2IecDatatype(fdtChannelXml);

            // Only the exact value "input" maps to Input. "output", and any other or misspelled
            // value, becomes Output.
            var signalDirection = GetAttributeWithCheck(fdtChannelXml, Fdt121Schema.NsFdt, "signalType").Value == "input" ? SignalType.Input : SignalType.Output;

            // The label is not stored separately in the XML, so it is rebuilt from the tag.
            var label = tag;

            var semanticInfos = CreateFdt2SemanticInfos(fdtChannelXml);

            string descriptor = null;

            // descriptor is optional and stays null when absent. This matches the writer, which
            // skips it for empty values or in FDT 1.2.0 compatibility mode.
            var descriptorAttribute = fdtChannelXml.Attribute(Fdt121Schema.NsFdt + "descriptor");

            if (descriptorAttribute != null)
            {
                descriptor = descriptorAttribute.Value;
            }

            // The same IEC type is passed into ModbusIOSignalInfo and also set on the outer
            // object, so the two places the writers consult agree after a read.
            var modbusIoSignalInfo = CreateFdt2ModbusIoSignalInfo(fdtChannelXml, iecDatatype);

            var ioSignalInfo = new IOSignalInfo<ModbusIOSignalInfo>(id, tag, label, frameApplicationTag, isLocked, signalDirection, false, modbusIoSignalInfo)
            {
                IECDatatype = iecDatatype,
                Descriptor = descriptor,
                SemanticInfos = semanticInfos
            };

            return ioSignalInfo;
        }

        /// <summary>
        /// Everything in the try is rethrown as one FdtXmlTransformationException that names
        /// ModbusAccessData and keeps the original as inner exception. This includes int.Parse
        /// format or overflow errors and the switch's own invalid-type exception.
        /// </summary>
        private static ModbusIOSignalInfo CreateFdt2ModbusIoSignalInfo(XElement fdtChannelXml, IECDatatype iecDatatype)
        {
            ModbusIOSignalInfo modbusIoSignalInfo;

            try
            {
                var fdtModbusIoSignalInfo = fdtChannelXml.Element("ModbusAccessData") ?? GetElementWithCheck(fdtChannelXml, NsMbChannelParameters, "ModbusAccessData");
                // address and quantity are unqualified attributes parsed with the current culture,
                // while the writer formats them with the invariant culture. For example,
                // address="40001" gives 40001, and "abc" raises a FormatException that is wrapped
                // below.
                var address = int.Parse(GetAttributeWithCheck(fdtModbusIoSignalInfo, "address").Value);
                var quantity = int.Parse(GetAttributeWithCheck(fdtModbusIoSignalInfo, "quantity").Value);
                var modbusDataType = GetAttributeWithCheck(fdtModbusIoSignalInfo, "modbusDataTypes");

                ModbusDatatype datatype;
                uint byteCount;

                // The byte count is fixed by the object kind: one for coils and discrete inputs,
                // two for the 16-bit registers. Matching is case-sensitive, so "Coil" falls to the
                // default branch.
                switch (modbusDataType.Value)
                {
                    case "coil":
                        datatype = ModbusDatatype.Coil;
                        byteCount = 1;
                        break;

                    case "discreteInput":
                        datatype = ModbusDatatype.DiscreteInput;
                        byteCount = 1;
                        break;

                    case "holdingRegister":
                        datatype = ModbusDatatype.HoldingRegister;
                        byteCount = 2;
                        break;

                    case "inputRegister":
                        datatype = ModbusDatatype.InputRegister;
                        byteCount = 2;
                        break;

                    default:
                        throw new FdtXmlTransformationException("Invalid value in attribute modbusDataTypes.");
                }

                // The Modbus type info carries the channel's IEC type as well, and the writers
                // prefer it over the channel's own IECDatatype.
                var modbusDatatypeInfo = new ModbusDatatypeInfo(datatype, byteCount)
                {
                    IECDatatype = iecDatatype
                };

                // bitPosition defaults to 0 when absent, whereas bitLength stays null. Both are
                // fdt-qualified, unlike address and quantity.
                var bitPosition = 0;
                var bitPositionAttribute = fdtModbusIoSignalInfo.Attribute(Fdt121Schema.NsFdt + "bitPosition");

                if (bitPositionAttribute != null)
                {
                    bitPosition = int.Parse(bitPositionAttribute.Value);
                }

                int? bitLength = null;
                var bitLengthAttribute = fdtModbusIoSignalInfo.Attribute(Fdt121Schema.NsFdt + "bitLength");

                if (bitLengthAttribute != null)
                {
                    bitLength = int.Parse(bitLengthAttribute.Value);
                }

                bool? readAccess = null;
                var readAccessAttribute = fdtModbusIoSignalInfo.Attribute(Fdt121Schema.NsFdt + "readAccess");

                if (readAccessAttribute != null)
                {
                    // Only "1" is true, so "0", "true" or any other present value is false. An
                    // absent attribute leaves null, and the writer then omits it again.
                    readAccess = readAccessAttribute.Value == "1";
                }

                bool? writeAccess = null;
                var writeAccessAttribute = fdtModbusIoSignalInfo.Attribute(Fdt121Schema.NsFdt + "writeAccess");

                if (writeAccessAttribute != null)
                {
                    writeAccess = writeAccessAttribute.Value == "1";
                }

                modbusIoSignalInfo = new ModbusIOSignalInfo(modbusDatatypeInfo, address, quantity)
                {
                    BitPosition = bitPosition,
                    BitLength = bitLength,
                    ReadAccess = readAccess,
                    WriteAccess = writeAccess
                };
            }
            catch (Exception exception)
            {
                throw new FdtXmlTransformationException("Error deriving data from element 'ModbusAccessData'", exception);
            }

            return modbusIoSignalInfo;
        }

        /// <summary>
        /// Picks the channel's IEC type: the unqualified iecDataType attribute wins, fdt:dataType
        /// is the fallback, and WSTRING is used when neither is present. Lookup errors here are not
        /// wrapped, because this runs outside the try in CreateFdt2ModbusIoSignalInfo.
        /// </summary>
        private static IECDatatype CreateFdt2IecDatatype(XElement fdtChannelXml)
        {
            // A channel read without either type attribute therefore carries WSTRING. Writing it
            // back fails in GetFdt121DataTypeFromFdt2IecDatatype, which has no dataType for
            // WSTRING.
            var iecDatatype = IECDatatype.WSTRING;

            var iecDataTypeAttribute = fdtChannelXml.Attribute("iecDataType");

            // Preferring iecDataType keeps types that the dataType table cannot express. For
            // example, UDINT is written as dataType "int" with iecDataType "UDINT", and reading
            // restores UDINT, not INT.
            if (iecDataTypeAttribute != null)
            {
                iecDatatype = GetFdt2IecDatatypeFromFdt121IecDatatype(iecDataTypeAttribute);
            }
            else
            {
                var datatypeAttribute = fdtChannelXml.Attribute(Fdt121Schema.NsFdt + "dataType");

                if (datatypeAttribute != null)
                {
                    iecDatatype = GetFdt2IecDatatypeFromFdt121Datatype(datatypeAttribute);
                }
            }

            return iecDatatype;
        }

        /// <summary>
        /// Inverse of GetFdt121IecDataTypeFromFdt2IecDatatype. Matching is exact and
        /// case-sensitive, TIME_OF_DAY and DATE_AND_TIME use the mixed-case spellings "TimeOfDay"
        /// and "DateAndTime", and any other text throws.
        /// </summary>
        private static IECDatatype GetFdt2IecDatatypeFromFdt121IecDatatype(XAttribute fdt12IecDataType)
        {
            IECDatatype iecDatatype;

            switch (fdt12IecDataType.Value)
            {
                case "BOOL":
                    iecDatatype = IECDatatype.BOOL;
                    break;

                case "SINT":
                    iecDatatype = IECDatatype.SINT;
                    break;

                case "INT":
                    iecDatatype = IECDatatype.INT;
                    break;

                case "DINT":
                    iecDatatype = IECDatatype.DINT;
                    break;

                case "LINT":
                    iecDatatype = IECDatatype.LINT;
                    break;

                case "USINT":
                    iecDatatype = IECDatatype.USINT;
                    break;

                case "UINT":
                    iecDatatype = IECDatatype.UINT;
                    break;

                case "UDINT":
                    iecDatatype = IECDatatype.UDINT;
                    break;

                case "ULINT":
                    iecDatatype = IECDatatype.ULINT;
                    break;

                case "REAL":
                    iecDatatype = IECDatatype.REAL;
                    break;

                case "LREAL":
                    iecDatatype = IECDatatype.LREAL;
                    break;

                case "TIME":
                    iecDatatype = IECDatatype.TIME;
                    break;

                case "DATE":
                    iecDatatype = IECDatatype.DATE;
                    break;

                case "TimeOfDay":
                    iecDatatype = IECDatatype.TIME_OF_DAY;
                    break;

                case "DateAndTime":
                    iecDatatype = IECDatatype.DATE_AND_TIME;
                    break;

                case "STRING":
                    iecDatatype = IECDatatype.STRING;
                    break;

                case "BYTE":
                    iecDatatype = IECDatatype.BYTE;
                    break;

                case "WORD":
                    iecDatatype = IECDatatype.WORD;
                    break;

                case "DWORD":
                    iecDatatype = IECDatatype.DWORD;
                    break;

                case "LWORD":
                    iecDatatype = IECDatatype.LWORD;
                    break;

                case "WSTRING":
                    iecDatatype = IECDatatype.WSTRING;
                    break;

                default:
                    throw new FdtXmlTransformationException("Unknown IEC Datatype");
            }

            return iecDatatype;
        }

        /// <summary>
        /// Maps the older fdt:dataType vocabulary, which is used only when iecDataType is missing.
        /// The mapping is many-to-one: ascii, packedAscii, password, bitString and hexString all
        /// become STRING, and binary becomes BOOL. Values with no counterpart here (double,
        /// enumerator, bitEnumerator, index, duration, structured, dtmSpecific) and unknown text
        /// set forceException, so a single exception is thrown after the switch.
        /// </summary>
        private static IECDatatype GetFdt2IecDatatypeFromFdt121Datatype(XAttribute fdt12DataType)
        {
            var forceException = false;
            // The WSTRING initial value is never returned, because every case that leaves it
            // untouched also sets forceException.
            var iecDatatype = IECDatatype.WSTRING;

            switch (fdt12DataType.Value)
            {
                case "byte":
                    iecDatatype = IECDatatype.BYTE;
                    break;

                case "float":
                    iecDatatype = IECDatatype.REAL;
                    break;

                case "double":
                    forceException = true;
                    break;

                case "int":
                    iecDatatype = IECDatatype.INT;
                    break;

                case "unsigned":
                    iecDatatype = IECDatatype.UINT;
                    break;

                case "enumerator":
                    forceException = true;
                    break;

                case "bitEnumerator":
                    forceException = true;
                    break;

                case "index":
                    forceException = true;
                    break;

                case "ascii":
                    iecDatatype = IECDatatype.STRING;
                    break;

                case "packedAscii":
                    iecDatatype = IECDatatype.STRING;
                    break;

                case "password":
                    iecDatatype = IECDatatype.STRING;
                    break;

                case "bitString":
                    iecDatatype = IECDatatype.STRING;
                    break;

                case "hexString":
                    iecDatatype = IECDatatype.STRING;
                    break;

                case "date":
                    iecDatatype = IECDatatype.DATE;
                    break;

                case "time":
                    iecDatatype = IECDatatype.TIME;
                    break;

                case "dateAndTime":
                    iecDatatype = IECDatatype.DATE_AND_TIME;
                    break;

                case "duration":
                    forceException = true;
                    break;

                case "binary":
                    iecDatatype = IECDatatype.BOOL;
                    break;

                case "structured":
                    forceException = true;
                    break;

                case "dtmSpecific":
                    forceException = true;
                    break;

                default:
                    forceException = true;
                    break;
            }

            if (forceException)
            {
                throw new FdtXmlTransformationException("FDT2 IEC Datatype cannot be derived");
            }

            return iecDatatype;
        }

        /// <summary>
        /// Collects each fdt:SemanticInformation child whose unqualified applicationDomain and
        /// semanticId attributes are both present. An element missing either is skipped silently,
        /// and no children yields an empty list rather than null.
        /// </summary>
        private static FdtList<SemanticInfo> CreateFdt2SemanticInfos(XElement fdtChannelXml)
        {
            var semanticInfos = new FdtList<SemanticInfo>();
            var semanticInfoElements = fdtChannelXml.Elements(Fdt121Schema.NsFdt + "SemanticInformation");

            foreach (var element in semanticInfoElements)
            {
                var applicationDomainAttribute = element.Attribute("applicationDomain");
                var semanticIdAttribute = element.Attribute("semanticId");

                if (applicationDomainAttribute != null && semanticIdAttribute != null)
                {
                    var semanticInfo = new SemanticInfo
                    {
                        ApplicationDomain = applicationDomainAttribute.Value,
                        SemanticId = semanticIdAttribute.Value
                    };

                    semanticInfos.Add(semanticInfo);
                }
            }

            return semanticInfos;
        }

        /// <summary>
        /// Reads only id and tag from FDTBasicChannel in the basic namespace. Unlike FDTChannel,
        /// there is no unqualified fallback lookup. The tag becomes the second constructor
        /// argument, which the writer later reads back as Label.
        /// </summary>
        private static CommunicationChannelItem CreateFdt2CommunicationChannel(XElement channelParameterXmlRoot)
        {
            var communicationChannelXml = GetElementWithCheck(channelParameterXmlRoot, NsBasicChannelParameters, "FDTBasicChannel");
            var id = GetAttributeWithCheck(communicationChannelXml, Fdt121Schema.NsFdt, "id").Value;
            var tag = GetAttributeWithCheck(communicationChannelXml, Fdt121Schema.NsFdt, "tag").Value;

            var communicationChannelInfo = new CommunicationChannelItem(id, tag);

            return communicationChannelInfo;
        }

        private XElement GetRootFromXml(string xml)
        {
            // Null and empty input are rejected before parsing, so they get their own message
            // instead of a parse error.
            if (string.IsNullOrEmpty(xml))
            {
                throw new FdtXmlTransformationException("The XML document contains no data.");
            }

            try
            {
                var document = XDocument.Parse(xml);
                var rootElement = document.Root;

                if (rootElement == null)
                {
                    throw new FdtXmlTransformationException("The XML document root cannot be accessed.");
                }

                return rootElement;
            }
            catch (Exception exception)
            {
                // This also catches the root-null exception thrown above, so callers see "contains
                // no valid data" with the earlier exception as its inner exception.
                throw new FdtXmlTransformationException("The XML document contains no valid data.", exception);
            }
        }

        /// <summary>
        /// Builds the process channel document. Only IOSignalInfo&lt;ModbusIOSignalInfo&gt; is
        /// accepted, since the Modbus access data comes from its ProtocolSpecificInfo.
        /// </summary>
        private string CreateFdt121ProcessChannel(IOSignalInfo ioSignalInfo, DeviceTypeInfo deviceTypeInfo)
        {
            if (!(ioSignalInfo is IOSignalInfo<ModbusIOSignalInfo> ioSignalInfoModbus))
            {
                throw new FdtXmlTransformationException("Invalid data type for property IOSignalInfo.");
            }

            var modbusIoSignalInfo = ioSignalInfoModbus.ProtocolSpecificInfo;

            var fdt121TypeInfo = CreateFdt121ChannelTypeElement(deviceTypeInfo);
            var fdt121ModbusIoSignalInfo = CreateFdt121ModbusAccessDataElement(modbusIoSignalInfo);
            var fdt121ChannelInfo = CreateFdt121FdtChannelElement(ioSignalInfo);

            // ModbusAccessData is nested inside FDTChannel after any SemanticInformation children
            // already there. The reader finds it by name, so its position does not matter.
            fdt121ChannelInfo.Add(fdt121ModbusIoSignalInfo);

            var fdtElement = new XElement(NsMbChannelParameters + "FDT", new XAttribute(XNamespace.Xmlns + "fdt", Fdt121Schema.NsFdt.ToString()));
            fdtElement.Add(new XAttribute("schemaVersion", "1.1"));
            // The type element is added before the channel, giving FDT with FDTChannelType and
            // then FDTChannel as children.
            fdtElement.Add(fdt121TypeInfo);
            fdtElement.Add(fdt121ChannelInfo);

            return fdtElement.ToString();
        }

        /// <summary>
        /// Serializes ModbusIOSignalInfo into the attribute set that CreateFdt2ModbusIoSignalInfo
        /// reads. address, modbusDataTypes and quantity are unqualified, while the bit and access
        /// attributes are fdt-qualified.
        /// </summary>
        private static XElement CreateFdt121ModbusAccessDataElement(ModbusIOSignalInfo modbusIoSignalInfo)
        {
            var fdtModbusElement = new XElement(NsMbChannelParameters + "ModbusAccessData");

            fdtModbusElement.Add(new XAttribute("address", modbusIoSignalInfo.Address.ToString(CultureInfo.InvariantCulture)));

            // The kind names are the exact spellings the reader's switch expects. Any other enum
            // value throws instead of writing an attribute the reader would reject.
            switch (modbusIoSignalInfo.ModbusDatatypeInfo.Datatype)
            {
                case ModbusDatatype.Coil:
                    fdtModbusElement.Add(new XAttribute("modbusDataTypes", "coil"));
                    break;

                case ModbusDatatype.DiscreteInput:
                    fdtModbusElement.Add(new XAttribute("modbusDataTypes", "discreteInput"));
                    break;

                case ModbusDatatype.HoldingRegister:
                    fdtModbusElement.Add(new XAttribute("modbusDataTypes", "holdingRegister"));
                    break;

                case ModbusDatatype.InputRegister:
                    fdtModbusElement.Add(new XAttribute("modbusDataTypes", "inputRegister"));
                    break;

                default:
                    throw new FdtXmlTransformationException("Invalid value in attribute ModbusDatatypeInfo.Datatype.");
            }

            fdtModbusElement.Add(new XAttribute("quantity", modbusIoSignalInfo.Quantity.ToString(CultureInfo.InvariantCulture)));

            // A value of 0 is written as "0", which the reader treats the same as an absent
            // attribute.
            var bitPosition = modbusIoSignalInfo.BitPosition.ToString(CultureInfo.InvariantCulture);

            if (!string.IsNullOrEmpty(bitPosition))
            {
                fdtModbusElement.Add(new XAttribute(Fdt121Schema.NsFdt + "bitPosition", bitPosition));
            }

            // BitLength is formatted without a culture. When it holds no value the string is empty
            // and the attribute is left out, which matches the reader's null default.
            var bitLength = modbusIoSignalInfo.BitLength.ToString();

            if (!string.IsNullOrEmpty(bitLength))
            {
                fdtModbusElement.Add(new XAttribute(Fdt121Schema.NsFdt + "bitLength", bitLength));
            }

            if (modbusIoSignalInfo.ReadAccess != null)
            {
                // Null omits the attribute; otherwise false writes "0" and true writes "1", the
                // only value the reader treats as true.
                var isReadable = modbusIoSignalInfo.ReadAccess == false ? "0" : "1";
                fdtModbusElement.Add(new XAttribute(Fdt121Schema.NsFdt + "readAccess", isReadable));
            }

            if (modbusIoSignalInfo.WriteAccess != null)
            {
                var isWritable = modbusIoSignalInfo.WriteAccess == false ? "0" : "1";
                fdtModbusElement.Add(new XAttribute(Fdt121Schema.NsFdt + "writeAccess", isWritable));
            }

            return fdtModbusElement;
        }

        /// <summary>
        /// Builds FDTChannel with the attributes the reader looks for. tag, id, dataType,
        /// signalType and the optional descriptor are fdt-qualified, while
        /// protectedByChannelAssignment, iecDataType and frameApplicationTag are unqualified. One
        /// fdt:SemanticInformation child is added per entry.
        /// </summary>
        private XElement CreateFdt121FdtChannelElement(IOSignalInfo ioSignalInfo)
        {
            var fdt121ChannelInfo = new XElement(NsMbChannelParameters + "FDTChannel");
            var tag = ioSignalInfo.Name;
            fdt121ChannelInfo.Add(new XAttribute(Fdt121Schema.NsFdt + "tag", tag));

            var id = ioSignalInfo.Id;
            fdt121ChannelInfo.Add(new XAttribute(Fdt121Schema.NsFdt + "id", id));

            // Written as "1" or "0"; the reader treats anything other than "0" as locked.
            var isLocked = ioSignalInfo.IsLocked ? "1" : "0";
            fdt121ChannelInfo.Add(new XAttribute("protectedByChannelAssignment", isLocked));

            // dataType throws for types with no FDT 1.2.1 counterpart, so the whole document fails
            // for types such as WORD, even though iecDataType could express them.
            var dataType = GetFdt121DataTypeFromFdt2IecDatatype(ioSignalInfo);
            fdt121ChannelInfo.Add(new XAttribute(Fdt121Schema.NsFdt + "dataType", dataType));

            // Any SignalType other than Input is written as "output".
            var signalType = ioSignalInfo.SignalType == SignalType.Input ? "input" : "output";
            fdt121ChannelInfo.Add(new XAttribute(Fdt121Schema.NsFdt + "signalType", signalType));

            var descriptor = ioSignalInfo.Descriptor;

            // descriptor is suppressed when empty and also in FDT 1.2.0 compatibility mode, which
            // is a flag on the base class.
            if (!string.IsNullOrEmpty(descriptor) && !Fdt120Compatibility)
            {
                fdt121ChannelInfo.Add(new XAttribute(Fdt121Schema.NsFdt + "descriptor", descriptor));
            }

            var iecDataType = GetFdt121IecDataTypeFromFdt2IecDatatype(ioSignalInfo);
            // iecDataType is written alongside dataType so the reader can restore the exact IEC
            // type that the lossy dataType loses.
            fdt121ChannelInfo.Add(new XAttribute("iecDataType", iecDataType));

            var frameApplicationTag = ioSignalInfo.FrameApplicationTag;
            // Always written. The reader falls back to the tag only when this attribute is
            // missing.
            fdt121ChannelInfo.Add(new XAttribute("frameApplicationTag", frameApplicationTag));

            // A null list writes no SemanticInformation children; otherwise entries are written in
            // list order.
            if (ioSignalInfo.SemanticInfos != null)
            {
                foreach (var semanticInfo in ioSignalInfo.SemanticInfos)
                {
                    var semanticInformationElement = new XElement(Fdt121Schema.NsFdt + "SemanticInformation");
                    semanticInformationElement.Add(new XAttribute("applicationDomain", semanticInfo.ApplicationDomain));
                    semanticInformationElement.Add(new XAttribute("semanticId", semanticInfo.SemanticId));

                    fdt121ChannelInfo.Add(semanticInformationElement);
                }
            }

            return fdt121ChannelInfo;
        }

        /// <summary>
        /// Wraps the version information for deviceTypeInfo in FDTChannelType in the Modbus
        /// namespace. The communication channel writer builds the same element in the basic
        /// namespace.
        /// </summary>
        private static XElement CreateFdt121ChannelTypeElement(DeviceTypeInfo deviceTypeInfo)
        {
            var fdt121TypeInfo = new XElement(NsMbChannelParameters + "FDTChannelType");
            fdt121TypeInfo.Add(DtmParameterSchemaTransformer.CreateVersionInformationElement(deviceTypeInfo));

            return fdt121TypeInfo;
        }

        /// <summary>
        /// Picks the FDT 1.2.1 dataType name. The table is lossy and partial: DINT, LINT, UDINT and
        /// ULINT all become "int", LREAL becomes "float", and SINT and BYTE both become "byte".
        /// TIME_OF_DAY, WORD, DWORD, LWORD, WSTRING and unknown values throw.
        /// </summary>
        private static string GetFdt121DataTypeFromFdt2IecDatatype(IOSignalInfo ioSignalInfo)
        {
            // Repeats the type check from CreateFdt121ProcessChannel so that this method can reach
            // ProtocolSpecificInfo on its own.
            if (!(ioSignalInfo is IOSignalInfo<ModbusIOSignalInfo> ioSignalInfoModbus))
            {
                throw new FdtXmlTransformationException("Invalid data type for property IOSignalInfo.");
            }

            var datatype = ioSignalInfo.IECDatatype;

            // The Modbus-level IEC type, when set, overrides the channel's own. For example, a
            // channel IECDatatype of INT with a ModbusDatatypeInfo.IECDatatype of REAL yields
            // "float". After a read the two agree.
            if (ioSignalInfoModbus.ProtocolSpecificInfo.ModbusDatatypeInfo.IECDatatype != null)
            {
                datatype = ioSignalInfoModbus.ProtocolSpecificInfo.ModbusDatatypeInfo.IECDatatype.Value;
            }

            var fdt121Datatype = "";
            var forceDatatypeDetectFault = false;

            switch (datatype)
            {
                case IECDatatype.BOOL:
                    fdt121Datatype = "binary";
                    break;

                case IECDatatype.SINT:
                    fdt121Datatype = "byte";
                    break;

                case IECDatatype.INT:
                    fdt121Datatype = "int";
                    break;

                case IECDatatype.DINT:
                    fdt121Datatype = "int";
                    break;

                case IECDatatype.LINT:
                    fdt121Datatype = "int";
                    break;

                case IECDatatype.USINT:
                    fdt121Datatype = "unsigned";
                    break;

                case IECDatatype.UINT:
                    fdt121Datatype = "unsigned";
                    break;

                case IECDatatype.UDINT:
                    fdt121Datatype = "int";
                    break;

                case IECDatatype.ULINT:
                    fdt121Datatype = "int";
                    break;

                case IECDatatype.REAL:
                    fdt121Datatype = "float";
                    break;

                case IECDatatype.LREAL:
                    fdt121Datatype = "float";
                    break;

                case IECDatatype.TIME:
                    fdt121Datatype = "time";
                    break;

                case IECDatatype.DATE:
                    fdt121Datatype = "date";
                    break;

                case IECDatatype.TIME_OF_DAY:
                    forceDatatypeDetectFault = true;
                    break;

                case IECDatatype.DATE_AND_TIME:
                    fdt121Datatype = "dateAndTime";
                    break;

                case IECDatatype.STRING:
                    fdt121Datatype = "ascii";
                    break;

                case IECDatatype.BYTE:
                    fdt121Datatype = "byte";
                    break;

                case IECDatatype.WORD:
                    forceDatatypeDetectFault = true;
                    break;

                case IECDatatype.DWORD:
                    forceDatatypeDetectFault = true;
                    break;

                case IECDatatype.LWORD:
                    forceDatatypeDetectFault = true;
                    break;

                case IECDatatype.WSTRING:
                    forceDatatypeDetectFault = true;
                    break;

                default:
                    forceDatatypeDetectFault = true;
                    break;
            }

            if (forceDatatypeDetectFault)
            {
                throw new FdtXmlTransformationException("FDT1.2.x dataType cannot be derived");
            }

            return fdt121Datatype;
        }

        /// <summary>
        /// Gives the exact iecDataType spelling that GetFdt2IecDatatypeFromFdt121IecDatatype parses
        /// back, one name per IEC type, so the round trip through this attribute keeps the type
        /// unchanged. The same Modbus-level override as for dataType applies.
        /// </summary>
        private static string GetFdt121IecDataTypeFromFdt2IecDatatype(IOSignalInfo ioSignalInfo)
        {
            if (!(ioSignalInfo is IOSignalInfo<ModbusIOSignalInfo> ioSignalInfoModbus))
            {
                throw new FdtXmlTransformationException("Invalid data type for property IOSignalInfo.");
            }

            var datatype = ioSignalInfo.IECDatatype;

            if (ioSignalInfoModbus.ProtocolSpecificInfo.ModbusDatatypeInfo.IECDatatype != null)
            {
                datatype = ioSignalInfoModbus.ProtocolSpecificInfo.ModbusDatatypeInfo.IECDatatype.Value;
            }

            string fdt121IecDatatype;

            switch (datatype)
            {
                case IECDatatype.BOOL:
                    fdt121IecDatatype = "BOOL";
                    break;

                case IECDatatype.SINT:
                    fdt121IecDatatype = "SINT";
                    break;

                case IECDatatype.INT:
                    fdt121IecDatatype = "INT";
                    break;

                case IECDatatype.DINT:
                    fdt121IecDatatype = "DINT";
                    break;

                case IECDatatype.LINT:
                    fdt121IecDatatype = "LINT";
                    break;

                case IECDatatype.USINT:
                    fdt121IecDatatype = "USINT";
                    break;

                case IECDatatype.UINT:
                    fdt121IecDatatype = "UINT";
                    break;

                case IECDatatype.UDINT:
                    fdt121IecDatatype = "UDINT";
                    break;

                case IECDatatype.ULINT:
                    fdt121IecDatatype = "ULINT";
                    break;

                case IECDatatype.REAL:
                    fdt121IecDatatype = "REAL";
                    break;

                case IECDatatype.LREAL:
                    fdt121IecDatatype = "LREAL";
                    break;

                case IECDatatype.TIME:
                    fdt121IecDatatype = "TIME";
                    break;

                case IECDatatype.DATE:
                    fdt121IecDatatype = "DATE";
                    break;

                case IECDatatype.TIME_OF_DAY:
                    fdt121IecDatatype = "TimeOfDay";
                    break;

                case IECDatatype.DATE_AND_TIME:
                    fdt121IecDatatype = "DateAndTime";
                    break;

                case IECDatatype.STRING:
                    fdt121IecDatatype = "STRING";
                    break;

                case IECDatatype.BYTE:
                    fdt121IecDatatype = "BYTE";
                    break;

                case IECDatatype.WORD:
                    fdt121IecDatatype = "WORD";
                    break;

                case IECDatatype.DWORD:
                    fdt121IecDatatype = "DWORD";
                    break;

                case IECDatatype.LWORD:
                    fdt121IecDatatype = "LWORD";
                    break;

                case IECDatatype.WSTRING:
                    fdt121IecDatatype = "WSTRING";
                    break;

                default:
                    throw new FdtXmlTransformationException("Unknown IEC Datatype");
            }

            return fdt121IecDatatype;
        }

        /// <summary>
        /// Builds the communication channel document in the basic namespace: FDTChannelType with
        /// version information, then FDTBasicChannel with fdt-qualified tag and id. Unlike the
        /// process channel root, no schemaVersion attribute is added.
        /// </summary>
        private static string CreateFdt121CommunicationChannel(CommunicationChannelItem communicationChannelInfo, DeviceTypeInfo deviceTypeInfo)
        {
            var fdtElement = new XElement(NsBasicChannelParameters + "FDT", new XAttribute(XNamespace.Xmlns + "fdt", Fdt121Schema.NsFdt.ToString()));
            var fdt121TypeInfo = new XElement(NsBasicChannelParameters + "FDTChannelType");
            fdt121TypeInfo.Add(DtmParameterSchemaTransformer.CreateVersionInformationElement(deviceTypeInfo));
            fdtElement.Add(fdt121TypeInfo);

            var id = communicationChannelInfo.Id;
            // Label is written as the tag, and CreateFdt2CommunicationChannel passes the read tag
            // back as the second constructor argument.
            var tag = communicationChannelInfo.Label;

            var fdt121FdtBasicChannel = new XElement(NsBasicChannelParameters + "FDTBasicChannel");
            fdt121FdtBasicChannel.Add(new XAttribute(Fdt121Schema.NsFdt + "tag", tag));
            fdt121FdtBasicChannel.Add(new XAttribute(Fdt121Schema.NsFdt + "id", id));
            fdtElement.Add(fdt121FdtBasicChannel);

            return fdtElement.ToString();
        }

        #endregion private methods
    }
}
