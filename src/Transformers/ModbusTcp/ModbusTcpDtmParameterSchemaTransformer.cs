/*
 * Moves Modbus TCP device addresses between FDT DTM parameter XML and address objects.
 * ChangeAddress verifies a new address, passes its TCP address, port and slave address to
 * SetIpAddressFromDtmDevice with the DtmDevice element, and returns the serialized document. It
 * returns the input unchanged when no Modbus address can be obtained.
 * ReadProtocolSpecificInformationFromXml goes the other way: for each BusInformation element, it
 * takes a ModbusTCP child of UserDefinedBus and copies its attributes into the caller's
 * AddressInfo, creating one when needed. Both paths report failures mainly as
 * FdtXmlTransformationException.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Xml.Linq;

using Fdt.Modbus;
using Fdt.Dtm.Network;
using Fdt.Dtm.Network.Modbus;

using Fdt.Transformers.Modbus;

namespace Fdt.Transformers.ModbusTcp
{
    /// <summary>
    /// Implements the Modbus TCP specific XML Dtm Parameter transformation methods.
    /// </summary>
    public class ModbusTcpDtmParameterSchemaTransformer : ModbusDtmParameterSchemaTransformer
    {
        #region ---------- Properties ----------

        /// <summary>
        /// The Id of the supported network protocol. \n
        /// This property will for example return the protocol id of the Modbus TCP protocol.
        /// </summary>
        public override Guid[] ProtocolId
        {
            get
            {
                // A new one-element array is built on every get, so a caller changing the returned
                // array does not affect later results.
                return new Guid[] { ModbusTCPInfo.ProtocolId };
            }
        }

        #endregion

        #region ---------- Change Address ----------

        /// <summary>
        /// Change the address within the current parameter XML document.
        /// </summary>
        /// <param name="oldParameterDocument">Current parameter XML document</param>
        /// <param name="newAddress">New address information, used to setup the Address element</param>
        /// <param name="activeProtocolId">The activeUsedProtocol </param>
        /// <returns> The new parameter XML document with changed address in it</returns>
        public override string ChangeAddress(string oldParameterDocument, AddressInfo newAddress, List<Guid> activeProtocolId)
        {
            // The address is passed by ref, and a null result sends back the original document
            // untouched rather than raising an error.
            ModbusDeviceAddress modbusAddress = GetModbusAddress(ref newAddress);

            if (modbusAddress == null)
            {
                return oldParameterDocument;
            }

            try
            {
                // Verification runs before any XML is parsed, so a bad address is reported as an
                // invalid parameter, never as a schema error.
                modbusAddress.Verify();
            }
            catch (Exception e)
            {
                throw new FdtXmlTransformationException("Invalid parameter newAddress.", e);
            }

            // Every exception raised in this block, including the protocol checks and the casts
            // below, is wrapped into the schema-compliance exception, so the specific cause sits
            // in its InnerException.
            try
            {
                XElement parameterRoot = GetRootFromXml(oldParameterDocument);

                XElement dtmElement = GetElementWithCheck(parameterRoot, NsParameters, "DtmDevice");

                // Exactly one active protocol is accepted, and it must be Modbus TCP; a list
                // holding the TCP id plus any second id fails here even though TCP is present.
                if (activeProtocolId.Count == 1)
                {
                    if (activeProtocolId[0] == ModbusTCPInfo.ProtocolId)
                    {
                        // The casts expect a ModbusDeviceTcpAddress; any other Modbus address type
                        // throws InvalidCastException, which the outer catch wraps.
                        var tcpAddress = ((ModbusDeviceTcpAddress)modbusAddress).TcpAddress;
                        var tcpPort = ((ModbusDeviceTcpAddress)modbusAddress).TcpPort;
                        var slaveAddress = ((ModbusDeviceTcpAddress)modbusAddress).SlaveAddress;
                        SetIpAddressFromDtmDevice(dtmElement, tcpAddress, tcpPort, slaveAddress);
                    }
                    else
                    {
                        throw new FdtXmlTransformationException("unexpected ProtocolId");
                    }
                }
                else
                {
                    throw new FdtXmlTransformationException("unexpected number of active protocols");
                }
                // Serializing the root returns the whole document, not only the DtmDevice element.
                return parameterRoot.ToString();
            }
            catch (Exception e)
            {
                throw new FdtXmlTransformationException("XML does not comply with DTMParameterSchema definition.", e);
            }
        }

        #endregion

        #region ---------- XML To Classes Transformation ----------

        /// <summary>
        /// Reads the address or any protocol specific information 
        /// that is contained in the protocol specific XML documents (UserDefinedBusElement)
        /// and transform the information into an AddressInfo or NetworkDataInfo instance.
        /// </summary>
        /// <param name="root">The provided source xml document</param>
        /// <param name="addressInfo">null or the AddressInfo that should be updated</param>
        /// <param name="networkDataInfo">null or the Modbus Device address</param>
        /// <param name="activeProtocolId">activeUsedProtocol</param>
        protected override void ReadProtocolSpecificInformationFromXml(XElement root, ref AddressInfo addressInfo, ref NetworkDataInfo networkDataInfo, out List<Guid> activeProtocolId)
        {
            // <Dtm>
            activeProtocolId = new List<Guid>() { ModbusTCPInfo.ProtocolId };
            // activeProtocolId was already fixed to Modbus TCP alone, so it is set even when no
            // ModbusTCP element is found or an exception follows.
            XElement dtmElement = GetElementWithCheck(root, NsFdtParam, "DtmDevice"); 
            // Every BusInformation element is processed, so a later match overwrites the address
            // fields written from an earlier one.
            var busInformationList = dtmElement.Elements(NsParameters + "BusInformation");
            foreach(var busInformation in busInformationList)
            {
                //<UserDefinedBus>
                var userDefinedBus = busInformation.Element(NsParameters + "UserDefinedBus");
                if (userDefinedBus != null)
                {
                    XElement modbusTcpBusAddressElement = null;
                    foreach (var item in userDefinedBus.Elements())
                    {
                        string elementName = item.Name.ToString();
                        // The test runs on the full expanded name, namespace included; when
                        // several children match, the last one wins.
                        if (elementName.Contains("ModbusTCP"))
                        {
                            modbusTcpBusAddressElement = item;
                        }
                    }

                    // A UserDefinedBus without a matching child is skipped, leaving addressInfo as
                    // it was.
                    if (modbusTcpBusAddressElement != null)
                    {
                        XAttribute tcpAddress;
                        try
                        {
                            // tcpAddress is mandatory and its absence gets a specific message,
                            // while tcpPort and slaveAddress below may be missing and come back
                            // null.
                            tcpAddress = GetAttributeWithCheck(modbusTcpBusAddressElement, "tcpAddress");
                        }
                        catch (Exception e)
                        {
                            throw new FdtXmlTransformationException("The required attribute 'tcpAddress' could not be found in the provided xml.", e);
                        }
                        XAttribute tcpPort = modbusTcpBusAddressElement.Attribute("tcpPort");
                        XAttribute slaveAddress = modbusTcpBusAddressElement.Attribute("slaveAddress");

                        // A null address is replaced by a fresh Modbus TCP AddressInfo; an
                        // existing one must first pass Verify and is replaced only when no Modbus
                        // address can be obtained from it.
                        if (addressInfo == null)
                        {
                            addressInfo = CreateAddressInfo(ModbusTCPInfo.ProtocolId);
                        }
                        else
                        {
                            try
                            {
                                addressInfo.Verify();
                            }
                            catch (Exception e)
                            {
                                throw new FdtXmlTransformationException("Invalid Address Information", e);
                            }

                            if (GetModbusAddress(ref addressInfo) == null)
                            {
                                addressInfo = CreateAddressInfo(ModbusTCPInfo.ProtocolId);
                            }
                        }
                        // If the obtained address is another Modbus address type, nothing is
                        // written and the attributes just read are dropped.
                        var address = GetModbusAddress(ref addressInfo);
                        if (address is ModbusDeviceTcpAddress)
                        {
                            var modTcpAddress = address as ModbusDeviceTcpAddress;
                            // The addressing mode is forced to ModbusTcp whatever the existing
                            // address held.
                            modTcpAddress.AddressingMode = ModbusDeviceAddress.AddressingModeSelection.ModbusTcp;

                            modTcpAddress.TcpAddress = tcpAddress.Value;

                            // An absent or empty port keeps the existing TcpPort; tcpPort="502"
                            // sets 502, while non-numeric text makes int.Parse throw a
                            // FormatException that is not wrapped.
                            if (tcpPort != null && tcpPort.Value != "")
                            {
                                modTcpAddress.TcpPort = int.Parse(tcpPort.Value);
                            }

                            // Same rule as the port: an empty value keeps the previous slave
                            // address, and slaveAddress="1" sets 1.
                            if (slaveAddress != null && slaveAddress.Value != "")
                            {
                                modTcpAddress.SlaveAddress = int.Parse(slaveAddress.Value);
                            }
                        }
                    }
                }
            }
        }

        #endregion
    }
}
