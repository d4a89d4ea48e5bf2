using System;
using System.Runtime.Serialization;

namespace Fdt.Communication.Modbus
{
	/// <summary>
	/// This datatype represents the Modbus Read Device Identification
    /// transaction response.
	/// </summary>
	[DataContract]
	public class ModbusReadDeviceIdentificationResponse : ModbusTransactionResponse
	{
		/// <summary>
		/// The read device id code from the corresponding request.<br/>
		/// See #ModbusReadDeviceIdentificationRequest#ReadDeviceIdCode
		/// for details.
		/// </summary>
		[DataMember(IsRequired = true)]
		public byte ReadDeviceIdCode { get; set; }

        /// <summary>
        /// See Modbus application protocol specification, chapter 6.21, table 13/14.
        /// </summary>
        [DataMember(IsRequired = true)]
        public byte ConformityLevel { get; set; }

        /// <summary>
        /// Indicates if more objects (than the one read) are available to read in the sever.
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool MoreFollows { get; set; }

        /// <summary>
        /// If MoreFollows is true this field indicates the next object id.
        /// </summary>
        [DataMember(IsRequired = true)]
        public byte NextObjectId { get; set; }

        /// <summary>
        /// Object count as reported by the device. It is stored separately and never checked
        /// against the length of the object list.
        /// </summary>
        [DataMember(IsRequired = true)]
        public byte NumberOfObjects { get; set; }

        /// <summary>
        /// Holds only the objects returned in this response; when MoreFollows is true, the rest
        /// need another request.
        /// </summary>
        [DataMember(IsRequired = true)]
        public FdtList<ModbusIdentificationObject> ModbusIdentificationObjects { get; set; }

        /// <summary>
        /// Empty constructor.
        /// </summary>
        public ModbusReadDeviceIdentificationResponse(){}

        /// <summary>
        /// Constructor initializing the properties.
        /// </summary>
        /// <param name="communicationReference"></param>
        /// <param name="readDeviceIdCode"></param>
        /// <param name="conformityLevel"></param>
        /// <param name="moreFollows"></param>
        /// <param name="nextObjectId"></param>
        /// <param name="numberOfObjects"></param>
        /// <param name="modbusIdentificationObjects"></param>
        public ModbusReadDeviceIdentificationResponse(Guid communicationReference, byte readDeviceIdCode, byte conformityLevel, bool moreFollows, byte nextObjectId, byte numberOfObjects, FdtList<ModbusIdentificationObject> modbusIdentificationObjects)
	    {
	        CommunicationReference = communicationReference;
	        ReadDeviceIdCode = readDeviceIdCode;
	        ConformityLevel = conformityLevel;
	        // When true, another request starting at NextObjectId fetches the remaining objects.
	        // Repeat until it is false.
	        MoreFollows = moreFollows;
	        // Meaningful only when MoreFollows is true; otherwise the spec sets it to 0.
	        NextObjectId = nextObjectId;
	        NumberOfObjects = numberOfObjects;
	        ModbusIdentificationObjects = modbusIdentificationObjects;
	    }
	}
}
