using System;
using Fdt.Dtm;
using Fdt.Modbus;
using Fdt.Transformers.Modbus;

namespace Fdt.Transformers.ModbusTcp
{
    /// <summary>
    /// The ModbusTCP specific implementation of the ModbusFdtScanSchemaTransformer.
    /// </summary>
    public class ModbusTcpFdtScanSchemaTransformer : ModbusFdtScanSchemaTransformer
    {
        #region ---------- Properties ----------

        /// <summary>
        /// The Id of the supported network protocol.
        /// </summary>
        public override Guid[] ProtocolId
        {
            get
            {
                // A fresh one-element array per read; it must list the same id that the extract
                // calls below pass.
                return new Guid[] { ModbusTCPInfo.ProtocolId };
            }
        }

        #endregion

        #region ---------- XML Requests and Responses ----------

        /// <summary>
        /// Create Device Ident Info Object from XML.
        /// </summary>
        /// <param name="identInfoXML">
        /// The ident info xml document which specifies the Device Ident Info.
        /// </param>
        /// <returns>Device Ident Info Object</returns>
        public override FdtList<DeviceIdentInfo> CreateDeviceIdentInfoFromXML(string identInfoXML)
        {
            // Passes the single ModbusTCP id directly; keep it equal to the id listed by
            // ProtocolId.
            return ExtractDeviceIdentInfoFromXml(ModbusTCPInfo.ProtocolId , identInfoXML);
        }

        /// <summary>
        /// Create Device Scan Info Object from XML.
        /// </summary>
        /// <param name="scanResponseXML">
        /// The scan response xml document which specifies the Device Scan Info.
        /// </param>
        /// <returns>Device Scan Info Object</returns>
        public override FdtList<DeviceScanInfo> CreateDeviceScanInfoFromXML(string scanResponseXML)
        {
            // Same id as in CreateDeviceIdentInfoFromXML, so ident and scan results are parsed for
            // one protocol.
            return base.ExtractDeviceScanInfoFromXml(ModbusTCPInfo.ProtocolId, scanResponseXML);
        }
        #endregion
    }
}
