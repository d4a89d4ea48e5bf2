using System.Runtime.Serialization;

namespace Fdt.Communication.Modbus
{
	/// <summary>
	/// This Datatype is the request of an unconfirmed private
	/// transaction 
	/// </summary>
	[DataContract]
	public class ModbusUnconfirmedPrivateRequest : ModbusTransactionRequest
	{
		/// <summary>
		/// Content of the unconfirmed private Request
		/// </summary>
		[DataMember(IsRequired = true)]
		public byte[] PrivateRequest { get; set; }

        /// <summary>
        /// Empty constructor.
        /// </summary>
        public ModbusUnconfirmedPrivateRequest(){}

        /// <summary>
        /// Constructor initializing the properties.
        /// </summary>
        /// <param name="privateRequest"></param>
	    public ModbusUnconfirmedPrivateRequest(byte[] privateRequest)
        {
            // Opaque bytes stored by reference, with no length or content check. The matching
            // response carries no data, so no device reply content is returned.
            PrivateRequest = privateRequest;
        }
	}
}
