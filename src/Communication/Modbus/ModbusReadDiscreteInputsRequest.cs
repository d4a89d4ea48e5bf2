using System.Runtime.Serialization;

namespace Fdt.Communication.Modbus
{
	/// <summary>
	/// This datatype represents the Modbus Read Discrete input
    /// transaction request.
	/// </summary>
	[DataContract]
	public class ModbusReadDiscreteInputsRequest : ModbusTransactionRequest
	{
        /// <summary>
        /// Start address for the reading.
        /// </summary>
        [DataMember(IsRequired = true)]
        public ushort StartAddress { get; set; }

        /// <summary>
        /// Number of status signals to read.
        /// </summary>
        [DataMember(IsRequired = true)]
        public ushort Quantity { get; set; }

        /// <summary>
        /// Empty constructor.
        /// </summary>
        public ModbusReadDiscreteInputsRequest(){}

        /// <summary>
        /// Constructor initializing the properties.
        /// </summary>
        /// <param name="startAddress"></param>
        /// <param name="quantity"></param>
        public ModbusReadDiscreteInputsRequest(ushort startAddress, ushort quantity)
        {
            // Zero-based. The read covers StartAddress to StartAddress + Quantity - 1, so 0 and 8
            // read inputs 0 to 7.
            StartAddress = startAddress;
            // The spec allows 1 to 2000 inputs per request. Nothing here checks that.
            Quantity = quantity;
        }
	}
}
