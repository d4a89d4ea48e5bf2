using System.Runtime.Serialization;

namespace Fdt.Communication.Modbus
{
	/// <summary>
	/// This datatype represents the Modbus Read Input Registers
    /// transaction request.
	/// </summary>
	[DataContract]
	public class ModbusReadInputRegistersRequest : ModbusTransactionRequest
	{
        /// <summary>
        /// Start address for the reading.
        /// Reading address range is 16 bit integer starting from 0.
        /// </summary>
		[DataMember(IsRequired = true)]
		public ushort StartAddress { get; set; }

        /// <summary>
        /// Number of input registers to read.
        /// </summary>
        [DataMember(IsRequired = true)]
        public ushort Quantity { get; set; }

        /// <summary>
        /// Empty constructor.
        /// </summary>
        public ModbusReadInputRegistersRequest(){}

        /// <summary>
        /// Constructor initializing the properties.
        /// </summary>
        /// <param name="startAddress"></param>
        /// <param name="quantity"></param>
        public ModbusReadInputRegistersRequest(ushort startAddress, ushort quantity)
        {
            // Zero-based. The read covers StartAddress to StartAddress + Quantity - 1, so 0 and 4
            // read registers 0 to 3.
            StartAddress = startAddress;
            // The spec allows 1 to 125 registers per request, but any ushort is stored.
            Quantity = quantity;
        }
	}
}
