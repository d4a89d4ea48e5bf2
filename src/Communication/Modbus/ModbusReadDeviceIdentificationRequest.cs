using System.Runtime.Serialization;

namespace Fdt.Communication.Modbus
{
	/// <summary>
	/// This datatype represents the Modbus Read Device Identification
    /// transaction request.
	/// </summary>
	[DataContract]
	public class ModbusReadDeviceIdentificationRequest : ModbusTransactionRequest
	{
        /// <summary>
        /// The read device id code.<br/>
        /// See Modbus application protocol specification, chapter 6.21, table 12.
        /// </summary>
        [DataMember(IsRequired = true)]
        public byte ReadDeviceIdCode { get; set; }

        /// <summary>
        /// The object id to read from.<br/>
        /// See Modbus application protocol specification, chapter 6.21, table 13.
        /// </summary>
        [DataMember(IsRequired = true)]
        public byte ObjectId { get; set; }

        /// <summary>
        /// Empty constructor.
        /// </summary>
        public ModbusReadDeviceIdentificationRequest(){}

        /// <summary>
        /// Constructor initializing the properties.
        /// </summary>
        /// <param name="readDeviceIdCode"></param>
        /// <param name="objectId"></param>
        public ModbusReadDeviceIdentificationRequest(byte readDeviceIdCode, byte objectId)
        {
            // Spec codes: 1 basic, 2 regular and 3 extended stream access, and 4 for one specific
            // object.
            ReadDeviceIdCode = readDeviceIdCode;
            // For stream access this is the object to start from; on a follow-up read, set it to
            // the previous response's NextObjectId. For code 4 it is the single object read.
            ObjectId = objectId;
        }
	}
}
