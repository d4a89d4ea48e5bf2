using System;
using System.Runtime.Serialization;

namespace Fdt.Communication.Modbus
{
	/// <summary>
	/// This datatype represents the Modbus Write Multiple Coils
    /// transaction response.
	/// </summary>
	[DataContract]
	public class ModbusWriteMultipleCoilsResponse : ModbusTransactionResponse
	{
        /// <summary>
        /// Empty constructor.
        /// </summary>
        public ModbusWriteMultipleCoilsResponse(){}

	    /// <summary>
	    /// Constructor initializing the properties.
	    /// </summary>
	    /// <param name="communicationReference"></param>
	    public ModbusWriteMultipleCoilsResponse(Guid communicationReference)
	    {
	        // No start address or quantity is echoed; only the connection reference confirms the
	        // write.
	        CommunicationReference = communicationReference;
	    }
	}
}
