using System.Runtime.Serialization;

namespace Fdt.Communication.Modbus
{
	/// <summary>
	/// This datatype represents the Modbus Report Slave ID
    /// transaction request.
	/// </summary>
	[DataContract]
	public class ModbusReportSlaveIDRequest : ModbusTransactionRequest
	{
        /// <summary>
        /// Empty constructor.
        /// </summary>
        public ModbusReportSlaveIDRequest(){}
	}
}
