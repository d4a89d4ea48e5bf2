/*
 * Serializable request holding the target address and the 16-bit value for a single-register
 * write.
 */
using System.Runtime.Serialization;

namespace Fdt.Communication.Modbus
{
    [DataContract]
    public class ModbusWriteSingleRegisterRequest : ModbusTransactionRequest
    {
        /// <summary>
        /// IsRequired makes the data contract serializer reject an incoming message that omits this
        /// member instead of leaving it at zero.
        /// </summary>
        [DataMember(IsRequired = true)]
        public ushort OutputAddress { get; set; }

        [DataMember(IsRequired = true)]
        public ushort SingleRegister { get; set; }

        public ModbusWriteSingleRegisterRequest()
        {
        }

        public ModbusWriteSingleRegisterRequest(ushort outputAddress, ushort singleRegister)
        {
            this.OutputAddress = outputAddress;
            this.SingleRegister = singleRegister;
        }
    }
}
