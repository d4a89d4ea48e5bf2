/*
 * Reply to a single-register write; it adds no data of its own, and its second constructor only
 * fills the inherited CommunicationReference property.
 */
using System;
using System.Runtime.Serialization;

namespace Fdt.Communication.Modbus
{
    [DataContract]
    public class ModbusWriteSingleRegisterResponse : ModbusTransactionResponse
    {
        #region Constructor

        public ModbusWriteSingleRegisterResponse()
        {
        }

        public ModbusWriteSingleRegisterResponse(Guid communicationReference)
        {
            this.CommunicationReference = communicationReference;
        }

        #endregion Constructor
    }
}
