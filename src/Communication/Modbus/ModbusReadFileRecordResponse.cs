/*
 * Holds the result of a Read File Record transaction: the communication reference set by the
 * constructor and a list of sub-responses, each holding record data as 16-bit words. Every member
 * is a required data member, and the constructors store their arguments without checking them.
 */
using System.Runtime.Serialization;
using Fdt;

namespace Fdt.Communication.Modbus
{
    [DataContract]
    public class ModbusReadFileRecordResponse : ModbusTransactionResponse
    {
        [DataMember(IsRequired = true)]
        public FdtList<ModbusReadFileSubResponse> ReadFileSubResponses { get; set; }

        /// <summary>
        /// Empty constructor.
        /// </summary>
        public ModbusReadFileRecordResponse(){}

        /// <summary>
        /// Constructor initializing the properties.
        /// </summary>
        /// <param name="communicationReference"></param>
        /// <param name="readFileSubResponses"></param>
        public ModbusReadFileRecordResponse(System.Guid communicationReference, FdtList<ModbusReadFileSubResponse> readFileSubResponses)
	    {
	        CommunicationReference = communicationReference;
	        ReadFileSubResponses = readFileSubResponses;
	    }
    }

    [DataContract]
    public class ModbusReadFileSubResponse : FdtDatatype<ModbusReadFileSubResponse>
    {
        /// <summary>
        /// The array length is the number of records returned; a null or empty array is accepted
        /// here, but the serializer rejects an incoming message that omits this element.
        /// </summary>
        [DataMember(IsRequired = true)]
        public ushort[] RecordData { get; set; }

        /// <summary>
        /// Empty constructor.
        /// </summary>
        public ModbusReadFileSubResponse(){}

        /// <summary>
        /// Constructor initializing the properties.
        /// </summary>
        /// <param name="recordData"></param>
        public ModbusReadFileSubResponse(ushort[] recordData)
        {
            RecordData = recordData;
        }
    }
}
