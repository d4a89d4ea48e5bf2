/*
 * Holds string identifiers for Modbus physical layers and turns them into PhysicalLayer objects.
 * The public constants are GUID strings. Each static factory parses one of them with new Guid and
 * passes the result, along with the constant's identifier written out as a string, to the
 * PhysicalLayer constructor. No state is shared and call order does not matter, because the class
 * has only constants and static methods. A small group of internal string constants sits beside
 * the ids and is visible only inside this assembly.
 */
using System;

namespace Fdt.Modbus
{
    /// <summary>
    /// Abstract, with only const and static members, so it is never instantiated and callers reach
    /// everything through the type name. Public const values are copied into each calling assembly
    /// at compile time, so a changed id reaches other assemblies only after they are rebuilt.
    /// </summary>
    public abstract class ModbusInfo
    {
        #region internal constants

        /// <summary>
        /// These internal keys can be read anywhere in this assembly but not outside it; as
        /// constants their text is inlined at every use, so one rebuild carries a spelling change
        /// to every use in the assembly.
        /// </summary>
        internal const string ManufacturerId = "Vendor Name";
        internal const string DeviceTypeCode = "Product Code";
        /// <summary>
        /// Values containing spaces are kept exactly as written and nothing in this class trims or
        /// normalises them, so any comparison against them with string equality must match case and
        /// spacing.
        /// </summary>
        internal const string SoftwareRevision = "Major Minor Revision";
        internal const string ProductName = "Product Name";
        internal const string ModelName = "Model Name";
        internal const string VendorUrl = "Vendor URL";
        internal const string UserApplicationName = "User Application Name";

        #endregion internal constants

        /// <summary>
        /// Id for the 10Base-T Modbus physical layer.
        /// </summary>
        public const string PhysicalLayerId10BaseT = "307DD808-C010-11DB-90E7-0002B3ECDCBE";

        /// <summary>
        /// Id for the 10Base-TX-HD Modbus physical layer.
        /// </summary>
        public const string PhysicalLayerId10BaseTXHD = "307DD809-C010-11DB-90E7-0002B3ECDCBE";

        /// <summary>
        /// Id for the 10Base-TX-FD Modbus physical layer.
        /// </summary>
        public const string PhysicalLayerId10BaseTXFD = "307DD80A-C010-11DB-90E7-0002B3ECDCBE";

        /// <summary>
        /// Id for the 10Base-FL-HD Modbus physical layer.
        /// </summary>
        public const string PhysicalLayerId10BaseFLHD = "307DD80B-C010-11DB-90E7-0002B3ECDCBE";

        /// <summary>
        /// Id for the 10Base-FL-FD Modbus physical layer.
        /// </summary>
        public const string PhysicalLayerId10BaseFLFD = "307DD80C-C010-11DB-90E7-0002B3ECDCBE";

        /// <summary>
        /// Id for the 10Base-FX-HD Modbus physical layer.
        /// </summary>
        public const string PhysicalLayerId10BaseFXHD = "307DD80D-C010-11DB-90E7-0002B3ECDCBE";

        /// <summary>
        /// Id for the 10Base-FX-FD Modbus physical layer.
        /// </summary>
        public const string PhysicalLayerId10BaseFXFD = "307DD80E-C010-11DB-90E7-0002B3ECDCBE";

        /// <summary>
        /// Id for the 100Base-TX-HD Modbus physical layer.
        /// </summary>
        public const string PhysicalLayerId100BaseTXHD = "307DD80F-C010-11DB-90E7-0002B3ECDCBE";

        /// <summary>
        /// Id for the 100Base-TX-FD Modbus physical layer.
        /// </summary>
        public const string PhysicalLayerId100BaseTXFD = "307DD810-C010-11DB-90E7-0002B3ECDCBE";

        /// <summary>
        /// Id for the 100Base-FX-HD Modbus physical layer.
        /// </summary>
        public const string PhysicalLayerId100BaseFXHD = "307DD811-C010-11DB-90E7-0002B3ECDCBE";

        /// <summary>
        /// Id for the 100Base-FX-FD Modbus physical layer.
        /// </summary>
        public const string PhysicalLayerId100BaseFXFD = "307DD812-C010-11DB-90E7-0002B3ECDCBE";

        /// <summary>
        /// Id for the 100Base-LX10 Modbus physical layer.
        /// </summary>
        public const string PhysicalLayerId100BaseLX10 = "307DD813-C010-11DB-90E7-0002B3ECDCBE";

        /// <summary>
        /// Id for the 100Base-PX10 Modbus physical layer.
        /// </summary>
        public const string PhysicalLayerId100BasePX10 = "307DD814-C010-11DB-90E7-0002B3ECDCBE";

        /// <summary>
        /// Id for the 1000Base-X-HD Modbus physical layer.
        /// </summary>
        public const string PhysicalLayerId1000BaseXHD = "307DD815-C010-11DB-90E7-0002B3ECDCBE";

        /// <summary>
        /// Id for the 1000Base-X-FD Modbus physical layer.
        /// </summary>
        public const string PhysicalLayerId1000BaseXFD = "307DD816-C010-11DB-90E7-0002B3ECDCBE";

        /// <summary>
        /// Id for the 1000Base-LX-HD Modbus physical layer.
        /// </summary>
        public const string PhysicalLayerId1000BaseLXHD = "307DD817-C010-11DB-90E7-0002B3ECDCBE";

        /// <summary>
        /// Id for the 1000Base-LX-FD Modbus physical layer.
        /// </summary>
        public const string PhysicalLayerId1000BaseLXFD = "307DD818-C010-11DB-90E7-0002B3ECDCBE";

        /// <summary>
        /// Id for the 1000Base-SX-HD Modbus physical layer.
        /// </summary>
        public const string PhysicalLayerId1000BaseSXHD = "307DD819-C010-11DB-90E7-0002B3ECDCBE";

