using System.Runtime.Serialization;

namespace Fdt.Communication.Modbus
{
	/// <summary>
	/// This datatype represents the Modbus Get Comm Event Counter Request
	/// </summary>
	[DataContract]
	public class ModbusGetCommEventCounterRequest : ModbusTransactionRequest
	{
        /// <summary>
        /// Empty constructor.
        /// </summary>
        public ModbusGetCommEventCounterRequest(){}
	}
}
