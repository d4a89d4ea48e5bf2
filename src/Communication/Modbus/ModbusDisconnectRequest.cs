using System;
using System.Runtime.Serialization;

namespace Fdt.Communication.Modbus
{
	/// <summary>
	/// Datatype indicating the disconnect operation   
	/// on Modbus communication channel.
	/// </summary>
	[DataContract]
	public class ModbusDisconnectRequest : DisconnectRequest
	{
        /// <summary>
        /// Empty constructor.
        /// </summary>
        public ModbusDisconnectRequest(){}

        /// <summary>
        /// Constructor initializing the properties.
        /// </summary>
        /// <param name="communicationRef"></param>
        public ModbusDisconnectRequest(Guid communicationRef)
        {
            // This is the same member ModbusConnectResponse sets, so passing that value here names
            // the connection to close.
            CommunicationReference = communicationRef;
        }
	}
}