        /// <summary>
        /// Id for the 1000Base-SX-FD Modbus physical layer.
        /// </summary>
        public const string PhysicalLayerId1000BaseSXFD = "307DD81A-C010-11DB-90E7-0002B3ECDCBE";

        /// <summary>
        /// Id for the 1000Base-T-HD Modbus physical layer.
        /// </summary>
        public const string PhysicalLayerId1000BaseTHD = "307DD81B-C010-11DB-90E7-0002B3ECDCBE";

        /// <summary>
        /// Id for the 1000Base-T-FD Modbus physical layer.
        /// </summary>
        public const string PhysicalLayerId1000BaseTFD = "307DD81C-C010-11DB-90E7-0002B3ECDCBE";

        /// <summary>
        /// Id for the 10GBase-FX Modbus physical layer.
        /// </summary>
        public const string PhysicalLayerId10GBaseFX = "307DD81D-C010-11DB-90E7-0002B3ECDCBE";
        /// <summary>
        /// Id for the 10GBase-LX4 Modbus physical layer.
        /// </summary>
        public const string PhysicalLayerId10GBaseLX4 = "307DD81E-C010-11DB-90E7-0002B3ECDCBE";
        /// <summary>
        /// Id for the 10GBase-R Modbus physical layer.
        /// </summary>
        public const string PhysicalLayerId10GBaseR = "307DD81F-C010-11DB-90E7-0002B3ECDCBE";
        /// <summary>
        /// Id for the 10GBase-ER Modbus physical layer.
        /// </summary>
        public const string PhysicalLayerId10GBaseER = "307DD820-C010-11DB-90E7-0002B3ECDCBE";
        /// <summary>
        /// Id for the 10GBase-LR Modbus physical layer.
        /// </summary>
        public const string PhysicalLayerId10GBaseLR = "307DD821-C010-11DB-90E7-0002B3ECDCBE";
        /// <summary>
        /// Id for the 10GBase-SR Modbus physical layer.
        /// </summary>
        public const string PhysicalLayerId10GBaseSR = "307DD822-C010-11DB-90E7-0002B3ECDCBE";
        /// <summary>
        /// Id for the 10GBase-W Modbus physical layer.
        /// </summary>
        public const string PhysicalLayerId10GBaseW = "307DD823-C010-11DB-90E7-0002B3ECDCBE";
        /// <summary>
        /// Id for the 10GBase-EW Modbus physical layer.
        /// </summary>
        public const string PhysicalLayerId10GBaseEW = PhysicalLayerId10GBaseLW;
        /// <summary>
        /// Id for the 10GBase-LW Modbus physical layer.
        /// </summary>
        public const string PhysicalLayerId10GBaseLW = "307DD824-C010-11DB-90E7-0002B3ECDCBE";
        /// <summary>
        /// Id for the 10GBase-SW Modbus physical layer.
        /// </summary>
        public const string PhysicalLayerId10GBaseSW = "307DD825-C010-11DB-90E7-0002B3ECDCBE";
        /// <summary>
        /// Id for the 10GBase-CX4 Modbus physical layer.
        /// </summary>
        public const string PhysicalLayerId10GBaseCX4 = "307DD826-C010-11DB-90E7-0002B3ECDCBE";

        /// <summary>
        /// Id for the 2Base-TL Modbus physical layer.
        /// </summary>
        public const string PhysicalLayerId2BaseTL = "307DD827-C010-11DB-90E7-0002B3ECDCBE";
        /// <summary>
        /// Id for the 2Base-10PassTS Modbus physical layer.
        /// </summary>
        public const string PhysicalLayerId10PassTS = "307DD828-C010-11DB-90E7-0002B3ECDCBE";

        /// <summary>
        /// Id for the 100Base-BX10-D (DOWN) Modbus physical layer.
        /// </summary>
        public const string PhysicalLayerId100BaseBX10D = "307DD829-C010-11DB-90E7-0002B3ECDCBE";

        /// <summary>
        /// Id for the 100Base-BX10-U (UP) Modbus physical layer.
        /// </summary>
        public const string PhysicalLayerId100BaseBX10U = "307DD82A-C010-11DB-90E7-0002B3ECDCBE";

        /// <summary>
        /// Id for the 1000Base-BX10-D (DOWN) Modbus physical layer.
        /// </summary>
        public const string PhysicalLayerId1000BaseBX10D = "307DD82C-C010-11DB-90E7-0002B3ECDCBE";

        /// <summary>
        /// Id for the 1000Base-BX10-U (UP) Modbus physical layer.
        /// </summary>
        public const string PhysicalLayerId1000BaseBX10U = "307DD82D-C010-11DB-90E7-0002B3ECDCBE";

        /// <summary>
        /// Id for the 1000Base-LX10 Modbus physical layer.
        /// </summary>
        public const string PhysicalLayerId1000BaseLX10 = "307DD82F-C010-11DB-90E7-0002B3ECDCBE";

        /// <summary>
        /// Id for the 1000Base-PX10-D (DOWN) Modbus physical layer.
        /// </summary>
        public const string PhysicalLayerId1000BasePX10D = "307DD830-C010-11DB-90E7-0002B3ECDCBE";

        /// <summary>
        /// Id for the 1000Base-PX10-U (UP) Modbus physical layer.
        /// </summary>
        public const string PhysicalLayerId1000BasePX10U = "307DD831-C010-11DB-90E7-0002B3ECDCBE";

        /// <summary>
        /// Id for the 1000Base-PX20-D (DOWN) Modbus physical layer.
        /// </summary>
        public const string PhysicalLayerId1000BasePX20D = "307DD832-C010-11DB-90E7-0002B3ECDCBE";

        /// <summary>
        /// Id for the 1000Base-PX20-U (UP) Modbus physical layer.
        /// </summary>
        public const string PhysicalLayerId1000BasePX20U = "307DD833-C010-11DB-90E7-0002B3ECDCBE";

