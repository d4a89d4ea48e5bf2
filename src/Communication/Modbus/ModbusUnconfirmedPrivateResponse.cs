using System;
using System.Runtime.Serialization;

namespace Fdt.Communication.Modbus
{
	/// <summary>
	/// This Datatype is the response of a unconfirmed private transaction.
	/// </summary>
	[DataContract]
	public class ModbusUnconfirmedPrivateResponse : ModbusTransactionResponse
	{
        /// <summary>
        /// Empty constructor.
        /// </summary>
        public ModbusUnconfirmedPrivateResponse(){}

        /// <summary>
        /// Constructor initializing the properties.
        /// </summary>
        /// <param name="communicationReference"></param>
	    public ModbusUnconfirmedPrivateResponse(Guid communicationReference)
        {
            // Only the connection reference is set. There is no payload, so this merely confirms
            // the request was handled.
            CommunicationReference = communicationReference;
        }
	}
}
