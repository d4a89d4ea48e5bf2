using System;
using System.Runtime.Serialization;

namespace Fdt.Communication.Modbus
{
	/// <summary>
	/// This datatype represents the Modbus Illegal Function response
	/// </summary>
	[DataContract]
	public class ModbusExceptionResponse : ModbusTransactionResponse
	{
		/// <summary>
		/// Function code received in the PDU with a value reflecting the current state of the client
		/// </summary>
		[DataMember(IsRequired = true)]
		public ModbusServiceEnum ModbusService { get; set; }

        /// <summary>
        /// Exception code.<br/>
        /// See Modbus application protocol specification, chapter 7
        /// </summary>
        [DataMember(IsRequired = true)]
        public byte ModbusExceptionCode { get; set; }

        /// <summary>
        /// Empty constructor.
        /// </summary>
        public ModbusExceptionResponse(){}

        /// <summary>
        /// Constructor initializing the properties.
        /// </summary>
        /// <param name="communicationRef"></param>
        /// <param name="modbusService"></param>
        /// <param name="modbusExceptionCode"></param>
        public ModbusExceptionResponse(Guid communicationRef, ModbusServiceEnum modbusService, byte modbusExceptionCode)
        {
            CommunicationReference = communicationRef;
            // Names the service that failed, so the caller can tell which request produced this
            // exception.
            ModbusService = modbusService;
            // Exception code from chapter 7 of the spec, for example 1 for an illegal function or
            // 2 for an illegal data address. It is stored without a range check.
            ModbusExceptionCode = modbusExceptionCode;
        }
	}
}
