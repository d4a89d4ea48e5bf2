using System.Runtime.Serialization;

namespace Fdt.Communication.Modbus
{
	/// <summary>
	/// This datatype represents the Modbus Read Holding Registers Request
	/// </summary>
	[DataContract]
	public class ModbusReadHoldingRegistersRequest : ModbusTransactionRequest
	{
        /// <summary>
        /// Start address for the reading.
        /// Reading address range is 16 bit integer starting from 0.
        /// </summary>
        [DataMember(IsRequired = true)]
        public ushort StartAddress { get; set; }

        /// <summary>
        /// Number of holding registers to read.
        /// </summary>
        [DataMember(IsRequired = true)]
        public ushort Quantity { get; set; }

        /// <summary>
        /// Empty constructor.
        /// </summary>
        public ModbusReadHoldingRegistersRequest(){}

        /// <summary>
        /// Constructor initializing the properties.
        /// </summary>
        /// <param name="startAddress"></param>
        /// <param name="quantity"></param>
        public ModbusReadHoldingRegistersRequest(ushort startAddress, ushort quantity)
        {
            // Zero-based. The read covers StartAddress to StartAddress + Quantity - 1, so 40 and 3
            // read registers 40, 41 and 42.
            StartAddress = startAddress;
            // The spec allows 1 to 125 registers per request, but any ushort is stored.
            Quantity = quantity;
        }
	}
}
