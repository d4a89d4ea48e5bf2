/*
 * Specializes the Modbus DTM parameter transformer for the serial protocol: it reports the serial
 * protocol id, writes a new slave address into a parameter XML document, and reads that address
 * back into an AddressInfo. ChangeAddress validates the new address, loads the document, requires
 * exactly one active protocol equal to the serial id, and passes the slave address to
 * SetSerialAddressFromDtmDevice before serializing the tree again.
 * ReadProtocolSpecificInformationFromXml walks each BusInformation under DtmDevice and looks for a
 * ModbusSerial child of UserDefinedBus. When it finds one, it stores that child's slaveAddress in
 * addressInfo, first creating or replacing addressInfo if it is null or holds no Modbus address.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Fdt.Dtm;
using Fdt.Dtm.Network;
using Fdt.Dtm.Network.Modbus;
using Fdt.Modbus;
using Fdt.Transformers.Modbus;

namespace Fdt.Transformers.ModbusSerial
{
    public class ModbusSerialDtmParameterSchemaTransformer : ModbusDtmParameterSchemaTransformer
    {
        /// <summary>
        /// Each get allocates a new one-element array holding only the serial protocol id.
        /// </summary>
        public override Guid[] ProtocolId
        {
            get
            {
                return new Guid[] { ModbusSerialInfo.ProtocolId };
            }
        }

        /// <summary>
        /// Returns the input unchanged when GetModbusAddress yields null, so that case is a no-op
        /// rather than an error; a Modbus address that fails Verify surfaces as
        /// FdtXmlTransformationException with the original as inner exception.
        /// </summary>
        public override string ChangeAddress(string oldParameterDocument, AddressInfo newAddress, List<Guid> activeProtocolId)
        {
            // check address
            var address = GetModbusAddress(ref newAddress);
            if (null == address)
            {
                return oldParameterDocument;
            }
            try
            {
                address.Verify();
            }
            catch(Exception exc)
            {
                throw new FdtXmlTransformationException("Invalid parameter newAddress.", exc);
            }

            // Every exception raised in this block, including the protocol and null-address checks
            // below, leaves the method wrapped in the schema-compliance exception, so callers see
            // the specific message only as the inner exception.
            try
            {
                var root = GetRootFromXml(oldParameterDocument);

                // check dtm device element
                var elementDtmDevice = GetElementWithCheck(root, NsParameters, "DtmDevice");

                // Exactly one active protocol is accepted; an empty list or a list of two ids both
                // reach the exception below, even if one of them is the serial id.
                if (activeProtocolId.Count==1)
                {
                   
                    if (activeProtocolId[0] == ModbusSerialInfo.ProtocolId)
                    {
                        // The cast assumes the serial protocol id comes with a
                        // ModbusDeviceSerialAddress; any other address type throws
                        // InvalidCastException, which the outer catch wraps.
                        var serialAddress = (ModbusDeviceSerialAddress)address;
                        if (serialAddress.SlaveAddress.HasValue)
                        {
                            SetSerialAddressFromDtmDevice(elementDtmDevice, serialAddress.SlaveAddress.Value);
                        }
                        else
                        {
                            throw new FdtXmlTransformationException("provided address is null");
                        } 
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
              
                // Returns the modified tree re-serialized, so whitespace and formatting may differ
                // from oldParameterDocument.
                return root.ToString();
            }
            catch (Exception exc)
            {
                throw new FdtXmlTransformationException("XML does not comply with DTMParameterSchema definition.", exc);
            }
        }

        protected override void ReadProtocolSpecificInformationFromXml(XElement root, ref AddressInfo addressInfo, ref NetworkDataInfo networkDataInfo, out List<Guid> activeProtocolId)
        {
            // The active protocol list is set to just the serial id whether or not a serial bus
            // entry is found below.
            activeProtocolId = new List<Guid>() { ModbusSerialInfo.ProtocolId };
       
            // DtmDevice is required; if it has no BusInformation children, addressInfo is left as
            // passed in.
            var elementDtmDevice = GetElementWithCheck(root, NsFdtParam, "DtmDevice");
            var elementBusInformation = elementDtmDevice.Elements(NsParameters + "BusInformation");
            foreach (var element in elementBusInformation)
            {
                // check user defined bus information element 
                var elementUserDefinedBus = element.Element(NsParameters + "UserDefinedBus");
                if (elementUserDefinedBus != null)
                {
                    XElement elementUserDefinedProtocol = null;
                    foreach (var protocol in elementUserDefinedBus.Elements())
                    {
                        var protocolAsString = protocol.Name.ToString();
                        // This is a substring test on the expanded name, which includes the
                        // namespace, so a name such as ModbusSerialX also matches; when several
                        // children match, the last one wins.
                        if (protocolAsString.Contains("ModbusSerial"))
                        {
                            elementUserDefinedProtocol = protocol;
                        }
                    }
                    if (elementUserDefinedProtocol != null)
                    {
                        // check mandatory attributes and set modbus address
                        XAttribute slaveAddressAttribute = GetAttributeWithCheck(elementUserDefinedProtocol, "slaveAddress");
                        // A null addressInfo is replaced by a fresh serial one; a non-null one
                        // must pass Verify and is replaced only if it carries no Modbus address.
                        if (addressInfo == null)
                        {
                            addressInfo = CreateAddressInfo(ModbusSerialInfo.ProtocolId);
                        }
                        else
                        {
                            try 
                            {
                                addressInfo.Verify();
                            }
                            catch(Exception exc)
                            {
                                throw new FdtXmlTransformationException("Invalid Address Information", exc);
                            }
                            if(null==GetModbusAddress(ref addressInfo))
                            {
                                addressInfo = CreateAddressInfo(ModbusSerialInfo.ProtocolId);
                            }
                        }
                        var modbusAddress = GetModbusAddress(ref addressInfo);
                        // If the address is a Modbus address of another type, nothing is written.
                        if (modbusAddress is ModbusDeviceSerialAddress)
                        {
                            var serialAddress = modbusAddress as ModbusDeviceSerialAddress;
                            serialAddress.AddressingMode = ModbusDeviceAddress.AddressingModeSelection.ModbusSerial;
                            // Byte.Parse accepts only 0 to 255: a value of "300" throws
                            // OverflowException, and a non-numeric value throws FormatException.
                            // With several serial BusInformation entries, the value from the last
                            // one remains.
                            serialAddress.SlaveAddress = Byte.Parse(slaveAddressAttribute.Value);
                        }
                    }
                }
            }
        }
    }
}