        /// <summary>
        /// Id for the 10GBase-T Modbus physical layer.
        /// </summary>
        public const string PhysicalLayerId10GBaseT = "307DD834-C010-11DB-90E7-0002B3ECDCBE";

        /// <summary>
        /// Id for the 10GBase-LRM Modbus physical layer.
        /// </summary>
        public const string PhysicalLayerId10GBaseLRM = "307DD835-C010-11DB-90E7-0002B3ECDCBE";

        /// <summary>
        /// Id for the 1000Base-KX Modbus physical layer.
        /// </summary>
        public const string PhysicalLayerId1000BaseKX = "307DD836-C010-11DB-90E7-0002B3ECDCBE";

        /// <summary>
        /// Id for the 1000Base-KX4 Modbus physical layer.
        /// </summary>
        public const string PhysicalLayerId1000BaseKX4 = "307DD837-C010-11DB-90E7-0002B3ECDCBE";

        /// <summary>
        /// Id for the 1000Base-KR Modbus physical layer.
        /// </summary>
        public const string PhysicalLayerId1000BaseKR = "307DD838-C010-11DB-90E7-0002B3ECDCBE";

        /// <summary>
        /// These constants have no summary but continue the same id series as those above; a new id
        /// added here must differ from every existing one, since two equal strings parse to the
        /// same Guid and the layers could no longer be told apart.
        /// </summary>
        public const string PhysicalLayerId10G1GBasePRXD1 = "307DD839-C010-11DB-90E7-0002B3ECDCBE";
        public const string PhysicalLayerId10G1GBasePXRD2 = "307DD83A-C010-11DB-90E7-0002B3ECDCBE";
        public const string PhysicalLayerId10G1GBasePXRD3 = "307DD83B-C010-11DB-90E7-0002B3ECDCBE";

        /// <summary>
        /// This group mirrors the three above with ids of its own; its member names mix PRX and PXR
        /// in the same way, and the factory names and name strings below copy that spelling.
        /// </summary>
        public const string PhysicalLayerId10G1GBasePRXU1 = "307DD83C-C010-11DB-90E7-0002B3ECDCBE";
        public const string PhysicalLayerId10G1GBasePXRU2 = "307DD83D-C010-11DB-90E7-0002B3ECDCBE";
        public const string PhysicalLayerId10G1GBasePXRU3 = "307DD83E-C010-11DB-90E7-0002B3ECDCBE";

        /// <summary>
        /// Five ids make up this 10GBase set, three with D and two with U in the name, unlike the
        /// two groups of three above.
        /// </summary>
        public const string PhysicalLayerId10GBasePRD1 = "307DD83F-C010-11DB-90E7-0002B3ECDCBE";
        public const string PhysicalLayerId10GBasePRD2 = "307DD840-C010-11DB-90E7-0002B3ECDCBE";
        public const string PhysicalLayerId10GBasePRD3 = "307DD841-C010-11DB-90E7-0002B3ECDCBE";
        public const string PhysicalLayerId10GBasePRU1 = "307DD842-C010-11DB-90E7-0002B3ECDCBE";
        public const string PhysicalLayerId10GBasePRU3 = "307DD843-C010-11DB-90E7-0002B3ECDCBE";

        /// <summary>
        /// Id for the 40GBase-KR4 Modbus physical layer.
        /// </summary>
        public const string PhysicalLayerId40GBaseKR4 = "307DD844-C010-11DB-90E7-0002B3ECDCBE";

        /// <summary>
        /// Id for the 40GBase-CR4 Modbus physical layer.
        /// </summary>
        public const string PhysicalLayerId40GBaseCR4 = PhysicalLayerId40GBaseSR4;
        /// <summary>
        /// Id for the 40GBase-SR4 Modbus physical layer.
        /// </summary>
        public const string PhysicalLayerId40GBaseSR4 = "307DD845-C010-11DB-90E7-0002B3ECDCBE";
        /// <summary>
        /// Id for the 40GBase-FR Modbus physical layer.
        /// </summary>
        public const string PhysicalLayerId40GBaseFR = "307DD846-C010-11DB-90E7-0002B3ECDCBE";
        /// <summary>
        /// Id for the 40GBase-LR4 Modbus physical layer.
        /// </summary>
        public const string PhysicalLayerId40GBaseLR4 = "307DD847-C010-11DB-90E7-0002B3ECDCBE";
        /// <summary>
        /// Id for the 100GBase-CR10 Modbus physical layer.
        /// </summary>
        public const string PhysicalLayerId100GBaseCR10 = "307DD848-C010-11DB-90E7-0002B3ECDCBE";
        /// <summary>
        /// Id for the 100GBase-SR10 Modbus physical layer.
        /// </summary>
        public const string PhysicalLayerId100GBaseSR10 = "307DD849-C010-11DB-90E7-0002B3ECDCBE";
        /// <summary>
        /// Id for the 100GBase-LR4 Modbus physical layer.
        /// </summary>
        public const string PhysicalLayerId100GBaseLR4 = "307DD84A-C010-11DB-90E7-0002B3ECDCBE";
        /// <summary>
        /// Id for the 100GBase-ER4 Modbus physical layer.
        /// </summary>
        public const string PhysicalLayerId100GBaseER4 = "307DD84B-C010-11DB-90E7-0002B3ECDCBE";

        /// <summary>
        /// Id for the 100Base-PXFD Modbus physical layer.
        /// </summary>
        public const string PhysicalLayerId100BasePXFD = "307DD84C-C010-11DB-90E7-0002B3ECDCBE";

        /// <summary>
        /// Id for the Radio-Comm Modbus physical layer.
        /// </summary>
        public const string PhysicalLayerIdRadioCommunication = "307DD84D-C010-11DB-90E7-0002B3ECDCBE";

        /// <summary>
        /// Id for the Min100MBitFD Modbus physical layer.
        /// </summary>
        public const string PhysicalLayerIdMin100MBitFD = "307DD84E-C010-11DB-90E7-0002B3ECDCBE";

