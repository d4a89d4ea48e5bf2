using System;
using System.Runtime.Serialization;

namespace Fdt.Communication.Modbus
{
	/// <summary>
	/// This datatype represents the Modbus Write Multiple Registers
    /// transaction response.
	/// </summary>
	[DataContract]
	public class ModbusWriteMultipleRegistersResponse : ModbusTransactionResponse
	{
        /// <summary>
        /// Empty constructor.
        /// </summary>
        public ModbusWriteMultipleRegistersResponse(){}

        /// <summary>
        /// Constructor initializing the properties.
        /// </summary>
        /// <param name="communicationReference"></param>
	    public ModbusWriteMultipleRegistersResponse(Guid communicationReference)
	    {
	        // No address or quantity is echoed; this only confirms the write on the referenced
	        // connection.
	        CommunicationReference = communicationReference;
	    }
	}
}
