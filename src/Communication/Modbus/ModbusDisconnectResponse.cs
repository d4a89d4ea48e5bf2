using System;
using System.Runtime.Serialization;

namespace Fdt.Communication.Modbus
{
	/// <summary>
	/// Datatype indicating the disconnect operation   
	/// on Modbus communication channel.
	/// </summary>
	[DataContract]
	public class ModbusDisconnectResponse : DisconnectResponse
	{
        /// <summary>
        /// Empty constructor
        /// </summary>
        public ModbusDisconnectResponse(){}

        /// <summary>
        /// Constructor initializing the properties.
        /// </summary>
        /// <param name="communicationRef"></param>
        public ModbusDisconnectResponse(Guid communicationRef)
        {
            // Carries no data beyond the reference, so it only confirms which connection was
            // closed.
            CommunicationReference = communicationRef;
        }
	}
}
