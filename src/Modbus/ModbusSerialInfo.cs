using System;

namespace Fdt.Modbus
{
    /// <wiki display_always="true">
    /// It is the base class for Modbus serial protocol such as Modbus RTU.
    /// </wiki>
    public abstract class ModbusSerialInfo : ModbusInfo
    {
        private const string ProtocolIdString = "AE38F988-C9A3-41C1-A8D9-76A5F0890C7F";
        private static Guid _protocolGUID;

        /// <summary>
        /// Provides the unique serial Modbus protocol ID.
        /// </summary>
        public static Guid ProtocolId
        {
            get
            {
                // Guid.Empty marks the field as not yet parsed. The constant is parsed on first
                // access and the cached value is returned afterwards.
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
