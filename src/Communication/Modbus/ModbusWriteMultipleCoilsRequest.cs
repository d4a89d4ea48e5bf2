using System.Collections;
using System.Runtime.Serialization;

namespace Fdt.Communication.Modbus
{
	/// <summary>
	/// This datatype represents the Modbus Write Multiple Coils
    /// transaction request.
	/// </summary>
	[DataContract]
	public class ModbusWriteMultipleCoilsRequest : ModbusTransactionRequest
	{
        /// <summary>
        /// Start address for the writing.
        /// </summary>
        [DataMember(IsRequired = true)]
        public ushort OutputAddress { get; set; }

        /// <summary>
        /// The coil values to write.
        /// </summary>
        [DataMember(IsRequired = true)]
        public BitArray MultipleCoilValues { get; set; }

        /// <summary>
        /// Empty constructor.
        /// </summary>
        public ModbusWriteMultipleCoilsRequest(){}

        /// <summary>
        /// Constructor initializing the properties.
        /// </summary>
        /// <param name="outputAddress"></param>
        /// <param name="multipleCoilValues"></param>
	    public ModbusWriteMultipleCoilsRequest(ushort outputAddress, BitArray multipleCoilValues)
	    {
	        // Zero-based. Bit i of the array goes to coil OutputAddress + i.
	        OutputAddress = outputAddress;
	        // No separate quantity exists, so the array's Length is the coil count; build it with
	        // exactly the coils to write. The spec allows 1 to 1968.
	        MultipleCoilValues = multipleCoilValues;
	    }
	}
}