        /// <summary>
        /// The serial-line ids stand apart from the Ethernet series: they share no common tail with
        /// it or with each other, so none can be derived from another and each must be copied digit
        /// for digit.
        /// </summary>
        public const string PhysicalLayerIdRS232 = "C0458028-F240-45A5-8664-70DC84FDC6FE";

        public const string PhysicalLayerIdRS422 = "3BF008DC-5A44-4220-8C3E-3C46A589A0B4";

        /// <summary>
        /// Compared as plain strings these ids are case-sensitive, but compared as Guid values they
        /// are not, because Guid parsing ignores hex letter case; converting through new Guid
        /// first, as the factories do, keeps a differently cased copy from causing a mismatch.
        /// </summary>
        public const string PhysicalLayerIdRS485 = "036D1591-387B-11D4-86E1-00E0987270B9";

        /// <summary>
        /// Every factory follows one pattern: parse the id constant with new Guid, then construct a
        /// fresh PhysicalLayer from that Guid and a name string. Nothing is cached, so each call
        /// allocates a new object and two calls never return the same reference.
        /// </summary>
        public static global::Fdt.Dtm.Network.PhysicalLayer CreatePhysicalLayer10BaseT()
        {
            // global:: starts the lookup at the root namespace, so a namespace or type named Fdt
            // nested inside Fdt.Modbus cannot shadow Fdt.Dtm.Network.PhysicalLayer here.
            return new global::Fdt.Dtm.Network.PhysicalLayer(new Guid(ModbusInfo.PhysicalLayerId10BaseT), "PhysicalLayerId10BaseT");
        }

        public static global::Fdt.Dtm.Network.PhysicalLayer CreatePhysicalLayer10BaseTXHD()
        {
            // The name argument is the constant's identifier typed out as a literal rather than
            // produced by nameof, so renaming a constant leaves this text unchanged; the two have
            // to be kept in step by hand.
            return new global::Fdt.Dtm.Network.PhysicalLayer(new Guid(ModbusInfo.PhysicalLayerId10BaseTXHD), "PhysicalLayerId10BaseTXHD");
        }

        public static global::Fdt.Dtm.Network.PhysicalLayer CreatePhysicalLayer10BaseTXFD()
        {
            // For example, this parses "307DD80A-C010-11DB-90E7-0002B3ECDCBE", and calling
            // ToString() on the resulting Guid gives "307dd80a-c010-11db-90e7-0002b3ecdcbe", the
            // same digits in lower case, so a round trip does not reproduce the constant's text
            // exactly.
            return new global::Fdt.Dtm.Network.PhysicalLayer(new Guid(ModbusInfo.PhysicalLayerId10BaseTXFD), "PhysicalLayerId10BaseTXFD");
        }

        public static global::Fdt.Dtm.Network.PhysicalLayer CreatePhysicalLayer10BaseFLHD()
        {
            // If a constant is ever edited into a malformed string, new Guid throws
            // FormatException, and because the compiler does not check the string's format, the
            // error appears only when the matching factory runs.
            return new global::Fdt.Dtm.Network.PhysicalLayer(new Guid(ModbusInfo.PhysicalLayerId10BaseFLHD), "PhysicalLayerId10BaseFLHD");
        }

        public static global::Fdt.Dtm.Network.PhysicalLayer CreatePhysicalLayer10BaseFLFD()
        {
            // HD and FD variants such as FLHD and FLFD are separate constants with distinct ids;
            // choosing the wrong one of a pair yields a different Guid, not an equivalent one.
            return new global::Fdt.Dtm.Network.PhysicalLayer(new Guid(ModbusInfo.PhysicalLayerId10BaseFLFD), "PhysicalLayerId10BaseFLFD");
        }

        public static global::Fdt.Dtm.Network.PhysicalLayer CreatePhysicalLayer10BaseFXHD()
        {
            return new global::Fdt.Dtm.Network.PhysicalLayer(new Guid(ModbusInfo.PhysicalLayerId10BaseFXHD), "PhysicalLayerId10BaseFXHD");
        }

        public static global::Fdt.Dtm.Network.PhysicalLayer CreatePhysicalLayer10BaseFXFD()
        {
            return new global::Fdt.Dtm.Network.PhysicalLayer(new Guid(ModbusInfo.PhysicalLayerId10BaseFXFD), "PhysicalLayerId10BaseFXFD");
        }

        public static global::Fdt.Dtm.Network.PhysicalLayer CreatePhysicalLayer100BaseTXHD()
        {
            // The 100Base factories read their own ids, so 10BaseFXHD and 100BaseFXHD, for
            // example, produce different Guid values despite the shared suffix.
            return new global::Fdt.Dtm.Network.PhysicalLayer(new Guid(ModbusInfo.PhysicalLayerId100BaseTXHD), "PhysicalLayerId100BaseTXHD");
        }

        public static global::Fdt.Dtm.Network.PhysicalLayer CreatePhysicalLayer100BaseTXFD()
        {
            return new global::Fdt.Dtm.Network.PhysicalLayer(new Guid(ModbusInfo.PhysicalLayerId100BaseTXFD), "PhysicalLayerId100BaseTXFD");
        }

        public static global::Fdt.Dtm.Network.PhysicalLayer CreatePhysicalLayer100BaseFXHD()
        {
            return new global::Fdt.Dtm.Network.PhysicalLayer(new Guid(ModbusInfo.PhysicalLayerId100BaseFXHD), "PhysicalLayerId100BaseFXHD");
        }

        public static global::Fdt.Dtm.Network.PhysicalLayer CreatePhysicalLayer100BaseFXFD()
        {
            return new global::Fdt.Dtm.Network.PhysicalLayer(new Guid(ModbusInfo.PhysicalLayerId100BaseFXFD), "PhysicalLayerId100BaseFXFD");
        }

