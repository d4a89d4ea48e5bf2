using System;
using System.Runtime.Serialization;

namespace Fdt.Communication.Modbus
{
	/// <summary>
	/// This datatype represents the Modbus Read Input Registers response
	/// </summary>
	[DataContract]
	public class ModbusReadInputRegistersResponse : ModbusTransactionResponse
	{
        /// <summary>
        /// Values of input registers read from the device.
        /// </summary>
        [DataMember(IsRequired = true)]
        public ushort[] RegisterValues { get; set; }

        /// <summary>
        /// Empty constructor.
        /// </summary>
        public ModbusReadInputRegistersResponse(){}

        /// <summary>
        /// Constructor initializing the properties.
        /// </summary>
        /// <param name="communicationReference"></param>
        /// <param name="registerValues"></param>
        public ModbusReadInputRegistersResponse(Guid communicationReference, ushort[] registerValues)
        {
            CommunicationReference = communicationReference;
            // Stored by reference. Element i holds register StartAddress + i of the request, so
            // the length should equal the requested Quantity.
            RegisterValues = registerValues;
        }
	}
}
