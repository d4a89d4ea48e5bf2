using System;
using System.Runtime.Serialization;

namespace Fdt.Communication.Modbus
{
	/// <summary>
	/// This Datatype is the response of a private
	/// transaction 
	/// </summary>
	[DataContract]
	public class ModbusPrivateResponse : ModbusTransactionResponse
	{
		/// <summary>
		/// Content of the private Response
		/// </summary>
		[DataMember(IsRequired = true)]
		public byte[] PrivateResponse { get; set; }

        /// <summary>
        /// Empty constructor.
        /// </summary>
        public ModbusPrivateResponse(){}

        /// <summary>
        /// Constructor initializing the properties.
        /// </summary>
        /// <param name="communicationReference"></param>
        /// <param name="privateResponse"></param>
        public ModbusPrivateResponse(Guid communicationReference, byte[] privateResponse)
	    {
	        CommunicationReference = communicationReference;
	        // Opaque reply bytes stored by reference without copying. Nothing ties their format to
	        // the request bytes.
	        PrivateResponse = privateResponse;
	    }
	}
}
