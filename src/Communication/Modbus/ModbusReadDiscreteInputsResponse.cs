using System;
using System.Collections;
using System.Runtime.Serialization;

namespace Fdt.Communication.Modbus
{
	/// <summary>
	/// This datatype represents the Modbus Read Discrete input
    /// transaction response.
	/// </summary>
	[DataContract]
	public class ModbusReadDiscreteInputsResponse : ModbusTransactionResponse
	{
		/// <summary>
		/// Coil values, each coil has one bit to indicate 
        /// activation (1) or deactivation (0) of the coil. 
        /// If less then 8 coils are available then unused bits have 
        /// to be filled with '0'.
		/// </summary>
		[DataMember(IsRequired = true)]
		public BitArray DiscreteInputsStatus { get; set; }

        /// <summary>
        /// Empty constructor.
        /// </summary>
        public ModbusReadDiscreteInputsResponse(){}

        /// <summary>
        /// Constructor initializing the properties.
        /// </summary>
        /// <param name="communicationReference"></param>
        /// <param name="discreteInputsStatus"></param>
        public ModbusReadDiscreteInputsResponse(Guid communicationReference, BitArray discreteInputsStatus)
        {
            CommunicationReference = communicationReference;
            // Stored by reference. If built from whole bytes the array is padded with zero bits,
            // so 10 inputs give 16 bits; read only Quantity bits.
            DiscreteInputsStatus = discreteInputsStatus;
        }
	}
}
