/*
 * Adapts the Modbus scan transformer to the serial protocol: ProtocolId reports only the serial
 * id, and both XML parsers delegate to the inherited extractors, passing that id with the XML.
 */
using System;
using Fdt.Dtm;
using Fdt.Modbus;
using Fdt.Transformers.Modbus;
namespace Fdt.Transformers.ModbusSerial
{
    public class ModbusSerialFdtScanSchemaTransformer : ModbusFdtScanSchemaTransformer
    {
        public override Guid[] ProtocolId
        {
            get
            {
                return new Guid[] { ModbusSerialInfo.ProtocolId };
            }
        }

        /// <summary>
        /// Identification and scan parsing differ only in which inherited extractor is called.
        /// </summary>
        public override FdtList<DeviceIdentInfo> CreateDeviceIdentInfoFromXML(string identInfoXML)
        {
            return ExtractDeviceIdentInfoFromXml(ModbusSerialInfo.ProtocolId, identInfoXML);
        }

        public override FdtList<DeviceScanInfo> CreateDeviceScanInfoFromXML(string scanResponseXML)
        {
            return ExtractDeviceScanInfoFromXml(ModbusSerialInfo.ProtocolId, scanResponseXML);
        }    
    }
}
