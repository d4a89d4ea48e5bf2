using System;
using System.Runtime.Serialization;

namespace Fdt.Communication.Modbus
{
	/// <summary>
	/// This datatype represents the Modbus Get Comm Event Counter
    /// transaction response.
	/// </summary>
	[DataContract]
	public class ModbusGetCommEventCounterResponse : ModbusTransactionResponse
	{
		/// <summary>
		/// See Modbus application protocol specification, chapter 6.11.
		/// </summary>
		[DataMember(IsRequired = true)]
		public ushort CommStatus { get; set; }

        /// <summary>
        /// See Modbus application protocol specification, chapter 6.11.
        /// </summary>
        [DataMember(IsRequired = true)]
        public ushort EventCount { get; set; }

        /// <summary>
        /// Empty contructor.
        /// </summary>
        public ModbusGetCommEventCounterResponse(){}

        /// <summary>
        /// Constructor initializing the properties.
        /// </summary>
        /// <param name="communicationReference"></param>
        /// <param name="commStatus"></param>
        /// <param name="eventCount"></param>
	    public ModbusGetCommEventCounterResponse(Guid communicationReference, ushort commStatus, ushort eventCount)
	    {
	        CommunicationReference = communicationReference;
	        // Per the spec this is 0xFFFF while a previous program command is still being
	        // processed, and 0 otherwise.
	        CommStatus = commStatus;
	        // Counts successful message completions. It is held in 16 bits, so its range is 0 to
	        // 65535.
	        EventCount = eventCount;
	    }
	}
}
