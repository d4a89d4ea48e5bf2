using System;
using System.Runtime.Serialization;

namespace Fdt.Communication.Modbus
{
	/// <summary>
	/// This Datatype is the response of a encapsulate
	/// interface transport transaction 
	/// </summary>
	[DataContract]
	public class ModbusEncapsulatedInterfaceTransportResponse : ModbusTransactionResponse
	{
		/// <summary>
		/// The MEI type of encapsulate interface transport transaction response
		/// </summary>
		[DataMember(IsRequired = true)]
		public byte MeiType { get; set; }

        /// <summary>
        /// The MEI data of encapsulate interface transport transaction response
        /// </summary>
        [DataMember(IsRequired = true)]
        public byte[] MeiData { get; set; }

        /// <summary>
        /// Empty constructor.
        /// </summary>
        public ModbusEncapsulatedInterfaceTransportResponse(){}

        /// <summary>
        /// Constructor initializing the properties.
        /// </summary>
        /// <param name="communicationReference"></param>
        /// <param name="meiType"></param>
        /// <param name="meiData"></param>
        public ModbusEncapsulatedInterfaceTransportResponse(Guid communicationReference, byte meiType, byte[] meiData)
	    {
            // Identifies the connection the transaction ran on.
            CommunicationReference = communicationReference;
            // The spec expects this to echo the request's MEI type; nothing here enforces that.
            MeiType = meiType;
            // Raw MEI payload, stored by reference. Its layout depends on MeiType.
            MeiData = meiData;
	    }
	}
}
