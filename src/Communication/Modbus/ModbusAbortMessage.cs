using System;
using System.Runtime.Serialization;

namespace Fdt.Communication.Modbus
{
	/// <summary>
	/// Abort message for modbus communication.
	/// </summary>
	[DataContract]
	public class ModbusAbortMessage : AbortMessage
	{
        /// <summary>
        /// Empty constructor.
        /// </summary>
        public ModbusAbortMessage(){}

		/// <summary>
		/// Constructor initializing the properties.
		/// </summary>
		/// <param name="communicationRef"></param>
        /// <param name="details"></param>
		public ModbusAbortMessage(Guid communicationRef, FdtList<AbortDetails> details)
		{
			// Sets the inherited AbortMessage properties. The details list is stored by reference
			// and is not copied.
			CommunicationReference = communicationRef;
			Details = details;
		}
	}
}
