using System;

namespace Fdt.Modbus
{
    /// <wiki display_always="true">
    /// It is the base class for Modbus serial protocol such as Modbus RTU.
    /// </wiki>
    public abstract class ModbusSerialInfo : ModbusInfo
    {
        /// <summary>
        /// Provides the unique serial Modbus protocol ID.
        /// </summary>
        public static Guid ProtocolId
        {
            get
            {
                if (_protocolGUID == Guid.Empty)
                {
                    _protocolGUID = new Guid(ProtocolIdString);
                }
                return _protocolGUID;
            }
        }

        protected ModbusSerialInfo()
        {
        }
    }

}
