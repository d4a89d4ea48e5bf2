using System.Runtime.Serialization;

namespace Fdt.Communication.Modbus
{
	/// <summary>
	/// This datatype represents the Modbus Mask Write Register
    /// transaction request.
	/// </summary>
	[DataContract]
	public class ModbusMaskWriteRegisterRequest : ModbusTransactionRequest
	{
		/// <summary>
		/// Defines the register to write. The register number range is
		/// 16 bit integer starting from 0.
		/// </summary>
		[DataMember(IsRequired = true)]
		public ushort ReferenceAddress { get; set; }

        /// <summary>
        /// 16 bit mask used to manipulate the register.<br/>
        /// See Modbus application protocol specification 
        /// for details.
        /// </summary>
        [DataMember(IsRequired = true)]
        public ushort AndMask { get; set; }

        /// <summary>
        /// 16 bit mask used to manipulate the register.<br/>
        /// See Modbus application protocol specification 
        /// for details.
        /// </summary>
        [DataMember(IsRequired = true)]
        public ushort OrMask { get; set; }

        /// <summary>
        /// Empty constructor.
        /// </summary>
        public ModbusMaskWriteRegisterRequest(){}

        /// <summary>
        /// Constructor initializing the properties.
        /// </summary>
        /// <param name="referenceAddress"></param>
        /// <param name="andMask"></param>
        /// <param name="orMask"></param>
	    public ModbusMaskWriteRegisterRequest(ushort referenceAddress, ushort andMask, ushort orMask)
	    {
	        ReferenceAddress = referenceAddress;
	        // Per the spec the register becomes (current AND AndMask) OR (OrMask AND NOT AndMask),
	        // so bits set in AndMask keep their value.
	        AndMask = andMask;
	        // Example: current 0x0012, AndMask 0x00F2 and OrMask 0x0025 give 0x0017.
	        OrMask = orMask;
	    }
	}
}