        public static global::Fdt.Dtm.Network.PhysicalLayer CreatePhysicalLayer100BaseLX10()
        {
            // Differs from CreatePhysicalLayer1000BaseLX10 further down only by one zero in the
            // name, yet the two read different ids; check the digit count when choosing between
            // them.
            return new global::Fdt.Dtm.Network.PhysicalLayer(new Guid(ModbusInfo.PhysicalLayerId100BaseLX10), "PhysicalLayerId100BaseLX10");
        }

        public static global::Fdt.Dtm.Network.PhysicalLayer CreatePhysicalLayer100BasePX10()
        {
            // Also distinct from CreatePhysicalLayer100BasePXFD, which reads an id declared near
            // the end of the Ethernet constants.
            return new global::Fdt.Dtm.Network.PhysicalLayer(new Guid(ModbusInfo.PhysicalLayerId100BasePX10), "PhysicalLayerId100BasePX10");
        }

        public static global::Fdt.Dtm.Network.PhysicalLayer CreatePhysicalLayer1000BaseXHD()
        {
            // The 1000Base X, LX, SX and T factories come in HD/FD pairs in the same order as
            // their constants, with HD first.
            return new global::Fdt.Dtm.Network.PhysicalLayer(new Guid(ModbusInfo.PhysicalLayerId1000BaseXHD), "PhysicalLayerId1000BaseXHD");
        }

        public static global::Fdt.Dtm.Network.PhysicalLayer CreatePhysicalLayer1000BaseXFD()
        {
            return new global::Fdt.Dtm.Network.PhysicalLayer(new Guid(ModbusInfo.PhysicalLayerId1000BaseXFD), "PhysicalLayerId1000BaseXFD");
        }

        public static global::Fdt.Dtm.Network.PhysicalLayer CreatePhysicalLayer1000BaseLXHD()
        {
            return new global::Fdt.Dtm.Network.PhysicalLayer(new Guid(ModbusInfo.PhysicalLayerId1000BaseLXHD), "PhysicalLayerId1000BaseLXHD");
        }

        public static global::Fdt.Dtm.Network.PhysicalLayer CreatePhysicalLayer1000BaseLXFD()
        {
            return new global::Fdt.Dtm.Network.PhysicalLayer(new Guid(ModbusInfo.PhysicalLayerId1000BaseLXFD), "PhysicalLayerId1000BaseLXFD");
        }

        public static global::Fdt.Dtm.Network.PhysicalLayer CreatePhysicalLayer1000BaseSXHD()
        {
            return new global::Fdt.Dtm.Network.PhysicalLayer(new Guid(ModbusInfo.PhysicalLayerId1000BaseSXHD), "PhysicalLayerId1000BaseSXHD");
        }

        public static global::Fdt.Dtm.Network.PhysicalLayer CreatePhysicalLayer1000BaseSXFD()
        {
            return new global::Fdt.Dtm.Network.PhysicalLayer(new Guid(ModbusInfo.PhysicalLayerId1000BaseSXFD), "PhysicalLayerId1000BaseSXFD");
        }

        public static global::Fdt.Dtm.Network.PhysicalLayer CreatePhysicalLayer1000BaseTHD()
        {
            return new global::Fdt.Dtm.Network.PhysicalLayer(new Guid(ModbusInfo.PhysicalLayerId1000BaseTHD), "PhysicalLayerId1000BaseTHD");
        }

        public static global::Fdt.Dtm.Network.PhysicalLayer CreatePhysicalLayer1000BaseTFD()
        {
            return new global::Fdt.Dtm.Network.PhysicalLayer(new Guid(ModbusInfo.PhysicalLayerId1000BaseTFD), "PhysicalLayerId1000BaseTFD");
        }

        public static global::Fdt.Dtm.Network.PhysicalLayer CreatePhysicalLayer10GBaseFX()
        {
            // Up to here the factories follow the order of the constants; the next three take ids
            // from near the end of the list and the 10GBase series resumes after them, so find a
            // factory by its name rather than by its position.
            return new global::Fdt.Dtm.Network.PhysicalLayer(new Guid(ModbusInfo.PhysicalLayerId10GBaseFX), "PhysicalLayerId10GBaseFX");
        }

        public static global::Fdt.Dtm.Network.PhysicalLayer CreatePhysicalLayer100BasePXFD()
        {
            return new global::Fdt.Dtm.Network.PhysicalLayer(new Guid(ModbusInfo.PhysicalLayerId100BasePXFD), "PhysicalLayerId100BasePXFD");
        }

        public static global::Fdt.Dtm.Network.PhysicalLayer CreatePhysicalLayerRadioCommunication()
        {
            // Its id belongs to the same series as the Ethernet ids, and the name string passed is
            // the constant's identifier, not the readable label from its summary.
            return new global::Fdt.Dtm.Network.PhysicalLayer(new Guid(ModbusInfo.PhysicalLayerIdRadioCommunication), "PhysicalLayerIdRadioCommunication");
        }

        public static global::Fdt.Dtm.Network.PhysicalLayer CreatePhysicalLayerMin100MBitFD()
        {
            return new global::Fdt.Dtm.Network.PhysicalLayer(new Guid(ModbusInfo.PhysicalLayerIdMin100MBitFD), "PhysicalLayerIdMin100MBitFD");
        }

        public static global::Fdt.Dtm.Network.PhysicalLayer CreatePhysicalLayer10GBaseLX4()
        {
            // From here to CX4 the 10GBase factories match their constants one to one; the EW
            // factory reads a constant defined as an alias.
            return new global::Fdt.Dtm.Network.PhysicalLayer(new Guid(ModbusInfo.PhysicalLayerId10GBaseLX4), "PhysicalLayerId10GBaseLX4");
        }

        public static global::Fdt.Dtm.Network.PhysicalLayer CreatePhysicalLayer10GBaseR()
        {
            return new global::Fdt.Dtm.Network.PhysicalLayer(new Guid(ModbusInfo.PhysicalLayerId10GBaseR), "PhysicalLayerId10GBaseR");
        }

