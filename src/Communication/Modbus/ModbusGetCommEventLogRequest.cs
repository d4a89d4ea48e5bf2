using System.Runtime.Serialization;

namespace Fdt.Communication.Modbus
{
    /// <summary>
    /// This datatype represents the Modbus Get Comm Event Log Request
    /// </summary>
    [DataContract]
    public class ModbusGetCommEventLogRequest : ModbusTransactionRequest
    {
        /// <summary>
        /// Empty constructor.
        /// </summary>
        public ModbusGetCommEventLogRequest(){}
    }
}
