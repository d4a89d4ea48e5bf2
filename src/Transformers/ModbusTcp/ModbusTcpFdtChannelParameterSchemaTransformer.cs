using System;

using Fdt.Modbus;
using Fdt.Transformers.Modbus;


namespace Fdt.Transformers.ModbusTcp
{
    /// <summary>
    /// The ModbusTCP protocol specific implementation of the ModbusFdtChannelParameterSchemaTransformer.
    /// </summary>
    public class ModbusTcpFdtChannelParameterSchemaTransformer : ModbusFdtChannelParameterSchemaTransformer
    {
        #region ---------- Public properties ----------

        /// <summary>
        /// The Id of the supported network protocol.
        /// </summary>
        public override Guid[] ProtocolId
        {
            get
            {
                // Builds a new one-element array on every read, so a caller that changes the
                // returned array affects no other caller.
                return new Guid[] { ModbusTCPInfo.ProtocolId };
            }
        }

        #endregion
    }
}
