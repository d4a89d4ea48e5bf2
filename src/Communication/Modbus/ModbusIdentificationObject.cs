using System.Runtime.Serialization;

namespace Fdt.Communication.Modbus
{
    /// <summary>
    /// Datatype containing a Modbus identification object.
    /// <br/><br/>
    /// This datatype is used for the#
    /// <see cref="ModbusReadDeviceIdentificationResponse"/>
    /// </summary>
    [DataContract]
    public class ModbusIdentificationObject : FdtDatatype<ModbusIdentificationObject>
    {
        /// <summary>
        /// The unique object identifier.<br/>
        /// See Modbus application protocol 
        /// specification, Chapter 6.21, table 14/15 for details.
        /// </summary>
        [DataMember(IsRequired = true)]
        public byte ObjectId { get; set; }

        /// <summary>
        /// The object value.<br/>
        /// See Modbus application protocol 
        /// specification, Chapter 6.21, table 14/15 for details.
        /// </summary>
        [DataMember(IsRequired = true)]
        public byte[] ObjectValue { get; set; }

        /// <summary>
        /// Empty constructor.
        /// </summary>
        public ModbusIdentificationObject(){}

        /// <summary>
        /// Constructor initializing the properties.
        /// </summary>
        /// <param name="objectId"></param>
        /// <param name="objectValue"></param>
        public ModbusIdentificationObject(byte objectId, byte[] objectValue)
	    {
	        // The value bytes are stored as given, without any decoding. How they are read depends
	        // on ObjectId, so keep the two together when building or changing an object.
	        ObjectId = objectId;
	        ObjectValue = objectValue;
	    }
    }
}
