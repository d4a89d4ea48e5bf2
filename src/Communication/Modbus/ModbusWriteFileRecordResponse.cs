using System.Runtime.Serialization;

namespace Fdt.Communication.Modbus
{
    /// <summary>
    /// Has no payload beyond the inherited CommunicationReference that ties it to its request.
    /// </summary>
    [DataContract]
    public class ModbusWriteFileRecordResponse : ModbusTransactionResponse
    {
        /// <summary>
        /// Empty constructor.
        /// </summary>
        public ModbusWriteFileRecordResponse(){}

        /// <summary>
        /// Constructor initializing the properties.
        /// </summary>
        /// <param name="communicationReference"></param>
        public ModbusWriteFileRecordResponse(System.Guid communicationReference)
	    {
	        CommunicationReference = communicationReference;
	    }
    }
}
