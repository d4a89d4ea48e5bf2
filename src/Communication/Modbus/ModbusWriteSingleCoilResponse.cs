using System;
using System.Runtime.Serialization;

namespace Fdt.Communication.Modbus
{
	/// <summary>
	/// This datatype represents the Modbus Write Single Coil
	/// response
	/// </summary>
	[DataContract]
	public class ModbusWriteSingleCoilResponse : ModbusTransactionResponse
	{
        /// <summary>
        /// Empty constructor.
        /// </summary>
        public ModbusWriteSingleCoilResponse(){}

        /// <summary>
        /// Constructor initializing the properties.
        /// </summary>
        /// <param name="communicationReference"></param>
	    public ModbusWriteSingleCoilResponse(Guid communicationReference)
	    {
	        // The spec echoes address and value, but only the connection reference is kept here.
	        CommunicationReference = communicationReference;
	    }
	}
}
