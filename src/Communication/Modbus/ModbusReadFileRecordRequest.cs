/*
 * Carries a Modbus Read File Record transaction as a list of sub-requests, each naming a reference
 * type, a file number, a starting record number and a record count. Both types are data contracts
 * whose members are all required, so the serializer rejects incoming data that leaves one out
 * instead of filling in a default. The constructors store their arguments as given, with no range
 * or null checks.
 */
using System.Runtime.Serialization;
using Fdt;

namespace Fdt.Communication.Modbus
{
    [DataContract]
    public class ModbusReadFileRecordRequest : ModbusTransactionRequest
    {

        [DataMember(IsRequired = true)]
        public FdtList<ModbusReadFileSubRequest> ReadFileSubRequests { get; set; }

        /// <summary>
        /// Empty constructor.
        /// </summary>
        public ModbusReadFileRecordRequest(){}

        /// <summary>
        /// Constructor initializing the properties
        /// </summary>
        /// <param name="readFileSubRequests"></param>
        public ModbusReadFileRecordRequest(FdtList<ModbusReadFileSubRequest> readFileSubRequests)
        {
            ReadFileSubRequests = readFileSubRequests;
        }
    }


    /// <summary>
    /// One entry of the read list: Quantity consecutive records are selected, starting at
    /// RecordNumber in file FileNumber, so RecordNumber 10 with Quantity 3 covers records 10, 11
    /// and 12.
    /// </summary>
    [DataContract]
    public class ModbusReadFileSubRequest : FdtDatatype<ModbusReadFileSubRequest>
    {
        [DataMember(IsRequired = true)]
        public byte ReferenceType { get; set; }

        [DataMember(IsRequired = true)]
        public ushort FileNumber { get; set; }

        [DataMember(IsRequired = true)]
        public ushort RecordNumber { get; set; }

        [DataMember(IsRequired = true)]
        public ushort Quantity { get; set; }

        /// <summary>
        /// Empty constructor.
        /// </summary>
        public ModbusReadFileSubRequest(){}

        /// <summary>
        /// Constructor initializing the properties.
        /// </summary>
        /// <param name="referenceType"></param>
        /// <param name="fileNumber"></param>
        /// <param name="recordNumber"></param>
        /// <param name="quantity"></param>
        public ModbusReadFileSubRequest(byte referenceType, ushort fileNumber, ushort recordNumber, ushort quantity)
        {
            ReferenceType = referenceType;
            FileNumber = fileNumber;
            RecordNumber = recordNumber;
            Quantity = quantity;
        }
    }
}
