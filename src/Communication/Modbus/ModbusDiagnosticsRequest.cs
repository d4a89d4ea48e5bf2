using System.Runtime.Serialization;

namespace Fdt.Communication.Modbus
{
	/// <summary>
	/// This datatype represents the Modbus Diagnostics
    /// transaction request.
	/// </summary>
	[DataContract]
	public class ModbusDiagnosticsRequest : ModbusTransactionRequest
	{
		/// <summary>
		/// See chapter 2.14 of the Modbus application 
		/// protocol specification for details.
		/// </summary>
		[DataMember(IsRequired = true)]
		public ushort DiagnosticsSubFct { get; set; }

        /// <summary>
        /// See section 2.14 of the Modbus application protocol specification for details.
        /// </summary>
        [DataMember(IsRequired = true)]
        public ushort[] DiagnosticsData { get; set; }

        /// <summary>
        /// Empty constructor.
        /// </summary>
        public ModbusDiagnosticsRequest(){}

        /// <summary>
        /// Constructor initializing the properties.
        /// </summary>
        /// <param name="diagnosticsSubFct"></param>
        /// <param name="diagnosticsData"></param>
        public ModbusDiagnosticsRequest(ushort diagnosticsSubFct, ushort[] diagnosticsData)
        {
            // The array is stored by reference, not copied, so later changes by the caller show up
            // in this request. A null array is accepted.
            DiagnosticsData = diagnosticsData;
            // 16-bit sub-function code that decides how the data words are read.
            DiagnosticsSubFct = diagnosticsSubFct;
        }
	}
}
