/*
 * Converts Modbus TCP connect requests between XML and ModbusConnectRequest objects.
 * CreateConnectRequestFromXml checks the supplied system tag, finds the first ConnectRequest and
 * its ModbusTCP element, and builds a request carrying the Modbus TCP protocol id.
 * CreateConnectRequestXml does the reverse, writing an FDT root that declares the fdt, fdtparam
 * and mb prefixes. The names it writes are the ones the reader looks up, so its XML can be read
 * back, given a separate system tag.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using Fdt.Communication;
using Fdt.Communication.Modbus;
using Fdt.Dtm.Network.Modbus;
using Fdt.Modbus;
using Fdt.Transformers.Modbus;

namespace Fdt.Transformers.ModbusTcp
{
    /// <summary>
    /// The ModbusTCP specific implementation of the ModbusFdtCommunicationSchemaTransformer.
    /// </summary>
    public class ModbusTcpFdtCommunicationSchemaTransformer : ModbusFdtCommunicationSchemaTransformer
    {
        #region ---------- Public properties ----------

        /// <summary>
        /// The Id of the supported network protocol.
        /// </summary>
        public override Guid[] ProtocolId
        {
            get
            {
                // A fresh one-element array is returned on each call.
                return new Guid[] { ModbusTCPInfo.ProtocolId };
            }
        }

        #endregion

        #region ---------- Public methods  ----------

        /// <summary>
        /// Creates a connect request object from the provided connect request XML document.
        /// </summary>
        /// <param name="xmlConnectRequest">The connect request XML document</param>
        /// <param name="xmlParameterDocument">The parameter XML document</param>
        /// <param name="fdt121SystemTag">The Fdt121 system tag</param>
        /// <param name="activeProtocolId">The activeUsedProtocol</param>
        /// <returns>The connect request object</returns>
        public override ConnectRequest CreateConnectRequestFromXml(string xmlConnectRequest, string xmlParameterDocument, string fdt121SystemTag, System.Collections.Generic.List<System.Guid> activeProtocolId)
        {
            // The tag is checked before any parsing, so a null or empty tag fails even for
            // well-formed XML.
            if (string.IsNullOrEmpty(fdt121SystemTag))
            {
                throw new FdtXmlTransformationException("Fdt121SystemTag is invalid.");
            }
            XElement rootElement = CreateXElementWithCheck(xmlConnectRequest);
            // Descendants searches at any depth, so ConnectRequest need not sit directly under the
            // root; only the first match is used.
            XElement connectRequestElement = rootElement.Descendants(NsModbusCommunication + "ConnectRequest").FirstOrDefault();
            if(connectRequestElement == null)
            {
                throw new FdtXmlTransformationException("The expected element \'ConnectRequest\' could not be found in the provided xml document.");
            }

            // The systemTag attribute must exist, but its value is not used; the request's tag
            // comes from the fdt121SystemTag argument.
            GetAttributeWithCheck(connectRequestElement, Fdt121Schema.NsFdt, "systemTag");
            
            
            // This Guid, parsed from the argument rather than the XML, is the first argument of
            // the ModbusConnectRequest built below.
            Guid dtmSystemTag = CreateGuidWithCheck(fdt121SystemTag);

            // <Modbus:Address> node
            XElement modbusTcpElement = connectRequestElement.Descendants(NsModbusAddress + "ModbusTCP").FirstOrDefault();
            if (modbusTcpElement != null)
            {
                XAttribute tcpAddressAttribute = GetAttributeWithCheck(modbusTcpElement, "tcpAddress");
                // tcpAddress is required and goes to the constructor; port and slave address are
                // set afterwards only when their attributes exist, and any present value, empty
                // included, is handed to int.Parse.
                ModbusDeviceTcpAddress modbusTcpAddress = new ModbusDeviceTcpAddress(tcpAddressAttribute.Value);

                XAttribute tcpPortAttribute = modbusTcpElement.Attribute("tcpPort");
                if (tcpPortAttribute != null)
                {
                    modbusTcpAddress.TcpPort = int.Parse(tcpPortAttribute.Value);
                }

                XAttribute slaveAddress = modbusTcpElement.Attribute("slaveAddress");
                if (slaveAddress != null)
                {
                    modbusTcpAddress.SlaveAddress = int.Parse(slaveAddress.Value);
                }

                ModbusConnectRequest resultModbusConnectRequest = new ModbusConnectRequest(dtmSystemTag, ModbusTCPInfo.ProtocolId, modbusTcpAddress);

                return resultModbusConnectRequest;
            }
            // Reached when no ModbusTCP element lies anywhere beneath ConnectRequest.
            throw new FdtXmlTransformationException("The xml document could not found the expected element \'ModbusTCP\'.");
        }

        /// <summary>
        /// Creates a connect request XML from the provided connect request object.
        /// </summary>
        /// <param name="request">The connect request object.</param>
        /// <returns>The connect request xml document.</returns>
        public override string CreateConnectRequestXml(ConnectRequest request)
        {
            // A request that is not a ModbusConnectRequest, or whose address is not a
            // ModbusDeviceTcpAddress, ends in an exception instead of an empty document.
            CheckForNull(request);

            ModbusConnectRequest mbusCon = request as ModbusConnectRequest;
            if (mbusCon == null)
            {
                throw new FdtXmlTransformationException("The provided object is not of expected type");
            }

            var modbusTcpAddress = mbusCon.Address as ModbusDeviceTcpAddress;
            if (modbusTcpAddress != null)
            {
                // Declaring the prefixes on the root lets the systemTag attribute and the
                // ModbusTCP element serialize with the fdt and mb prefixes.
                XElement root = new XElement(NsModbusCommunication + "FDT",
                                             new XAttribute(XNamespace.Xmlns + "fdt", Fdt121Schema.NsFdt.ToString()),
                                             new XAttribute(XNamespace.Xmlns + "fdtparam", NsFdtParam.ToString()),
                                             new XAttribute(XNamespace.Xmlns + "mb", NsModbusAddress.ToString())
                                         );
                XElement connectRequestElement = new XElement(NsModbusCommunication + "ConnectRequest");
                
                //this creates the connect request element
                XAttribute systemTag = new XAttribute(Fdt121Schema.NsFdt + "systemTag", mbusCon.DtmSystemTag);
                connectRequestElement.Add(systemTag);
                XElement modbusTcpElement = new XElement(NsModbusAddress + "ModbusTCP");
                XAttribute tcpAddressAttribute = new XAttribute("tcpAddress", modbusTcpAddress.TcpAddress);

                // An unset TcpPort or SlaveAddress omits its attribute instead of writing an empty
                // one.
                if (modbusTcpAddress.TcpPort != null)
                {
                    XAttribute tcpPortAttribute = new XAttribute("tcpPort", modbusTcpAddress.TcpPort.ToString());
                    modbusTcpElement.Add(tcpPortAttribute);
                }

                if (modbusTcpAddress.SlaveAddress != null)
                {

                    XAttribute slaveAddressAttribute = new XAttribute("slaveAddress", modbusTcpAddress.SlaveAddress.ToString());
                    modbusTcpElement.Add(slaveAddressAttribute);
                }

                // tcpAddress is added last, so output reads like <mb:ModbusTCP tcpPort="502"
                // slaveAddress="1" tcpAddress="..." />; the reader looks attributes up by name, so
                // the order does not affect it.
                modbusTcpElement.Add(tcpAddressAttribute);
                connectRequestElement.Add(modbusTcpElement);
                root.Add(connectRequestElement);
                // The result is the FDT root with ConnectRequest as its only child.
                return root.ToString();
            }
            // Reached when the request's Address is null or another Modbus address type.
            throw new FdtXmlTransformationException("The xml document could not found the expected Modbus Tcp address");
        }

        #endregion
    }
}
