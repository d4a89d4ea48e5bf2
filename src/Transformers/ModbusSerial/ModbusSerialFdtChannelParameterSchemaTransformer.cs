/*
 * Binds the inherited Modbus channel parameter transformation to the serial protocol by reporting
 * only the serial protocol id.
 */
using System;
using Fdt.Dtm.Network.Modbus;
using Fdt.Modbus;
using Fdt.Transformers.Modbus;

namespace Fdt.Transformers.ModbusSerial
{
    public class ModbusSerialFdtChannelParameterSchemaTransformer : ModbusFdtChannelParameterSchemaTransformer 
    {
        public override Guid[] ProtocolId
        {
            get
            {
                return new Guid[] { ModbusSerialInfo.ProtocolId };
            }
        }
    }
}
