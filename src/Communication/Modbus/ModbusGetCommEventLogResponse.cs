using System;
using System.Runtime.Serialization;

namespace Fdt.Communication.Modbus
{
	/// <summary>
	/// This datatype represents the Modbus Get Comm Event Log
    /// transaction response.
	/// </summary>
	[DataContract]
	public class ModbusGetCommEventLogResponse : ModbusTransactionResponse
	{
		/// <summary>
		/// See Modbus application protocol specification, chapter 6.12.
		/// </summary>
		[DataMember(IsRequired = true)]
		public ushort CommStatus { get; set; }

        /// <summary>
        /// See Modbus application protocol specification, chapter 6.12.
        /// </summary>
        [DataMember(IsRequired = true)]
        public ushort EventCount { get; set; }

        /// <summary>
        /// See Modbus application protocol specification, chapter 6.12.
        /// </summary>
        [DataMember(IsRequired = true)]
        public ushort MessageCount { get; set; }

        /// <summary>
        /// See Modbus application protocol specification, chapter 6.12.
        /// </summary>
        [DataMember(IsRequired = false)]
        public byte[] Events { get; set; }

        /// <summary>
        /// Empty contructor.
        /// </summary>
        public ModbusGetCommEventLogResponse(){}

        /// <summary>
        /// Constructor initializing the properties.
        /// </summary>
        /// <param name="communicationReference"></param>
        /// <param name="commStatus"></param>
        /// <param name="eventCount"></param>
        /// <param name="messageCount"></param>
        /// <param name="events"></param>
        public ModbusGetCommEventLogResponse(Guid communicationReference, ushort commStatus, ushort eventCount, ushort messageCount, byte[] events)
	    {
	        CommunicationReference = communicationReference;
	        // Same meaning as in the event counter response: 0xFFFF while busy, 0 otherwise.
	        CommStatus = commStatus;
	        // The same counter that Get Comm Event Counter returns.
	        EventCount = eventCount;
	        // Messages processed since the last restart, counter clear or power-up. This is
	        // distinct from EventCount.
	        MessageCount = messageCount;
	        // The only optional member, so a reply without events still deserializes and Events
	        // stays null. Stored by reference; per the spec there are at most 64 bytes, most
	        // recent first.
	        Events = events;
	    }
	}
}
