/*
 * Carries a Modbus Write File Record transaction as a list of sub-requests, each naming a
 * reference type, a file number, a starting record number and the 16-bit words to write there.
 * Both types are data contracts whose members are all required, and the constructors store their
 * arguments without validation. Unlike the read sub-request, this type has no Quantity field: the
 * amount written comes only from the length of RecordData.
 */
using System.Runtime.Serialization;

namespace Fdt.Communication.Modbus
{
    [DataContract]
    public class ModbusWriteFileRecordRequest : ModbusTransactionRequest
    {
        [DataMember(IsRequired = true)]
        public FdtList<ModbusWriteFileSubRequest> WriteFileSubRequests { get; set; }

        /// <summary>
        /// Empty constructor.
        /// </summary>
        public ModbusWriteFileRecordRequest(){}

        /// <summary>
        /// Constructor initializing the properties
        /// </summary>
        /// <param name="writeFileSubRequests"></param>
        public ModbusWriteFileRecordRequest(FdtList<ModbusWriteFileSubRequest> writeFileSubRequests)
        {
            WriteFileSubRequests = writeFileSubRequests;
        }
    }

    [DataContract]
    public class ModbusWriteFileSubRequest : FdtDatatype<ModbusWriteFileSubRequest>
    {
        [DataMember(IsRequired = true)]
        public byte ReferenceType { get; set; }

        [DataMember(IsRequired = true)]
        public ushort FileNumber { get; set; }

        [DataMember(IsRequired = true)]
        public ushort RecordNumber { get; set; }

        /// <summary>
        /// An array of length n covers n consecutive records starting at RecordNumber; RecordNumber
        /// 4 with three words writes records 4, 5 and 6.
        /// </summary>
        [DataMember(IsRequired = true)]
        public ushort[] RecordData { get; set; }

        /// <summary>
        /// Empty constructor.
        /// </summary>
        public ModbusWriteFileSubRequest(){}

        /// <summary>
        /// Constructor initializing the properties.
        /// </summary>
        /// <param name="referenceType"></param>
        /// <param name="fileNumber"></param>
        /// <param name="recordNumber"></param>
        /// <param name="recordData"></param>
        public ModbusWriteFileSubRequest(byte referenceType, ushort fileNumber, ushort recordNumber, ushort[] recordData)
        {
            ReferenceType = referenceType;
            FileNumber = fileNumber;
            RecordNumber = recordNumber;
            RecordData = recordData;
        }
    }
}
