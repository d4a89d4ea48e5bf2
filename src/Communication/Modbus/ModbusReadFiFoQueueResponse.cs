using System;
using System.Runtime.Serialization;

namespace Fdt.Communication.Modbus
{
	/// <summary>
	/// This datatype represents the Modbus Read FiFo Queue
    /// transaction response.
	/// </summary>
	[DataContract]
	public class ModbusReadFiFoQueueResponse : ModbusTransactionResponse
	{
        /// <summary>
        /// See Modbus application protocol specification, chapter 6.18 
        /// for details.
        /// </summary>
        [DataMember(IsRequired = true)]
        public ushort[] FifoRegisterValues { get; set; }

        /// <summary>
        /// Empty constructor.
        /// </summary>
        public ModbusReadFiFoQueueResponse(){}

        /// <summary>
        /// Constructor initializing the properties.
        /// </summary>
        /// <param name="communicationReference"></param>
        /// <param name="fifoRegisterValues"></param>
        public ModbusReadFiFoQueueResponse(Guid communicationReference, ushort[] fifoRegisterValues)
	    {
	        CommunicationReference = communicationReference;
	        // Stored by reference, not copied. Per the spec a queue holds at most 31 values, so a
	        // longer array cannot come from a well-formed reply.
	        FifoRegisterValues = fifoRegisterValues;
	    }
	}
}
