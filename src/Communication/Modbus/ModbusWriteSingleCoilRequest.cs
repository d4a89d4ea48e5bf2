using System;
using System.Runtime.Serialization;

namespace Fdt.Communication.Modbus
{
	/// <summary>
	/// This datatype represents the Modbus Write Single Coil
    /// transaction request.
	/// </summary>
	[DataContract]
	public class ModbusWriteSingleCoilRequest : ModbusTransactionRequest
	{
        /// <summary>
        /// Address of the coil to write. The coil address range is
        /// 16 bit integer starting from 0.
        /// </summary>
        [DataMember(IsRequired = true)]
        public ushort OutputAddress { get; set; }

        /// <summary>
        /// Value of the coil. The coil can be either on (true)
        /// or off (false).
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool SingleCoilValue { get; set; }

        /// <summary>
        /// Empty constructor.
        /// </summary>
        public ModbusWriteSingleCoilRequest(){}

        /// <summary>
        /// Constructor initializing the properties.
        /// </summary>
        /// <param name="outputAddress"></param>
        /// <param name="singleCoilValue"></param>
        public ModbusWriteSingleCoilRequest(ushort outputAddress, bool singleCoilValue)
	    {
	        // Zero-based coil address; a ushort covers 0 to 65535.
	        OutputAddress = outputAddress;
	        // A bool, so only on or off can be expressed. On the wire the spec encodes on as
	        // 0xFF00 and off as 0x0000, and any other value is illegal.
	        SingleCoilValue = singleCoilValue;
	    }
	}
}
