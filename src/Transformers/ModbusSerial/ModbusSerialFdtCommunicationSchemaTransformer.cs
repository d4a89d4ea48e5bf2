/*
 * Converts Modbus serial connect requests between XML and ModbusConnectRequest objects. Parsing
 * finds the first ConnectRequest descendant, requires its fdt:systemTag attribute, and builds the
 * request from the supplied tag string and the slaveAddress of a nested ModbusSerial element.
 * Serializing does the reverse, producing an FDT root with fdt, fdtparam and mb namespace prefixes
 * declared.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using Fdt.Communication;
using Fdt.Communication.Modbus;
using Fdt.Dtm.Network;
using Fdt.Dtm.Network.Modbus;
using Fdt.Modbus;
using Fdt.Transformers.Modbus;

namespace Fdt.Transformers.ModbusSerial
{
    public class ModbusSerialFdtCommunicationSchemaTransformer : ModbusFdtCommunicationSchemaTransformer
    {
        public override Guid[] ProtocolId
        {
            get
            {
                return new Guid[] { ModbusSerialInfo.ProtocolId };
            }
        }

        public override ConnectRequest CreateConnectRequestFromXml(string xmlConnectRequest, string xmlParameterDocument, string fdt121SystemTag, System.Collections.Generic.List<Guid> activeProtocolId)
        {
            // The tag is checked before any XML parsing, so an empty tag fails even when the
            // document is valid.
            if (String.IsNullOrEmpty(fdt121SystemTag))
            {
                throw new FdtXmlTransformationException("Fdt121SystemTag is invalid.");
            }
            // parse connect request
            XElement rootElement = CreateXElementWithCheck(xmlConnectRequest);

            XElement connectRequestElement = rootElement.Descendants(NsModbusCommunication + "ConnectRequest").FirstOrDefault();

            if (connectRequestElement == null)
            {
                throw new FdtXmlTransformationException("The expected element 'ConnectRequest' could not be found in the provided xml document.");
            }

            // The returned attribute is discarded, so this call acts only as a check; the tag
            // placed in the request comes from fdt121SystemTag.
            GetAttributeWithCheck(connectRequestElement, Fdt121Schema.NsFdt, "systemTag");

            var systemTag = CreateGuidWithCheck(fdt121SystemTag);

            // Descendants searches at any depth below ConnectRequest and takes the first
            // ModbusSerial in document order.
            XElement modbusAddressElement = connectRequestElement.Descendants(NsModbusAddress + "ModbusSerial").FirstOrDefault();
            if (modbusAddressElement != null)
            {
                XAttribute slaveAddressAttribute = GetAttributeWithCheck(modbusAddressElement, "slaveAddress");
                // Byte.Parse failures are not wrapped here, so a slaveAddress of "300" escapes as
                // OverflowException rather than FdtXmlTransformationException.
                var address = new ModbusDeviceSerialAddress(Byte.Parse(slaveAddressAttribute.Value));
                var request = new ModbusConnectRequest(systemTag, ModbusSerialInfo.ProtocolId, address);
                return request;
            }
            
            throw new FdtXmlTransformationException("The xml document could not found the expected element 'ModbusSerial'");         
        }

        public override string CreateConnectRequestXml(ConnectRequest request)
        {           
            CheckForNull(request);

            // Any request that is not a ModbusConnectRequest is rejected here, and Modbus requests
            // with other address kinds reach the exception at the end.
            ModbusConnectRequest modbusRequest = request as ModbusConnectRequest;
            if (modbusRequest == null)
            {
                throw new FdtXmlTransformationException("The provided object is not of expected type");
            }

            if (modbusRequest.Address is ModbusDeviceSerialAddress)
            {                          
                // create document
                var root = new XElement(NsModbusCommunication + "FDT", 
                    new XAttribute(XNamespace.Xmlns + "fdt", Fdt121Schema.NsFdt.ToString()),
                    new XAttribute(XNamespace.Xmlns + "fdtparam", NsFdtParam.ToString()),
                    new XAttribute(XNamespace.Xmlns + "mb", NsModbusAddress.ToString()));

                var connectElement = new XElement(NsModbusCommunication + "ConnectRequest"); 
                var systemTagAttribute = new XAttribute(Fdt121Schema.NsFdt + "systemTag", modbusRequest.DtmSystemTag);
                connectElement.Add(systemTagAttribute);

                var modbusAddressElement = new XElement(NsModbusAddress + "ModbusSerial");                                 
                // The attribute is unqualified, matching what CreateConnectRequestFromXml reads,
                // so this method's output can be parsed back by it.
                var slaveAddressAttribute = new XAttribute("slaveAddress", (modbusRequest.Address as ModbusDeviceSerialAddress).SlaveAddress.ToString());
                modbusAddressElement.Add(slaveAddressAttribute);
                connectElement.Add(modbusAddressElement);
                root.Add(connectElement);
                
                return root.ToString();
            }
            throw new FdtXmlTransformationException("The xml document could not found the expected Modbus Serial address");       
        }
    }
}
