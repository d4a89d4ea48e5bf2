using System.Runtime.Serialization;

namespace Fdt.Communication.Modbus
{
	/// <summary>
	/// This Datatype is the request of a encapsulate
	/// interface transport transaction 
	/// </summary>
	[DataContract]
	public class ModbusEncapsulatedInterfaceTransportRequest : ModbusTransactionRequest
	{
		/// <summary>
		/// The MEI type of encapsulate interface transport transaction request
		/// </summary>
		[DataMember(IsRequired = true)]
		public byte MeiType { get; set; }

        /// <summary>
        /// The MEI data of encapsulate interface transport transaction request
        /// </summary>
        [DataMember(IsRequired = true)]
        public byte[] MeiData { get; set; }

        /// <summary>
        /// Empty constructor.
        /// </summary>
        public ModbusEncapsulatedInterfaceTransportRequest(){}

        /// <summary>
        /// Constructor initializing the properties.
        /// </summary>
        /// <param name="meiType"></param>
        /// <param name="meiData"></param>
        public ModbusEncapsulatedInterfaceTransportRequest(byte meiType, byte[] meiData)
        {
            // The MEI type selects how MeiData is read. Type 14 is the one Read Device
            // Identification uses, and that service also has its own request type.
            MeiType = meiType;
            // Stored by reference without copying. No length check is done.
            MeiData = meiData;
        }
	}
}
