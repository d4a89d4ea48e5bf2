using System;
using System.Runtime.Serialization;

namespace Fdt.Communication.Modbus
{
	/// <summary>
	/// This datatype represents the Modbus Diagnostics
    /// transaction response.
	/// </summary>
	[DataContract]
	public class ModbusDiagnosticsResponse : ModbusTransactionResponse
	{
        /// <summary>
        /// See wording of Diagnostics request. <seealso cref="ModbusDiagnosticsRequest"/>
        /// </summary>
        [DataMember(IsRequired = true)]
        public ushort DiagnosticsSubFct { get; set; }

        /// <summary>
        /// See wording of Diagnostics request. <seealso cref="ModbusDiagnosticsRequest"/>
        /// </summary>
        [DataMember(IsRequired = true)]
        public ushort[] DiagnosticsData { get; set; }

        /// <summary>
        /// Empty constructor.
        /// </summary>
        public ModbusDiagnosticsResponse(){}

        /// <summary>
        /// Constructor initializing the properties.
        /// </summary>
        /// <param name="communicationReference"></param>
        /// <param name="diagnosticsSubFct"></param>
        /// <param name="diagnosticsData"></param>
	    public ModbusDiagnosticsResponse(Guid communicationReference, ushort diagnosticsSubFct, ushort[] diagnosticsData)
	    {
	        // Identifies the connection this response belongs to.
	        CommunicationReference = communicationReference;
	        // Stored by reference, not copied. For sub-function 0 the spec echoes the request data
	        // back unchanged.
	        DiagnosticsData = diagnosticsData;
	        // The spec echoes the request's sub-function here, but no check ties the two together.
	        DiagnosticsSubFct = diagnosticsSubFct;
	    }
	}
}