        public static global::Fdt.Dtm.Network.PhysicalLayer CreatePhysicalLayer10GBaseER()
        {
            return new global::Fdt.Dtm.Network.PhysicalLayer(new Guid(ModbusInfo.PhysicalLayerId10GBaseER), "PhysicalLayerId10GBaseER");
        }

        public static global::Fdt.Dtm.Network.PhysicalLayer CreatePhysicalLayer10GBaseLR()
        {
            return new global::Fdt.Dtm.Network.PhysicalLayer(new Guid(ModbusInfo.PhysicalLayerId10GBaseLR), "PhysicalLayerId10GBaseLR");
        }

        public static global::Fdt.Dtm.Network.PhysicalLayer CreatePhysicalLayer10GBaseSR()
        {
            return new global::Fdt.Dtm.Network.PhysicalLayer(new Guid(ModbusInfo.PhysicalLayerId10GBaseSR), "PhysicalLayerId10GBaseSR");
        }

        public static global::Fdt.Dtm.Network.PhysicalLayer CreatePhysicalLayer10GBaseW()
        {
            return new global::Fdt.Dtm.Network.PhysicalLayer(new Guid(ModbusInfo.PhysicalLayerId10GBaseW), "PhysicalLayerId10GBaseW");
        }

        public static global::Fdt.Dtm.Network.PhysicalLayer CreatePhysicalLayer10GBaseEW()
        {
            // PhysicalLayerId10GBaseEW is declared equal to PhysicalLayerId10GBaseLW, which C#
            // allows even though LW is declared after it, so this parses
            // "307DD824-C010-11DB-90E7-0002B3ECDCBE". Only the name string differs from the LW
            // factory, and anything that compares layers by Guid treats EW and LW as one.
            return new global::Fdt.Dtm.Network.PhysicalLayer(new Guid(ModbusInfo.PhysicalLayerId10GBaseEW), "PhysicalLayerId10GBaseEW");
        }

        public static global::Fdt.Dtm.Network.PhysicalLayer CreatePhysicalLayer10GBaseLW()
        {
            // Changing the LW id also changes what CreatePhysicalLayer10GBaseEW returns, because
            // the EW constant refers to this one instead of holding a value of its own.
            return new global::Fdt.Dtm.Network.PhysicalLayer(new Guid(ModbusInfo.PhysicalLayerId10GBaseLW), "PhysicalLayerId10GBaseLW");
        }

        public static global::Fdt.Dtm.Network.PhysicalLayer CreatePhysicalLayer10GBaseSW()
        {
            return new global::Fdt.Dtm.Network.PhysicalLayer(new Guid(ModbusInfo.PhysicalLayerId10GBaseSW), "PhysicalLayerId10GBaseSW");
        }

        public static global::Fdt.Dtm.Network.PhysicalLayer CreatePhysicalLayer10GBaseCX4()
        {
            return new global::Fdt.Dtm.Network.PhysicalLayer(new Guid(ModbusInfo.PhysicalLayerId10GBaseCX4), "PhysicalLayerId10GBaseCX4");
        }

        public static global::Fdt.Dtm.Network.PhysicalLayer CreatePhysicalLayer2BaseTL()
        {
            return new global::Fdt.Dtm.Network.PhysicalLayer(new Guid(ModbusInfo.PhysicalLayerId2BaseTL), "PhysicalLayerId2BaseTL");
        }

        public static global::Fdt.Dtm.Network.PhysicalLayer CreatePhysicalLayer10PassTS()
        {
            // The name string is the constant identifier PhysicalLayerId10PassTS, so code that
            // matches on names must use that spelling, not the longer label in the constant's
            // summary.
            return new global::Fdt.Dtm.Network.PhysicalLayer(new Guid(ModbusInfo.PhysicalLayerId10PassTS), "PhysicalLayerId10PassTS");
        }

        public static global::Fdt.Dtm.Network.PhysicalLayer CreatePhysicalLayer100BaseBX10D()
        {
            // According to the constants' summaries, D is DOWN and U is UP; each pair has two
            // distinct ids, so a D factory and its U partner never yield the same Guid.
            return new global::Fdt.Dtm.Network.PhysicalLayer(new Guid(ModbusInfo.PhysicalLayerId100BaseBX10D), "PhysicalLayerId100BaseBX10D");
        }

        public static global::Fdt.Dtm.Network.PhysicalLayer CreatePhysicalLayer100BaseBX10U()
        {
            return new global::Fdt.Dtm.Network.PhysicalLayer(new Guid(ModbusInfo.PhysicalLayerId100BaseBX10U), "PhysicalLayerId100BaseBX10U");
        }

        public static global::Fdt.Dtm.Network.PhysicalLayer CreatePhysicalLayer1000BaseBX10D()
        {
            // The 1000Base BX10 pair reads two ids of its own, distinct from the 100Base pair
            // above despite the matching suffix.
            return new global::Fdt.Dtm.Network.PhysicalLayer(new Guid(ModbusInfo.PhysicalLayerId1000BaseBX10D), "PhysicalLayerId1000BaseBX10D");
        }

        public static global::Fdt.Dtm.Network.PhysicalLayer CreatePhysicalLayer1000BaseBX10U()
        {
            return new global::Fdt.Dtm.Network.PhysicalLayer(new Guid(ModbusInfo.PhysicalLayerId1000BaseBX10U), "PhysicalLayerId1000BaseBX10U");
        }

        public static global::Fdt.Dtm.Network.PhysicalLayer CreatePhysicalLayer1000BaseLX10()
        {
            // Counterpart of the 100BaseLX10 factory near the top; the extra zero selects a
            // different id.
            return new global::Fdt.Dtm.Network.PhysicalLayer(new Guid(ModbusInfo.PhysicalLayerId1000BaseLX10), "PhysicalLayerId1000BaseLX10");
        }

        public static global::Fdt.Dtm.Network.PhysicalLayer CreatePhysicalLayer1000BasePX10D()
        {
            return new global::Fdt.Dtm.Network.PhysicalLayer(new Guid(ModbusInfo.PhysicalLayerId1000BasePX10D), "PhysicalLayerId1000BasePX10D");
        }

