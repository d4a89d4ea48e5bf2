/*
 * Names the four Modbus data areas with fixed integer values zero through three, serialized by
 * member name.
 */
using System.Runtime.Serialization;

namespace Fdt.Datatypes.Modbus
{
    [DataContract]
    public enum ModbusDatatype
    {
        [EnumMember]
        Coil = 0,
        [EnumMember]
        DiscreteInput = 1,
        [EnumMember]
        HoldingRegister = 2,
        [EnumMember]
        InputRegister = 3
    }
}
