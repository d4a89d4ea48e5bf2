/*
 * Lists the Modbus services as named enumeration values with implicit numbering from zero in
 * declaration order, so inserting or reordering members shifts the integer value of every later
 * member.
 */
namespace Fdt.Communication.Modbus
{
    public enum ModbusServiceEnum
    {
        ReadCoils,
        ReadDiscreteInputs,
        ReadHoldingRegisters,
        ReadInputRegisters,
        WriteSingleCoil,
        WriteSingleRegister,
        ReadExceptionStatus,
        Diagnostics,
        GetCommEventCounter,
        GetCommEventLog,
        WriteMultipleCoils,
        WriteMultipleRegisters,
        ReportSlaveID,
        ReadFileRecord,
        WriteFileRecord,
        MaskWriteRegister,
        ReadWriteRegisters,
        ReadFifoQueue,
        EncapsulatedInterfaceTransport,
        ReadDeviceIdentification,
        PrivateModbus,
        UnconfirmedPrivateModbus
    }
}
