using System;
using System.Runtime.Serialization;

namespace Fdt.Communication.Modbus
{
	/// <summary>
	/// This datatype represents the Modbus Report Slave ID
    /// transaction response.
	/// </summary>
	[DataContract]
	public class ModbusReportSlaveIDResponse : ModbusTransactionResponse
	{
        /// <summary>
        /// Data of the slave ID.
        /// Their meaning is vendor specific.<br/>
        /// See Modbus application protocol specification, chapter 6.13 for details.
        /// </summary>
        [DataMember(IsRequired = true)]
        public byte[] Data { get; set; }

        /// <summary>
        /// Empty constructor.
        /// </summary>
        public ModbusReportSlaveIDResponse(){}

        /// <summary>
        /// Constructor initializing the properties.
        /// </summary>
        /// <param name="communicationReference"></param>
        /// <param name="data"></param>
        public ModbusReportSlaveIDResponse(Guid communicationReference, byte[] data)
        {
            CommunicationReference = communicationReference;
            // Raw vendor-specific bytes, stored by reference without copying. Nothing is parsed
            // here, so the caller must decode them for the specific device.
            Data = data;
        }
	}
}
