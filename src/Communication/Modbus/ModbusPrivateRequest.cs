using System.Runtime.Serialization;

namespace Fdt.Communication.Modbus
{
	/// <summary>
	/// This Datatype is the request of a private
	/// transaction 
	/// </summary>
	[DataContract]
	public class ModbusPrivateRequest : ModbusTransactionRequest
	{
		/// <summary>
		/// Content of the private Request
		/// </summary>
		[DataMember(IsRequired = true)]
		public byte[] PrivateRequest { get; set; }

        /// <summary>
        /// Empty constructor.
        /// </summary>
        public ModbusPrivateRequest(){}

        /// <summary>
        /// Constructor initializing the properties.
        /// </summary>
        /// <param name="privateRequest"></param>
	    public ModbusPrivateRequest(byte[] privateRequest)
        {
            // Opaque bytes stored by reference, not copied. No layout or length is checked here,
            // and a null array is accepted.
            PrivateRequest = privateRequest;
        }
	}
}
