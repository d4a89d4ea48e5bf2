/*
 * Builds and edits the Modbus parts of DTM parameter XML. CreateDeviceInformationXml builds a
 * DtmDevice element: a tag label, channel references collected from process-data and
 * communication-channel trees, and a BusInformation/UserDefinedBus section with one ModbusSerial
 * or ModbusTCP element per matching active protocol id. GetModbusAddress picks the Modbus address
 * out of an AddressInfo for that build. CreateAddressInfo makes a default AddressInfo with one
 * address entry at logical address 0. SetSerialAddressFromDtmDevice and SetIpAddressFromDtmDevice
 * change attributes of an existing document in place, while SetActiveProtocol and
 * ChangeNetworkDataInfo hand their input back unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Xml.Linq;
using System.Globalization;


using Fdt.Dtm.Network;
using Fdt.Dtm.IO;
using Fdt.Dtm.Channels;
using Fdt.Transformers;

using Fdt.Modbus;
using Fdt.Dtm.Network.Modbus;

namespace Fdt.Transformers.Modbus
{
    /// <summary>
    /// DTMParameterTransformer for Modbus protocols.
    /// Creates new XML parameter document representations from provided method parameters.
    /// </summary>
    public abstract class ModbusDtmParameterSchemaTransformer : DtmParameterSchemaTransformer
    {
        #region namespaces
        protected static XNamespace NsModbusCommunication = "x-schema:FDTModbusCommunicationSchema.xml";
        /// <summary>
        /// Qualifies the DtmDevice, BusInformation and UserDefinedBus elements built by
        /// CreateDeviceInformationXml.
        /// </summary>
        protected static XNamespace NsFdtParam = "x-schema:DTMParameterSchema.xml";
        /// <summary>
        /// Qualifies the ModbusSerial and ModbusTCP elements. UserDefinedBus also declares this
        /// namespace under the prefix "mb", so those children are written with that prefix.
        /// </summary>
        protected static XNamespace NsModbusAddress = "x-schema:FDTModbusAddressSchema.xml";
        #endregion namespaces

        /// <summary>
        /// <see cref="DtmParameterSchemaTransformer.SetActiveProtocol"/>
        /// </summary>
        public override string SetActiveProtocol(string oldParameterDocument, List<Guid> activeProtocolId)
        {
            // AddressInfo is already provided as method parameter
            return oldParameterDocument;
        }

        /// <summary>
        /// <see cref="DtmParameterSchemaTransformer.ChangeNetworkDataInfo"/>
        /// <remarks>The method doesn't need to process anything.</remarks>
        /// </summary>
        /// <param name="oldParameterDocument">Contains the old parameter XML document without any changes.</param>
        /// <param name="newAddress">The new device address.</param>
        /// <param name="activeProtocolId">The protocol id which shall be set as active.</param>
        /// <returns>The old parameter document, unchanged.</returns>
        public override string ChangeNetworkDataInfo(string oldParameterDocument, NetworkDataInfo newAddress, List<Guid> activeProtocolId)
        {
            // The string comes back exactly as passed in. Neither newAddress nor activeProtocolId
            // is read.
            return oldParameterDocument;
        }

        /// <summary>
        /// <see cref="DtmParameterSchemaTransformer.CreateDeviceInformationXml"/>
        /// </summary>
        protected override XElement CreateDeviceInformationXml(AddressInfo addressInfo, ProcessDataInfo processDataInfo, CommunicationChannelInfo channelInfo,
            NetworkDataInfo networkDataInfo, String systemGuiLabel, List<Guid> activeProtocolId)
        {
            // SystemGuiLabel
            String guiLabel = String.Empty;
            // The network label is checked second, so it wins over systemGuiLabel. Example:
            // systemGuiLabel "A" and networkDataInfo.Label "B" give tag "B". If both are null, the
            // tag is an empty string.
            if (systemGuiLabel != null)
            {
                guiLabel = systemGuiLabel;
            }
            // NetworkDataInfo
            if (networkDataInfo != null && networkDataInfo.Label != null)
            {
                guiLabel = networkDataInfo.Label;
            }

            // The tag attribute lives in the Fdt121Schema.NsFdt namespace, while the element
            // itself uses NsFdtParam.
            XElement schemaRootElement = new XElement(NsFdtParam + "DtmDevice",
                new XAttribute(Fdt121Schema.NsFdt + "tag", guiLabel)
            );

            // channelRefs
            XElement channelRefs = new XElement(Fdt121Schema.NsFdt + "ChannelReferences");

            // Process channel references are gathered before communication channel references,
            // which fixes their order inside ChannelReferences.
            if (processDataInfo != null)
            {
                CreateProcessChannelReference(processDataInfo.ProcessDataItems, channelRefs);
            }

            if (channelInfo != null)
            {
                CreateCommunicationChannelReference(channelInfo.ChannelItems, channelRefs);
            }

            // ChannelReferences is attached only when it has at least one child, so no empty
            // element is written.
            if (channelRefs.Elements().Any())
            {
                schemaRootElement.Add(channelRefs);
            }

            // BusInformation
            XElement busInformation = null;
            // BusInformation exists only when addressInfo is given. Its busCategory is the
            // protocol Guid in its default string form.
            if (addressInfo != null)
            {
                busInformation = new XElement(NsFdtParam + "BusInformation",
                                                        new XAttribute(Fdt121Schema.NsFdt + "busCategory", addressInfo.ProtocolId.ToString())
                                                        );
            }

            // UserDefinedBus is always built and filled, but it only reaches the output when it is
            // attached under BusInformation further down.
            XElement userDefinedBus = new XElement(NsFdtParam + "UserDefinedBus",
                new XAttribute(XNamespace.Xmlns + "mb", NsModbusAddress.ToString())
            );

            // An empty list is rejected before any address element is built. A null list fails
            // here with a NullReferenceException on Count.
            if (activeProtocolId.Count == 0)
            {
                throw new FdtXmlTransformationException("The provided list 'activeProtocolId' is empty.");
            }

            // Ids other than the serial and TCP protocol ids are skipped. A repeated id adds a
            // second, identical address element. If both ids are listed, the single resolved
            // address must pass both type casts, or an exception is thrown.
            foreach (Guid id in activeProtocolId)
            {
                if (id == ModbusSerialInfo.ProtocolId)
                {
                    // A null result means there is no addressInfo, no DeviceAddresses, or no
                    // Modbus entry. In that case this protocol adds nothing and no error is
                    // raised.
                    ModbusDeviceAddress deviceAddress = GetModbusAddress(ref addressInfo);
                    if (deviceAddress != null)
                    {
                        try
                        {
                            // Any exception from Verify is rethrown as
                            // FdtXmlTransformationException, with the original kept as the inner
                            // exception.
                            deviceAddress.Verify();
                        }
                        catch (Exception e)
                        {
                            throw new FdtXmlTransformationException("Invalid parameter addressInfo.", e);
                        }

                        // The address must be the serial type when the serial protocol is active.
                        // A TCP address here ends the whole build with an exception.
                        ModbusDeviceSerialAddress serialAddress = deviceAddress as ModbusDeviceSerialAddress;
                        if (serialAddress == null)
                        {
                            throw new FdtXmlTransformationException("The Modbus address is not a valid Modbus serial address");
                        }

                        XElement modbusSerial = new XElement(NsModbusAddress + "ModbusSerial");

                        XAttribute slaveAddress = new XAttribute("slaveAddress", serialAddress.SlaveAddress.ToString());

                        modbusSerial.Add(slaveAddress);

                        userDefinedBus.Add(modbusSerial);
                    }
                }
                else if (id == ModbusTCPInfo.ProtocolId)
                {
                    // This uses the same lookup as the serial branch, so the same last-matching
                    // address is used.
                    ModbusDeviceAddress deviceAddress = GetModbusAddress(ref addressInfo);
                    if (deviceAddress != null)
                    {
                        try
                        {
                            deviceAddress.Verify();
                        }
                        catch (Exception e)
                        {
                            throw new FdtXmlTransformationException("Invalid parameter addressInfo.", e);
                        }


                        // Under the TCP protocol, the address must be the TCP type. Any other type
                        // throws.
                        ModbusDeviceTcpAddress tcpAddress = deviceAddress as ModbusDeviceTcpAddress;
                        if (tcpAddress == null)
                        {
                            throw new FdtXmlTransformationException("The Modbus address is not a valid Modbus TCP address");
                        }

                        XElement modbusTCP = new XElement(NsModbusAddress + "ModbusTCP");

                        // The tcpAddress, tcpPort and slaveAddress attributes are added in that
                        // order.
                        XAttribute tcpAccessAddress = new XAttribute("tcpAddress", tcpAddress.TcpAddress);

                        XAttribute tcpPort = new XAttribute("tcpPort", tcpAddress.TcpPort.ToString());
                        XAttribute slaveAddress = new XAttribute("slaveAddress", tcpAddress.SlaveAddress.ToString());

                        modbusTCP.Add(tcpAccessAddress);
                        modbusTCP.Add(tcpPort);
                        modbusTCP.Add(slaveAddress);

                        userDefinedBus.Add(modbusTCP);
                    }
                }
            }

            // Without addressInfo, no Modbus elements could have been built, so the BusInformation
            // section is left out entirely.
            if (busInformation != null)
            {
                busInformation.Add(userDefinedBus);

                schemaRootElement.Add(busInformation);
            }

            // The element is returned unattached. The caller decides where it goes.
            return schemaRootElement;
        }

        /// <summary>
        /// Creates a AddressInfo
        /// </summary>
        /// <param name="protocolId"></param>
        /// <returns></returns>
        public static AddressInfo CreateAddressInfo(Guid protocolId)
        {
            // For any protocol id other than Modbus serial or TCP, the AddressInfo is returned
            // without DeviceAddresses being set here.
            AddressInfo addressInfo = new AddressInfo(protocolId);

            if (protocolId == ModbusSerialInfo.ProtocolId)
            {
                // The serial address is built with slave address 0.
                ModbusDeviceSerialAddress modbusAddress = new ModbusDeviceSerialAddress(0);

                FdtList<DeviceAddress> addresses = new FdtList<DeviceAddress>();

                // create logical address for modbus
                uint logicalAddress = 0;

                // create a DeviceAddress for this modbus slave
                var busDeviceAddress = new DeviceAddress<ModbusDeviceSerialAddress>(logicalAddress, modbusAddress);

                // The list holds exactly one entry, at logical address 0. Assigning it replaces
                // whatever DeviceAddresses the new AddressInfo had.
                addresses.Add(busDeviceAddress);

                addressInfo.DeviceAddresses = addresses;
            }
            else if (protocolId == ModbusTCPInfo.ProtocolId)
            {
                // The TCP address is built from an empty string. No port or slave address is set
                // here.
                ModbusDeviceTcpAddress modbusAddress = new ModbusDeviceTcpAddress("");

                FdtList<DeviceAddress> addresses = new FdtList<DeviceAddress>();

                // create logical address for modbus
                uint logicalAddress = 0;

                // create a DeviceAddress for this modbus slave
                var busDeviceAddress = new DeviceAddress<ModbusDeviceTcpAddress>(logicalAddress, modbusAddress);

                // As in the serial branch, this is a single entry at logical address 0 that
                // becomes the whole DeviceAddresses list.
                addresses.Add(busDeviceAddress);

                addressInfo.DeviceAddresses = addresses;
            }
            return addressInfo;
        }

        /// <summary>
        /// Determines the modbus address within the DeviceAddresses list and returns it.
        /// </summary>
        /// <param name="addressInfo">The AddressInfo.</param>
        /// <returns>The ModbusDeviceAddress.</returns>
        protected static ModbusDeviceAddress GetModbusAddress(ref AddressInfo addressInfo)
        {
            // check address info parameter
            if (addressInfo == null)
            {
                // A null result tells CreateDeviceInformationXml to skip the address element for
                // this protocol.
                return null;
            }

            // check DeviceAddress list
            if (addressInfo.DeviceAddresses == null)
            {
                return null;
            }

            // determine modbus address
            ModbusDeviceAddress modbusAddress = null;
            // The loop does not stop at the first match, so the last Modbus entry wins. Example:
            // [serial entry, TCP entry] returns the TCP address. Entries of any other address type
            // are ignored.
            foreach (DeviceAddress item in addressInfo.DeviceAddresses)
            {
                // The three separate type checks catch entries typed with the base Modbus address
                // or with either concrete address type.
                if (item is DeviceAddress<ModbusDeviceAddress>)
                {
                    DeviceAddress<ModbusDeviceAddress> addr = item as DeviceAddress<ModbusDeviceAddress>;
                    modbusAddress = addr.ProtocolSpecificDeviceAddress;
                }

                if (item is DeviceAddress<ModbusDeviceSerialAddress>)
                {
                    modbusAddress = (item as DeviceAddress<ModbusDeviceSerialAddress>).ProtocolSpecificDeviceAddress;
                }

                if (item is DeviceAddress<ModbusDeviceTcpAddress>)
                {
                    modbusAddress = (item as DeviceAddress<ModbusDeviceTcpAddress>).ProtocolSpecificDeviceAddress;
                }
            }
            // This is null when the list holds no Modbus entry.
            return modbusAddress;
        }

        /// <summary>
        /// Create a list of processchannels
        /// </summary>
        /// <param name="items">list of the processchannels</param>
        /// <param name="channelRefs">specifies a root-element to which new subelements could be added</param>
        private static void CreateProcessChannelReference(FdtList<ProcessDataItem> items, XElement channelRefs)
        {
            // A null list adds nothing. Groups are entered depth-first and their signals are
            // flattened into the same parent. Example: [signal A, group[B, C], signal D] yields
            // references A, B, C, D.
            if (items != null)
            {
                foreach (ProcessDataItem item in items)
                {
                    if (item is IOSignalInfo)
                    {
                        String id = (item as IOSignalInfo).Id;

                        // Each reference points to the signal through an un-namespaced idref
                        // attribute that holds its Id.
                        XElement childXml = new XElement(Fdt121Schema.NsFdt + "ChannelReference",
                            new XAttribute("idref", id)
                        );

                        channelRefs.Add(childXml);
                    }

                    if (item is ProcessDataGroup)
                    {
                        CreateProcessChannelReference((item as ProcessDataGroup).ProcessDataItems, channelRefs);
                    }
                }
            }
        }

        /// <summary>
        /// Create a list of communicationchannels
        /// </summary>
        /// <param name="items">list of the communicationchannels</param>
        /// <param name="channelRefs">specifies a root-element to which new subelements could be added</param>
        private static void CreateCommunicationChannelReference(FdtList<ChannelItem> items, XElement channelRefs)
        {
            // Works like the process version: a null list is a no-op, and module groups are walked
            // recursively. Every communication channel reference lands directly under channelRefs,
            // in traversal order.
            if (items != null)
            {
                foreach (ChannelItem item in items)
                {
                    if (item is CommunicationChannelItem)
                    {
                        String id = (item as CommunicationChannelItem).Id;

                        XElement childXml = new XElement(Fdt121Schema.NsFdt + "ChannelReference",
                            new XAttribute("idref", id)
                        );

                        channelRefs.Add(childXml);
                    }

                    if (item is ModuleChannelGroup)
                    {
                        // Nested groups at any depth are flattened into the one ChannelReferences
                        // element.
                        CreateCommunicationChannelReference((item as ModuleChannelGroup).ChannelItems, channelRefs);
                    }
                }
            }
        }

        /// <summary>
        /// Sets the SlaveAddress from the new device address for Modbus in the XML (serial).
        /// </summary>
        /// <param name="xmlDeviceDocument">The XML document.</param>
        /// <param name="slaveAddress">The Modbus slave address.</param>
        protected static void SetSerialAddressFromDtmDevice(XElement xmlDeviceDocument, byte slaveAddress)
        {
            // --- get information about device from its parameter document ---
            IEnumerable<XElement> busInformations = xmlDeviceDocument.Elements(DtmParameterSchemaTransformer.NsParameters + "BusInformation");

            // BusInformation
            foreach (XElement busInformation in busInformations)
            {
                // UserDefinedBus
                XElement userDefinedBus = busInformation.Element(DtmParameterSchemaTransformer.NsParameters + "UserDefinedBus");

                // Only direct BusInformation children of the given element are searched. A
                // BusInformation without UserDefinedBus is skipped without error.
                if (userDefinedBus != null)
                {
                    // Communicationparameters
                    IEnumerable<XElement> communicationParameters = userDefinedBus.Elements();

                    // Children are matched by local name only, so a ModbusSerial element counts
                    // whatever its namespace. Every matching element is updated.
                    foreach (XElement item in communicationParameters)
                    {
                        // ModbusSerial
                        if (item.Name.LocalName == "ModbusSerial")
                        {
                            // Slaveadresse
                            XAttribute attr = GetAttributeWithCheck(item, "slaveAddress");
                            // A ModbusSerial element without a slaveAddress attribute stops the
                            // whole update with an exception. Elements already changed stay
                            // changed.
                            if (attr == null)
                            {
                                throw new FdtXmlTransformationException("XML does not comply with DTMParameterSchema definition. (missing <slaveAddress>");
                            }
                            // The invariant culture is used, so slave address 17 is written as
                            // "17".
                            attr.Value = slaveAddress.ToString(CultureInfo.InvariantCulture);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets the the address, port and slaveaddress for Modbus in the XML (TCP)
        /// </summary>
        /// <param name="xmlDeviceDocument">This XML document is searched for the corresponding part. </param>
        /// <param name="tcpAddress">The TCP address.</param>
        /// <param name="port">The port number or null if unknown.</param>
        /// <param name="slaveAddress">The Modbus slaveAddress</param>
        protected static void SetIpAddressFromDtmDevice(XElement xmlDeviceDocument, string tcpAddress, int? port, int? slaveAddress)
        {
            // --- get information about device from its parameter document ---
            IEnumerable<XElement> busInformations = xmlDeviceDocument.Elements(DtmParameterSchemaTransformer.NsParameters + "BusInformation");

            // BusInformation
            foreach (XElement busInformation in busInformations)
            {
                // UserDefinedBus
                XElement userDefinedBus = busInformation.Element(DtmParameterSchemaTransformer.NsParameters + "UserDefinedBus");

                // Same search as the serial setter: direct BusInformation children, then each
                // UserDefinedBus child, matched by local name.
                if (userDefinedBus != null)
                {
                    // Communicationparameters
                    IEnumerable<XElement> communicationParameters = userDefinedBus.Elements();

                    foreach (XElement item in communicationParameters)
                    {
                        // ModbusTCP
                        if (item.Name.LocalName == "ModbusTCP")
                        {
                            // Only attributes already on the element are rewritten. A missing
                            // tcpPort or slaveAddress is not added, and no error is raised.
                            IEnumerable<XAttribute> attributes = item.Attributes();
                            foreach (XAttribute attribute in attributes)
                            {
                                // IP-Address
                                if (attribute.Name == "tcpAddress")
                                {
                                    // The tcpAddress is written unconditionally, while port and
                                    // slave address are written only when they have a value.
                                    attribute.Value = tcpAddress;
                                }

                                // slaveAddress
                                if (attribute.Name == "slaveAddress" && slaveAddress != null)
                                {
                                    // A null slaveAddress keeps the stored value. Example: 5 is
                                    // written as "5".
                                    attribute.Value = slaveAddress.Value.ToString(CultureInfo.InvariantCulture);
                                }

                                // TCP-Port
                                if (attribute.Name == "tcpPort" && port != null)
                                {
                                    // A null port keeps the stored value. Example: 502 is written
                                    // as "502" in the invariant culture.
                                    attribute.Value = port.Value.ToString(CultureInfo.InvariantCulture);
                                }
                            }
                        }
                    }
                }
            }
        }

    }
}
