using System.Runtime.Serialization;

namespace Fdt.Communication.Modbus
{
	/// <summary>
	/// This datatype represents the Modbus Read FiFo Queue
    /// transaction request.
	/// </summary>
	[DataContract]
	public class ModbusReadFiFoQueueRequest : ModbusTransactionRequest
	{
        /// <summary>
        /// The address of the FiFo pointer to read.<br/>
        /// See Modbus application protocol specification, chapter 6.18
        /// for details.
        /// </summary>
        [DataMember(IsRequired = true)]
        public ushort FifoPointerAddress { get; set; }

        /// <summary>
        /// Empty constructor.
        /// </summary>
        public ModbusReadFiFoQueueRequest(){}

        /// <summary>
        /// Constructor initializing the properties
        /// </summary>
        /// <param name="fifoPointerAddress"></param>
        public ModbusReadFiFoQueueRequest(ushort fifoPointerAddress)
        {
            // Address of the queue's count register. The spec returns the count first, then up to
            // 31 queued values.
            FifoPointerAddress = fifoPointerAddress;
        }
	}
}
