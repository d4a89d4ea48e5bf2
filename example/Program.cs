/*
 * Runs a network-free round trip through the Modbus transformers. It turns FDT 1.2.1 XML connect
 * requests for TCP and Serial into request objects and prints their addresses. It then writes a
 * ReadHoldingRegisters request as XML and parses a matching response. Last, it builds a TCP DTM
 * parameter document from a filled address and reads it back.
 */
using System;
using System.Collections.Generic;
using Fdt.Communication.Modbus;
using Fdt.Dtm.Network;
using Fdt.Dtm.Network.Modbus;
using Fdt.Transformers.Modbus;
using Fdt.Transformers.ModbusSerial;
using Fdt.Transformers.ModbusTcp;

namespace Fdt.Modbus.Example
{
    /// <summary>
    /// Plays the FDT frame (host) that loads the Modbus transformers: turns FDT 1.2.1 XML into FDT 2 objects and back.
    /// It touches no network.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Opens the FDT root element and declares its default, fdt and mb namespaces. Each XML
        /// string below adds its body and a closing &lt;/FDT&gt;, so the fdt: and mb: prefixes
        /// resolve.
        /// </summary>
        private const string Head = "<FDT xmlns=\"x-schema:FDTModbusCommunicationSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\" xmlns:mb=\"x-schema:FDTModbusAddressSchema.xml\">";

        public static void Main()
        {
            var tcp = new ModbusTcpFdtCommunicationSchemaTransformer();
            var serial = new ModbusSerialFdtCommunicationSchemaTransformer();
            string systemTag = Guid.NewGuid().ToString();
            var tcpProtocol = new List<Guid> { ModbusTCPInfo.ProtocolId };

            // Both casts assume the transformer returns a ModbusConnectRequest whose Address is
            // the TCP address type. Any other type throws InvalidCastException.
            var tcpRequest = (ModbusConnectRequest)tcp.CreateConnectRequestFromXml(
                Head + "<ConnectRequest fdt:systemTag=\"Pump\"><mb:ModbusTCP tcpAddress=\"127.0.0.1\" tcpPort=\"502\" slaveAddress=\"1\"/></ConnectRequest></FDT>",
                null, systemTag, tcpProtocol);
            var tcpAddress = (ModbusDeviceTcpAddress)tcpRequest.Address;
            Console.WriteLine($"Modbus TCP connect request: {tcpAddress.TcpAddress}, port {tcpAddress.TcpPort}, slave {tcpAddress.SlaveAddress}");

            var serialRequest = (ModbusConnectRequest)serial.CreateConnectRequestFromXml(
                Head + "<ConnectRequest fdt:systemTag=\"Valve\"><mb:ModbusSerial slaveAddress=\"17\"/></ConnectRequest></FDT>",
                null, systemTag, new List<Guid> { ModbusSerialInfo.ProtocolId });
            Console.WriteLine($"Modbus Serial connect request: slave {((ModbusDeviceSerialAddress)serialRequest.Address).SlaveAddress}");

            // The same GUID goes into the request and into the response's communicationReference
            // attribute, which ties the two together.
            Guid reference = Guid.NewGuid();
            Console.WriteLine("ReadHoldingRegisters request:");
            Console.WriteLine(tcp.CreateTransactionRequestXml(new ModbusReadHoldingRegistersRequest(100, 3), reference));
            var response = (ModbusReadHoldingRegistersResponse)tcp.CreateTransactionResponseFromXml(
                Head + $"<ReadHoldingRegistersRsp communicationReference=\"{reference}\" registerValues=\"000a00ff1234\"/></FDT>");
            Console.WriteLine("ReadHoldingRegisters response registers: " + string.Join(", ", response.RegisterValues));

            var dtm = new ModbusTcpDtmParameterSchemaTransformer();
            // The address is filled in place through element 0, which the cast requires to be a
            // DeviceAddress<ModbusDeviceTcpAddress>.
            AddressInfo addressInfo = ModbusDtmParameterSchemaTransformer.CreateAddressInfo(ModbusTCPInfo.ProtocolId);
            var address = ((DeviceAddress<ModbusDeviceTcpAddress>)addressInfo.DeviceAddresses[0]).ProtocolSpecificDeviceAddress;
            address.TcpAddress = "127.0.0.1";
            address.TcpPort = 502;
            address.SlaveAddress = 1;
            string document = dtm.CreateParameterDocument(addressInfo, null, null, null, "Pump", tcpProtocol);

            AddressInfo readAddressInfo = null;
            NetworkDataInfo networkDataInfo = null;
            // Both ref locals start as null, and the call fills them. The out value is discarded.
            // The print below shows whether the address survived the round trip.
            dtm.ReadParameterDocument(document, ref readAddressInfo, ref networkDataInfo, out _);
            var readAddress = ((DeviceAddress<ModbusDeviceTcpAddress>)readAddressInfo.DeviceAddresses[0]).ProtocolSpecificDeviceAddress;
            Console.WriteLine($"DTM parameter document read back: {readAddress.TcpAddress}, port {readAddress.TcpPort}, slave {readAddress.SlaveAddress}");
        }
    }
}
