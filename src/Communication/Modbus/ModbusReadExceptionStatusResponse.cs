using System;
using System.Runtime.Serialization;

namespace Fdt.Communication.Modbus
{
	/// <summary>
	/// This datatype represents the Modbus Read Exception Status
    /// transaction response.
	/// </summary>
	[DataContract]
	public class ModbusReadExceptionStatusResponse : ModbusTransactionResponse
	{
        /// <summary>
        /// Eight exception status outputs in the server.
        /// </summary>
        [DataMember(IsRequired = true)]
        public byte ExceptionStatus { get; set; }

        /// <summary>
        /// Empty constructor.
        /// </summary>
        public ModbusReadExceptionStatusResponse(){}

        /// <summary>
        /// Constructor initializing the properties.
        /// </summary>
        /// <param name="communicationReference"></param>
        /// <param name="exceptionStatus"></param>
        public ModbusReadExceptionStatusResponse(Guid communicationReference, byte exceptionStatus)
        {
            CommunicationReference = communicationReference;
            // Eight outputs packed one bit each into this byte, so values span 0 to 255. What each
            // bit means is device specific.
            ExceptionStatus = exceptionStatus;
        }
	}
}
