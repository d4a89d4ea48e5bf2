using System.Runtime.Serialization;

namespace Fdt.Communication.Modbus
{
	/// <summary>
	/// This datatype represents the Modbus Read Write Register
    /// transaction request.
	/// </summary>
	[DataContract]
	public class ModbusReadWriteRegistersRequest : ModbusTransactionRequest
	{
        /// <summary>
        /// Start address for the reading.
        /// Reading address range is 16 bit integer starting from 0.
        /// </summary>
        [DataMember(IsRequired = true)]
        public ushort ReadStartAddress { get; set; }

        /// <summary>
        /// Number of registers to read.
        /// </summary>
        [DataMember(IsRequired = true)]
        public ushort ReadQuantity { get; set; }

        /// <summary>
        /// Start address for writing.
        /// Writing address range is 16 bit integer starting from 0.
        /// </summary>
        [DataMember(IsRequired = true)]
        public ushort WriteStartAddress { get; set; }

        /// <summary>
        /// The register values to write.
        /// </summary>
        [DataMember(IsRequired = true)]
        public ushort[] WriteRegisterValues { get; set; }

        /// <summary>
        /// Empty constructor.
        /// </summary>
        public ModbusReadWriteRegistersRequest(){}

        /// <summary>
        /// Constructor initializing the properties.
        /// </summary>
        /// <param name="readStartAddress"></param>
        /// <param name="readQuantity"></param>
        /// <param name="writeStartAddress"></param>
        /// <param name="writeRegisterValues"></param>
        public ModbusReadWriteRegistersRequest(ushort readStartAddress, ushort readQuantity, ushort writeStartAddress, ushort[] writeRegisterValues)
	    {
	        ReadStartAddress = readStartAddress;
	        // The spec allows 1 to 125 registers to read.
	        ReadQuantity = readQuantity;
	        // Per the spec the write is done before the read, so overlapping ranges read back the
	        // newly written values.
	        WriteStartAddress = writeStartAddress;
	        // No separate count exists, so the array length is the write quantity; the spec allows
	        // 1 to 121 values. Stored by reference.
	        WriteRegisterValues = writeRegisterValues;
	    }
	}
}
