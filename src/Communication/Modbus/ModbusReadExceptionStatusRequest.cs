using System;
using System.Runtime.Serialization;

namespace Fdt.Communication.Modbus
{
	/// <summary>
	/// This datatype represents the Modbus Read Exception Status
    /// transaction request.
	/// </summary>
	[DataContract]
	public class ModbusReadExceptionStatusRequest : ModbusTransactionRequest
	{
        /// <summary>
        /// Empty constructor.
        /// </summary>
        public ModbusReadExceptionStatusRequest(){}
	}
}
