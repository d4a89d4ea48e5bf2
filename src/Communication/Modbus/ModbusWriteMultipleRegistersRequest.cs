using System.Runtime.Serialization;

namespace Fdt.Communication.Modbus
{
	/// <summary>
	/// This datatype represents the Modbus Write Multiple Registers
    /// transaction request.
	/// </summary>
	[DataContract]
	public class ModbusWriteMultipleRegistersRequest : ModbusTransactionRequest
	{
        /// <summary>
        /// Start address for the writing.
        /// </summary>
        [DataMember(IsRequired = true)]
        public ushort OutputAddress { get; set; }

        /// <summary>
        /// The register values to write.
        /// </summary>
        [DataMember(IsRequired = true)]
        public ushort[] RegisterValues { get; set; }

        /// <summary>
        /// Empty constructor.
        /// </summary>
        public ModbusWriteMultipleRegistersRequest(){}

        /// <summary>
        /// Constructor initializing the properties.
        /// </summary>
        /// <param name="outputAddress"></param>
        /// <param name="registerValues"></param>
        public ModbusWriteMultipleRegistersRequest(ushort outputAddress, ushort[] registerValues)
        {
            // Zero-based. Element i is written to OutputAddress + i, so 10 with three values
            // writes registers 10, 11 and 12.
            OutputAddress = outputAddress;
            // The array length is the register count, and the spec allows 1 to 123. Stored by
            // reference.
            RegisterValues = registerValues;
        }
	}
}
