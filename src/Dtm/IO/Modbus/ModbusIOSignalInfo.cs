/*
 * Describes one Modbus I/O signal: its data item, start address and quantity, plus optional bit
 * placement and access flags, all carried through data contract serialization. The signal's IEC
 * datatype is resolved on demand from the data item, preferring an explicit IEC datatype over a
 * default derived from the data area.
 */
using System.Runtime.Serialization;
using Fdt.Datatypes;
using Fdt.Datatypes.Modbus;
using Fdt.Dtm.IO;

namespace Fdt.Dtm.IO.Modbus
{
    [DataContract]
    public sealed class ModbusIOSignalInfo : ProtocolIOSignalInfo
    {
        [DataMember(IsRequired = true)]
        public ModbusDatatypeInfo ModbusDatatypeInfo { get; set; }
        [DataMember(IsRequired = true)]
        public int Address { get; set; }
        [DataMember(IsRequired = true)]
        public int Quantity { get; set; }
        [DataMember(IsRequired = false)]
        public int BitPosition { get; set; }
        [DataMember(IsRequired = false)]
        public int? BitLength { get; set; }
        [DataMember(IsRequired = false)]
        public bool? ReadAccess { get; set; }
        [DataMember(IsRequired = false)]
        public bool? WriteAccess { get; set; }

        public ModbusIOSignalInfo()
        {
        }

        public ModbusIOSignalInfo(ModbusDatatypeInfo modbusDatatype, int address, int quantity)
        {
            ModbusDatatypeInfo = modbusDatatype;
            Address = address;
            Quantity = quantity;
        }

        protected override IECDatatype GetIECDatatype()
        {
            // A missing data item is reported as a verification failure rather than a null
            // dereference, since the type cannot be derived without it.
            if (ModbusDatatypeInfo == null)
            {
                throw new VerifyException($"{nameof(ModbusDatatypeInfo)} property is marked as required but is null");
            }
            if (ModbusDatatypeInfo.IECDatatype.HasValue)
            {
                return ModbusDatatypeInfo.IECDatatype.Value;
            }

            // Defaults: bit areas (coils, discrete inputs) map to BOOL and register areas map to
            // UINT; for example a HoldingRegister item with no IEC datatype set resolves to UINT.
            switch (ModbusDatatypeInfo.Datatype)
            {
                case ModbusDatatype.Coil:
                    return IECDatatype.BOOL;
                case ModbusDatatype.DiscreteInput:
                    return IECDatatype.BOOL;
                case ModbusDatatype.HoldingRegister:
                    return IECDatatype.UINT;
                case ModbusDatatype.InputRegister:
                    return IECDatatype.UINT;
                // Reached only by an integer cast to ModbusDatatype outside the four named values.
                default:
                    throw new VerifyException($"{nameof(ModbusDatatypeInfo)} property can not be mapped to IEC datatype");
            }
        }
    }
}
