using System;
using System.Runtime.Serialization;
using Fdt.Dtm.Network.Modbus;

namespace Fdt.Communication.Modbus
{
	/// <summary>
	/// This Datatype is the answer of a connect 
	/// operation on Modbus communication interface
	/// </summary>
	[DataContract]
    [KnownType(typeof(ModbusDeviceTcpAddress))]
    [KnownType(typeof(ModbusDeviceSerialAddress))]
	public class ModbusConnectResponse : ConnectResponse
	{
		/// <summary>
		/// Modbus device address
		/// </summary>
		[DataMember(IsRequired = true)]
		public ModbusDeviceAddress Address { get; set; }

        /// <summary>
        /// Empty constructor.
        /// </summary>
        public ModbusConnectResponse(){}

        /// <summary>
        /// Constructor initializing the properties.
        /// </summary>
        /// <param name="communicationRef"></param>
		/// <param name="address"></param>
        public ModbusConnectResponse(Guid communicationRef, ModbusDeviceAddress address)
        {
            // Sets the inherited CommunicationReference, the same member that the disconnect and
            // transaction messages in this namespace carry.
            CommunicationReference = communicationRef;
            // Stored as given. Only the TCP and serial address subtypes are registered as known
            // types for serialization.
            Address = address;
        }
	}
}
