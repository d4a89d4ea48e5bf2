using System;
using System.Runtime.Serialization;

namespace Fdt.Communication.Modbus
{
	/// <summary>
	/// This datatype represents the Modbus Read Write Register
    /// transaction response.
	/// </summary>
	[DataContract]
	public class ModbusReadWriteRegistersResponse : ModbusTransactionResponse
	{
        /// <summary>
        /// The values read from the device.
        /// </summary>
        [DataMember(IsRequired = true)]
        public ushort[] ReadRegisterValues { get; set; }

        /// <summary>
        /// Empty constructor.
        /// </summary>
        public ModbusReadWriteRegistersResponse(){}

        /// <summary>
        /// Constructor initializing the properties.
        /// </summary>
        /// <param name="communicationReference"></param>
        /// <param name="readRegisterValues"></param>
        public ModbusReadWriteRegistersResponse(Guid communicationReference, ushort[] readRegisterValues)
	    {
	        CommunicationReference = communicationReference;
	        // Only the read part comes back, stored by reference. Since the write runs first,
	        // these values already reflect the written registers where the ranges overlap.
	        ReadRegisterValues = readRegisterValues;
	    }
	}
}
