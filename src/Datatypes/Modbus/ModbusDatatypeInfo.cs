/*
 * Describes a Modbus data item by its data area and length in bytes, with an optional IEC datatype
 * that, when present, overrides the default mapping used by the I/O signal description.
 */
using System.Runtime.Serialization;

namespace Fdt.Datatypes.Modbus
{
    [DataContract]
    public sealed class ModbusDatatypeInfo : FdtDatatype<ModbusDatatypeInfo>
    {
        [DataMember(IsRequired = true)]
        public ModbusDatatype Datatype { get; set; }
        [DataMember(IsRequired = true)]
        public uint ByteLength { get; set; }
        [DataMember(IsRequired = false)]
        public IECDatatype? IECDatatype { get; set; }

        public ModbusDatatypeInfo()
        {
        }

        public ModbusDatatypeInfo(ModbusDatatype datatype, uint byteLength)
        {
            Datatype = datatype;
            ByteLength = byteLength;
        }
    }
}
