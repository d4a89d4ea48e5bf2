using System.Runtime.Serialization;

namespace Fdt.Communication.Modbus
{
	/// <summary>
	/// Base datatype of all Modbus transaction responses.
	/// </summary>
	[DataContract]
	public abstract class ModbusTransactionResponse : TransactionResponse
	{
        /// <summary>
        /// Empty constructor.
        /// </summary>
        protected ModbusTransactionResponse(){}
	}
}
