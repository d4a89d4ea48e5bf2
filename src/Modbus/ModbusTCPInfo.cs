/*
 * Abstract base that adds a protocol identifier, parsed from a constant string and cached in a
 * static field shared by all subclasses.
 */
using System;


namespace Fdt.Modbus
{
    public abstract class ModbusTCPInfo : ModbusInfo
    {
        private const string ProtocolIdString = "96EE676B-D55B-448D-A511-AB1A791512C0";
        private static Guid _protocolGUID;

        public static Guid ProtocolId
        {
            get
            {
                if (_protocolGUID == Guid.Empty)
                {
                    // Parsed on the first read; later reads return the cached value.
                    _protocolGUID = new Guid(ProtocolIdString);
                }
                return _protocolGUID;
            }
        }

        protected ModbusTCPInfo()
            : base()
        {
        }

    }
}