        public static global::Fdt.Dtm.Network.PhysicalLayer CreatePhysicalLayer1000BasePX10U()
        {
            return new global::Fdt.Dtm.Network.PhysicalLayer(new Guid(ModbusInfo.PhysicalLayerId1000BasePX10U), "PhysicalLayerId1000BasePX10U");
        }

        public static global::Fdt.Dtm.Network.PhysicalLayer CreatePhysicalLayer1000BasePX20D()
        {
            // The PX20 pair follows the PX10 pair with a D/U split of its own, so the four PX
            // factories read four distinct ids.
            return new global::Fdt.Dtm.Network.PhysicalLayer(new Guid(ModbusInfo.PhysicalLayerId1000BasePX20D), "PhysicalLayerId1000BasePX20D");
        }

        public static global::Fdt.Dtm.Network.PhysicalLayer CreatePhysicalLayer1000BasePX20U()
        {
            return new global::Fdt.Dtm.Network.PhysicalLayer(new Guid(ModbusInfo.PhysicalLayerId1000BasePX20U), "PhysicalLayerId1000BasePX20U");
        }

        public static global::Fdt.Dtm.Network.PhysicalLayer CreatePhysicalLayer10GBaseT()
        {
            // Despite the similar name, this has nothing to do with CreatePhysicalLayer10BaseT at
            // the top; the G selects a different constant and therefore a different Guid.
            return new global::Fdt.Dtm.Network.PhysicalLayer(new Guid(ModbusInfo.PhysicalLayerId10GBaseT), "PhysicalLayerId10GBaseT");
        }

        public static global::Fdt.Dtm.Network.PhysicalLayer CreatePhysicalLayer10GBaseLRM()
        {
            return new global::Fdt.Dtm.Network.PhysicalLayer(new Guid(ModbusInfo.PhysicalLayerId10GBaseLRM), "PhysicalLayerId10GBaseLRM");
        }

        public static global::Fdt.Dtm.Network.PhysicalLayer CreatePhysicalLayer1000BaseKX()
        {
            // The KX, KX4 and KR factories keep the 1000Base prefix exactly as the constant names
            // do, and their name strings repeat it.
            return new global::Fdt.Dtm.Network.PhysicalLayer(new Guid(ModbusInfo.PhysicalLayerId1000BaseKX), "PhysicalLayerId1000BaseKX");
        }

        public static global::Fdt.Dtm.Network.PhysicalLayer CreatePhysicalLayer1000BaseKX4()
        {
            return new global::Fdt.Dtm.Network.PhysicalLayer(new Guid(ModbusInfo.PhysicalLayerId1000BaseKX4), "PhysicalLayerId1000BaseKX4");
        }

        public static global::Fdt.Dtm.Network.PhysicalLayer CreatePhysicalLayer1000BaseKR()
        {
            return new global::Fdt.Dtm.Network.PhysicalLayer(new Guid(ModbusInfo.PhysicalLayerId1000BaseKR), "PhysicalLayerId1000BaseKR");
        }

        public static global::Fdt.Dtm.Network.PhysicalLayer CreatePhysicalLayer10G1GBasePRXD1()
        {
            // These factories read the constants that have no summary; their name strings copy the
            // identifiers letter for letter, with PRX here and PXR in the next two, so lookups by
            // name must use this exact spelling.
            return new global::Fdt.Dtm.Network.PhysicalLayer(new Guid(ModbusInfo.PhysicalLayerId10G1GBasePRXD1), "PhysicalLayerId10G1GBasePRXD1");
        }

        public static global::Fdt.Dtm.Network.PhysicalLayer CreatePhysicalLayer10G1GBasePXRD2()
        {
            return new global::Fdt.Dtm.Network.PhysicalLayer(new Guid(ModbusInfo.PhysicalLayerId10G1GBasePXRD2), "PhysicalLayerId10G1GBasePXRD2");
        }

        public static global::Fdt.Dtm.Network.PhysicalLayer CreatePhysicalLayer10G1GBasePXRD3()
        {
            return new global::Fdt.Dtm.Network.PhysicalLayer(new Guid(ModbusInfo.PhysicalLayerId10G1GBasePXRD3), "PhysicalLayerId10G1GBasePXRD3");
        }

        public static global::Fdt.Dtm.Network.PhysicalLayer CreatePhysicalLayer10G1GBasePRXU1()
        {
            // The U group uses the same mix, PRX in this factory and PXR in the other two,
            // matching its constants.
            return new global::Fdt.Dtm.Network.PhysicalLayer(new Guid(ModbusInfo.PhysicalLayerId10G1GBasePRXU1), "PhysicalLayerId10G1GBasePRXU1");
        }

        public static global::Fdt.Dtm.Network.PhysicalLayer CreatePhysicalLayer10G1GBasePXRU2()
        {
            return new global::Fdt.Dtm.Network.PhysicalLayer(new Guid(ModbusInfo.PhysicalLayerId10G1GBasePXRU2), "PhysicalLayerId10G1GBasePXRU2");
        }

        public static global::Fdt.Dtm.Network.PhysicalLayer CreatePhysicalLayer10G1GBasePXRU3()
        {
            return new global::Fdt.Dtm.Network.PhysicalLayer(new Guid(ModbusInfo.PhysicalLayerId10G1GBasePXRU3), "PhysicalLayerId10G1GBasePXRU3");
        }

        public static global::Fdt.Dtm.Network.PhysicalLayer CreatePhysicalLayer10GBasePRD1()
        {
            // The 10GBase P factories read five ids, three with D and two with U in the name, in
            // the order the constants are declared.
            return new global::Fdt.Dtm.Network.PhysicalLayer(new Guid(ModbusInfo.PhysicalLayerId10GBasePRD1), "PhysicalLayerId10GBasePRD1");
        }

