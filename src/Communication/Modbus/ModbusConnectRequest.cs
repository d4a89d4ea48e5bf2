using System;
using System.Runtime.Serialization;
using Fdt.Dtm.Network.Modbus;

namespace Fdt.Communication.Modbus
{
	/// <summary>
	/// This Datatype is the request of a connect 
	/// operation on Modbus communication interface
	/// </summary>
	[DataContract]
	[KnownType(typeof (ModbusDeviceTcpAddress))]
	[KnownType(typeof (ModbusDeviceSerialAddress))]
	public class ModbusConnectRequest : ConnectRequest
	{
		/// <summary>
		/// Modbus device address
		/// </summary>
		[DataMember(IsRequired = true)]
		public ModbusDeviceAddress Address { get; set; }


		/// <summary>
		/// ProtocolId returns this value directly, so the two never differ; it must be set before
		/// ProtocolId is read.
		/// </summary>
		[DataMember(IsRequired = true)]
		public Guid BusProtocolId { get; set; }

		/// <summary>
		/// Specifies the protocol identifier of the connect object
		/// </summary>
		public override Guid ProtocolId
		{
			get { return BusProtocolId; }
		}

        /// <summary>
        /// Empty contructor.
        /// </summary>
        public ModbusConnectRequest(){}

        /// <summary>
        /// Constructor initializing the properties.
        /// </summary>
        /// <param name="dtmSystemTag"></param>
        /// <param name="busProtocolId"></param>
		/// <param name="address"></param>
		public ModbusConnectRequest(Guid dtmSystemTag, Guid busProtocolId, ModbusDeviceAddress address)
		{
			// DtmSystemTag is inherited. All three values are stored as given, and nothing here
			// rejects a null address.
			DtmSystemTag = dtmSystemTag;
			BusProtocolId = busProtocolId;
			Address = address;
		}
	}
}
