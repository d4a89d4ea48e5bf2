using System.Runtime.Serialization;

namespace Fdt.Communication.Modbus
{
	/// <summary>
	/// Base datatype of all Modbus transaction requests.
	/// </summary>
	[DataContract]
	public abstract class ModbusTransactionRequest : TransactionRequest
	{
        /// <summary>
        /// Empty constructor.
        /// </summary>
        protected ModbusTransactionRequest(){}
	}
}
