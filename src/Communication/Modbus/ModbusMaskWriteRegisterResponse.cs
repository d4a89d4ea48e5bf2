using System;
using System.Runtime.Serialization;

namespace Fdt.Communication.Modbus
{
	/// <summary>
	/// This datatype represents the Modbus Mask Write Register
    /// transaction response.
	/// </summary>
	[DataContract]
	public class ModbusMaskWriteRegisterResponse : ModbusTransactionResponse
	{
        /// <summary>
        /// Empty constructor.
        /// </summary>
        public ModbusMaskWriteRegisterResponse(){}

	    /// <summary>
		/// Constructor initializing the properties.
		/// </summary>
		/// <param name="communicationReference"></param>
		public ModbusMaskWriteRegisterResponse(Guid communicationReference)
	    {
	        // No register value is returned; this only confirms the write on the given connection.
	        CommunicationReference = communicationReference;
	    }
	}
}