        public static global::Fdt.Dtm.Network.PhysicalLayer CreatePhysicalLayer10GBasePRD2()
        {
            return new global::Fdt.Dtm.Network.PhysicalLayer(new Guid(ModbusInfo.PhysicalLayerId10GBasePRD2), "PhysicalLayerId10GBasePRD2");
        }

        public static global::Fdt.Dtm.Network.PhysicalLayer CreatePhysicalLayer10GBasePRD3()
        {
            return new global::Fdt.Dtm.Network.PhysicalLayer(new Guid(ModbusInfo.PhysicalLayerId10GBasePRD3), "PhysicalLayerId10GBasePRD3");
        }

        public static global::Fdt.Dtm.Network.PhysicalLayer CreatePhysicalLayer10GBasePRU1()
        {
            return new global::Fdt.Dtm.Network.PhysicalLayer(new Guid(ModbusInfo.PhysicalLayerId10GBasePRU1), "PhysicalLayerId10GBasePRU1");
        }

        public static global::Fdt.Dtm.Network.PhysicalLayer CreatePhysicalLayer10GBasePRU3()
        {
            return new global::Fdt.Dtm.Network.PhysicalLayer(new Guid(ModbusInfo.PhysicalLayerId10GBasePRU3), "PhysicalLayerId10GBasePRU3");
        }

        public static global::Fdt.Dtm.Network.PhysicalLayer CreatePhysicalLayer40GBaseKR4()
        {
            // 40GBaseKR4 reads its own id, the first of the 40G group.
            return new global::Fdt.Dtm.Network.PhysicalLayer(new Guid(ModbusInfo.PhysicalLayerId40GBaseKR4), "PhysicalLayerId40GBaseKR4");
        }

        public static global::Fdt.Dtm.Network.PhysicalLayer CreatePhysicalLayer40GBaseCR4()
        {
            // PhysicalLayerId40GBaseCR4 is declared as PhysicalLayerId40GBaseSR4, so this parses
            // "307DD845-C010-11DB-90E7-0002B3ECDCBE", the same string as the SR4 factory; only the
            // name string tells them apart, and checks based on the Guid see CR4 and SR4 as one
            // layer.
            return new global::Fdt.Dtm.Network.PhysicalLayer(new Guid(ModbusInfo.PhysicalLayerId40GBaseCR4), "PhysicalLayerId40GBaseCR4");
        }

        public static global::Fdt.Dtm.Network.PhysicalLayer CreatePhysicalLayer40GBaseSR4()
        {
            // Editing the SR4 id moves CR4 with it, since that constant has no value of its own.
            return new global::Fdt.Dtm.Network.PhysicalLayer(new Guid(ModbusInfo.PhysicalLayerId40GBaseSR4), "PhysicalLayerId40GBaseSR4");
        }

        public static global::Fdt.Dtm.Network.PhysicalLayer CreatePhysicalLayer40GBaseFR()
        {
            return new global::Fdt.Dtm.Network.PhysicalLayer(new Guid(ModbusInfo.PhysicalLayerId40GBaseFR), "PhysicalLayerId40GBaseFR");
        }

        public static global::Fdt.Dtm.Network.PhysicalLayer CreatePhysicalLayer40GBaseLR4()
        {
            return new global::Fdt.Dtm.Network.PhysicalLayer(new Guid(ModbusInfo.PhysicalLayerId40GBaseLR4), "PhysicalLayerId40GBaseLR4");
        }

        public static global::Fdt.Dtm.Network.PhysicalLayer CreatePhysicalLayer100GBaseCR10()
        {
            // The 100G factories read the four 100G ids in declaration order.
            return new global::Fdt.Dtm.Network.PhysicalLayer(new Guid(ModbusInfo.PhysicalLayerId100GBaseCR10), "PhysicalLayerId100GBaseCR10");
        }

        public static global::Fdt.Dtm.Network.PhysicalLayer CreatePhysicalLayer100GBaseSR10()
        {
            return new global::Fdt.Dtm.Network.PhysicalLayer(new Guid(ModbusInfo.PhysicalLayerId100GBaseSR10), "PhysicalLayerId100GBaseSR10");
        }

        public static global::Fdt.Dtm.Network.PhysicalLayer CreatePhysicalLayer100GBaseLR4()
        {
            return new global::Fdt.Dtm.Network.PhysicalLayer(new Guid(ModbusInfo.PhysicalLayerId100GBaseLR4), "PhysicalLayerId100GBaseLR4");
        }

        public static global::Fdt.Dtm.Network.PhysicalLayer CreatePhysicalLayer100GBaseER4()
        {
            return new global::Fdt.Dtm.Network.PhysicalLayer(new Guid(ModbusInfo.PhysicalLayerId100GBaseER4), "PhysicalLayerId100GBaseER4");
        }

        public static global::Fdt.Dtm.Network.PhysicalLayer CreatePhysicalLayerRS232()
        {
            // The serial-line factories come last; their ids come from the separate serial group
            // declared after Min100MBitFD, not from the Ethernet series.
            return new global::Fdt.Dtm.Network.PhysicalLayer(new Guid(ModbusInfo.PhysicalLayerIdRS232), "PhysicalLayerIdRS232");
        }

        public static global::Fdt.Dtm.Network.PhysicalLayer CreatePhysicalLayerRS422()
        {
            return new global::Fdt.Dtm.Network.PhysicalLayer(new Guid(ModbusInfo.PhysicalLayerIdRS422), "PhysicalLayerIdRS422");
        }

        public static global::Fdt.Dtm.Network.PhysicalLayer CreatePhysicalLayerRS485()
        {
            // Adding a layer means adding its constant and a factory of this same form, with the
            // name literal copied from the new identifier and a GUID string that no existing
            // constant uses.
            return new global::Fdt.Dtm.Network.PhysicalLayer(new Guid(ModbusInfo.PhysicalLayerIdRS485), "PhysicalLayerIdRS485");
        }
    }
}
