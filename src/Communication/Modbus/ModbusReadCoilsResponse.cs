using System;
using System.Collections;
using System.Runtime.Serialization;

namespace Fdt.Communication.Modbus
{
	/// <summary>
	/// This datatype represents the Modbus Read Coils
    /// transaction response.
	/// </summary>
	[DataContract]
	public class ModbusReadCoilsResponse : ModbusTransactionResponse
	{
        /// <summary>
        /// Coil values, each coil has one bit to indicate 
        /// activation (1) or deactivation (0) of the coil. 
        /// If less then 8 coils are available then unused bits have 
        /// to be filled with '0'.
        /// </summary>
        [DataMember(IsRequired = true)]
        public BitArray MultipleCoilValues { get; set; }

        /// <summary>
        /// Empty constructor.
        /// </summary>
        public ModbusReadCoilsResponse(){}

        /// <summary>
        /// Constructor initializing the properties.
        /// </summary>
        /// <param name="communicationReference"></param>
        /// <param name="multipleCoilValues"></param>
        public ModbusReadCoilsResponse(Guid communicationReference, BitArray multipleCoilValues)
	    {
	        CommunicationReference = communicationReference;
	        // Stored by reference. If the array was built from whole bytes, its length is a
	        // multiple of 8: 10 coils give 16 bits, the last 6 zero. Use the request's Quantity,
	        // not Length.
	        MultipleCoilValues = multipleCoilValues;
	    }
	}
}
