using System;


namespace Fdt.Modbus
{
    public abstract class ModbusTCPInfo : ModbusInfo
    {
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

        protected ModbusTCPInfo()
            : base()
        {
        }

    }
}
