namespace Fdt.Transformers.Modbus
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;

    using Fdt.Dtm;
    using Fdt.Dtm.Identification;
    using Fdt.Dtm.Modbus;
    using Fdt.Dtm.Network;
    using Fdt.Dtm.Network.Modbus;

    /// <summary>
    /// Transforms Modbus IEC61784-1-3 Ed.2.0 XML to CommunicationNetwork DTM data
    /// And vice versa.
    /// </summary>
    public abstract class ModbusFdtScanSchemaTransformer : FdtScanSchemaTransformer2
    {
        /// <summary>
        /// The four names are compared case-sensitively with the name attribute of each IdValue.
        /// Any other name is ignored.
        /// </summary>
        private const string Fdt12ValueStringProductName = "ProductName";

        private const string Fdt12ValueStringModelName = "ModelName";

        private const string Fdt12ValueStringVendorUrl = "VendorURL";

        private const string Fdt12ValueStringUserApplicationName = "UserApplicationName";

        #region Nested Private Types and Definitions
        // Namespaces of the Modbus FDT XML schema, have to be the same as in the SplitIdentInfo.xsl
        private static readonly XNamespace NsModbusIdent = "x-schema:FDTModbusIdentSchema.xml";
        private static readonly XNamespace NsModbusDeviceTypeIdent = "x-schema:FDTModbusDeviceTypeIdentSchema.xml";
        private static readonly XNamespace NsModbusScanIdent = "x-schema:FDTModbusScanIdentSchema.xml";
        private static readonly XNamespace NsModbusAddress = "x-schema:FDTModbusAddressSchema.xml";

        #endregion

        /// <summary>
        /// Creates a device ident info object from FDT 1.2.x XML data.
        /// </summary>
        /// <param name="protocolId">The protocol id.</param>
        /// <param name="identInfoXml">Device ident information as FDT 1.2.x XML data. The string must be a valid FDT XML file.</param>
        /// <returns>The device ident info object.</returns>
        public FdtList<DeviceIdentInfo> ExtractDeviceIdentInfoFromXml(Guid protocolId, string identInfoXml)
        {
            XElement xidentifications = ThrowFdtXmlTransformationExceptionIfInvalidIdentificationXml(identInfoXml, NsModbusDeviceTypeIdent, "DeviceIdentifications");

            var identInfoList = new FdtList<DeviceIdentInfo>();

            foreach (XElement xinfo in xidentifications.Elements(NsModbusDeviceTypeIdent + "DeviceIdentification"))
            {
                // SpecificSupport is the default when the attribute is missing. It also stands for
                // any value not listed below, because the switch has no default branch and
                // matching is case-sensitive.
                DeviceSupportLevel supportLevel = DeviceSupportLevel.SpecificSupport;
                XAttribute xsupportLevel = xinfo.Attribute(NsModbusIdent + "idDTMSupportLevel");
                if (xsupportLevel != null)
                {
                    switch (xsupportLevel.Value)
                    {
                        case "specificSupport":
                            supportLevel = DeviceSupportLevel.SpecificSupport;
                            break;
                        case "profileSupport":
                            supportLevel = DeviceSupportLevel.ProfileSupport;
                            break;
                        case "blockspecificProfileSupport":
                            supportLevel = DeviceSupportLevel.BlockSpecificProfileSupport;
                            break;
                        case "identSupport":
                            supportLevel = DeviceSupportLevel.IdentSupport;
                            break;
                        case "genericSupport":
                            supportLevel = DeviceSupportLevel.GenericSupport;
                            break;
                    }
                }

                // get the protocol specific DeviceIdent information
                DeviceIdentValue<string> vendorName = GetIdentValue(xinfo, "IdManufacturer", "vendorName", "Vendor Name", NsModbusDeviceTypeIdent, NsModbusIdent);
                DeviceIdentValue<string> productCode = GetIdentValue(xinfo, "IdTypeID", "productCode", "Product Code", NsModbusDeviceTypeIdent, NsModbusIdent);
                DeviceIdentValue<string> majorMinorRevision = GetIdentValue(xinfo, "IdSoftwareRevision", "majorMinorRevision", "Major Minor Revision", NsModbusDeviceTypeIdent, NsModbusIdent);

                DeviceIdentValue<string> productName;
                DeviceIdentValue<string> modelName;
                DeviceIdentValue<string> vendorURL;
                DeviceIdentValue<string> userApplicationName;
                GetProtocolSpecificDeviceIdentValues(xinfo, out productName, out modelName, out vendorURL, out userApplicationName);

                // The protocol id passed by the caller is stored as the "BusProtocol" ident value.
                // It is not read from the XML.
                var devIdent = new ModbusDeviceIdentInfo(new DeviceIdentValue<Guid?>("BusProtocol", protocolId),
                    vendorName, productCode, majorMinorRevision, productName, modelName, vendorURL, userApplicationName);
                var info = new DeviceIdentInfo<ModbusDeviceIdentInfo>(supportLevel, devIdent);
                identInfoList.Add(info);
            }

            // An input with no matching identification children returns null, never an empty list.
            // Callers must handle null.
            if (identInfoList.Count <= 0)
            {
                return null;
            }

            return identInfoList;
        }

        /// <summary>
        /// Creates a device scan info object from FDT 1.2.x XML data.
        /// </summary>
        /// <param name="protocolId">The protocol id.</param>
        /// <param name="scanResponseXml">Device ident information as FDT 1.2.x XML data. The string must be a valid FDT XML file.</param>
        /// <returns>The device ident info object.</returns>
        public FdtList<DeviceScanInfo> ExtractDeviceScanInfoFromXml(Guid protocolId, string scanResponseXml)
        {
            XElement xidentifications = ThrowFdtXmlTransformationExceptionIfInvalidIdentificationXml(scanResponseXml, NsModbusScanIdent, "ScanIdentifications");

            var scanInfoList = new FdtList<DeviceScanInfo>();

            foreach (XElement xinfo in xidentifications.Elements(NsModbusScanIdent + "ScanIdentification"))
            {
                // Address extraction throws for a single bad entry, so one entry without a usable
                // address aborts the whole scan result.
                ModbusDeviceAddress address = GetModbusAddressFromScanIdentification(xinfo);
                string vendorName = GetScanInfoString(xinfo, "IdManufacturer", "vendorName", NsModbusScanIdent, NsModbusIdent);
                string productCode = GetScanInfoString(xinfo, "IdTypeID", "productCode", NsModbusScanIdent, NsModbusIdent);
                string majorMinorRevision = GetScanInfoString(xinfo, "IdSoftwareRevision", "majorMinorRevision", NsModbusScanIdent, NsModbusIdent);

                string productName;
                string modelName;
                string vendorURL;
                string userApplicationName;
                GetProtocolSpecificScanInformationValues(xinfo, out productName, out modelName, out vendorURL, out userApplicationName);

                // Here vendorURL is passed before productName, an argument order that differs from
                // the ModbusDeviceIdentInfo call in ExtractDeviceIdentInfoFromXml.
                var scanInfo = new ModbusDeviceScanInfo(address, vendorName, productCode, majorMinorRevision, vendorURL, productName, modelName, userApplicationName);
                scanInfo.BusProtocolId = protocolId;
                var info = new DeviceScanInfo<ModbusDeviceScanInfo>(scanInfo);
                scanInfoList.Add(info);
            }

            // As with ident info, an empty result is reported as null.
            if (scanInfoList.Count <= 0)
            {
                return null;
            }

            return scanInfoList;
        }

        #region Private helper methods

        private static ModbusDeviceAddress GetModbusAddressFromScanIdentification(XElement scanIdentificationElement)
        {
            ModbusDeviceAddress modbusDeviceAddress = null;

            XElement xAddress = scanIdentificationElement.Element(NsModbusScanIdent + "IdAddress");
            if (xAddress != null)
            {
                // check if address shall  be retrieved from ModbusTCP entry
                XElement xMbAddress = xAddress.Element(NsModbusAddress + "ModbusTCP");
                if (xMbAddress != null)
                {
                    modbusDeviceAddress = GetModbusTcpAddressFromElement(xMbAddress);
                }

                // address may be a Modbus Serial address instead
                XElement xMbSerialAddress = xAddress.Element(NsModbusAddress + "ModbusSerial");
                // Serial is read after TCP, so when both children are present the serial result
                // replaces the TCP one. This happens even when the serial result is null, which
                // then leads to the exception below.
                if (xMbSerialAddress != null)
                {
                    modbusDeviceAddress = GetModbusSerialAddressFromElement(xMbSerialAddress);
                }
            }

            if (modbusDeviceAddress == null)
            {
                // Reached when IdAddress is missing, when it has neither child, or when the chosen
                // child lacks its required attribute. Callers therefore never get a null address.
                throw new FdtXmlTransformationException("XML does not contain a valid Modbus address");
            }

            return modbusDeviceAddress;
        }

        /// <summary>
        /// Retrieves the Modbus TCP address from the given element.
        /// </summary>
        /// <param name="mbTcpAddressElement">The modbus address element.</param>
        /// <returns>The address as <see cref="ModbusDeviceTcpAddress"/>.</returns>
        private static ModbusDeviceAddress GetModbusTcpAddressFromElement(XElement mbTcpAddressElement)
        {
            ModbusDeviceAddress modbusDeviceAddress = null;

            // Modbus addresses consist of the IP address (mandatory),
            // The TCP port (optional) and the Modbus Slave address (optional)
            XAttribute xIpAddr = mbTcpAddressElement.Attribute("tcpAddress");
            // Empty attribute text counts as absent, so tcpAddress="" yields null and makes the
            // caller throw. These address attributes are looked up without a namespace, unlike the
            // ident attributes.
            if (xIpAddr != null && xIpAddr.Value != string.Empty)
            {
                modbusDeviceAddress = new ModbusDeviceTcpAddress(xIpAddr.Value);
                modbusDeviceAddress.AddressingMode = ModbusDeviceAddress.AddressingModeSelection.ModbusTcp;
                // The cast always succeeds because the object was created as
                // ModbusDeviceTcpAddress just above.
                var tcpDeviceAddress = (ModbusDeviceTcpAddress)modbusDeviceAddress;

                XAttribute xTcpPort = mbTcpAddressElement.Attribute("tcpPort");
                if (xTcpPort != null && xTcpPort.Value != string.Empty)
                {
                    // int.Parse throws FormatException or OverflowException on non-numeric or
                    // out-of-range text. These escape unwrapped rather than as
                    // FdtXmlTransformationException. When the attribute is absent or empty,
                    // TcpPort keeps whatever the constructor set.
                    tcpDeviceAddress.TcpPort = int.Parse(xTcpPort.Value);
                }

                XAttribute xSlaveAddress = mbTcpAddressElement.Attribute("slaveAddress");
                if (xSlaveAddress != null && xSlaveAddress.Value != string.Empty)
                {
                    // Same parsing rule as the port. A missing or empty slaveAddress leaves the
                    // constructor default in place.
                    tcpDeviceAddress.SlaveAddress = int.Parse(xSlaveAddress.Value);
                }
            }

            return modbusDeviceAddress;
        }

        /// <summary>
        /// Retrieves the Modbus serial address from the given element.
        /// </summary>
        /// <param name="mbSerialAddressElement">The modbus address element.</param>
        /// <returns>The address as <see cref="ModbusDeviceSerialAddress"/>.</returns>
        private static ModbusDeviceAddress GetModbusSerialAddressFromElement(XElement mbSerialAddressElement)
        {
            ModbusDeviceAddress modbusDeviceAddress = null;

            // Modbus serial address consist of Slave address (mandatory)
            XAttribute xSlaveAddress = mbSerialAddressElement.Attribute("slaveAddress");
            if (xSlaveAddress != null && xSlaveAddress.Value != string.Empty)
            {
                // byte.Parse accepts only 0 to 255. For example "247" parses, while "256" throws
                // OverflowException and "-1" throws as well; neither is wrapped.
                modbusDeviceAddress = new ModbusDeviceSerialAddress(byte.Parse(xSlaveAddress.Value));
                modbusDeviceAddress.AddressingMode = ModbusDeviceAddress.AddressingModeSelection.ModbusSerial;
            }

            return modbusDeviceAddress;
        }

        /// <summary>
        /// Checks if identInfoXml is a valid document with the XName "FDT"
        /// and the XElement with the given "elementToBeChecked".
        /// </summary>
        /// <param name="identInfoXml">
        /// The identInfoXml.
        /// </param>
        /// <param name="nameSpace">
        /// The expected name space.
        /// </param>
        /// <param name="elementToBeChecked">
        /// The element to be checked.
        /// </param>
        /// <returns>Returns the XElement with the given name at the order 2 or an exception</returns>
        private static XElement ThrowFdtXmlTransformationExceptionIfInvalidIdentificationXml(string identInfoXml, XNamespace nameSpace, string elementToBeChecked)
        {
            var xFdtRoot = CreateXElementWithCheck(identInfoXml);

            // Only the local name is compared, so a root named FDT in any namespace is accepted.
            // Both checks report the same message, naming the missing child element.
            if (xFdtRoot.Name.LocalName != "FDT")
            {
                throw new FdtXmlTransformationException("XML does not contain " + elementToBeChecked);
            }

            // The child must sit directly under the root; deeper descendants are not searched.
            var xDataFormat = xFdtRoot.Element(nameSpace + elementToBeChecked);

            if (xDataFormat == null)
            {
                throw new FdtXmlTransformationException("XML does not contain " + elementToBeChecked);
            }

            return xDataFormat;
        }

        /// <summary>
        /// Creates an XElement and checks for well XML
        /// </summary>
        /// <param name="xmlDocument">XML document as string</param>
        /// <returns>
        /// Returns the root element or an exception
        /// </returns>
        private static XElement CreateXElementWithCheck(string xmlDocument)
        {
            // Null and empty input are rejected before parsing, so XDocument.Parse never sees
            // them.
            if (string.IsNullOrEmpty(xmlDocument))
            {
                throw new FdtXmlTransformationException("XmlDocument is invalid.");
            }

            try
            {
                return XDocument.Parse(xmlDocument).Root;
            }
            catch (Exception ex)
            {
                // Any parse failure is rethrown as FdtXmlTransformationException with the original
                // as inner exception, so callers catch one type.
                throw new FdtXmlTransformationException("The provided xml document could not be parsed.", ex);
            }
        }

        private static DeviceIdentValue<string> GetIdentValue(XElement xinfoElement, string elementName, string attributeName,
            string protocolSpecificName, XNamespace nsDeviceTypeIdent, XNamespace nsIdent)
        {
            DeviceIdentValue<string> val = null;
            XElement xelement = xinfoElement.Element(nsDeviceTypeIdent + elementName);
            if (xelement != null)
            {
                string str;
                // A string value takes precedence. Regular expressions are read only when the
                // element has RegExpr children, because IsStringIdentValue returns false exactly
                // in that case or when the attribute is missing.
                if (IsStringIdentValue(xelement, attributeName, out str, nsIdent))
                {
                    val = new DeviceIdentValue<string>
                    {
                        Value = str
                    };
                }
                else
                {
                    var regExpList = RegExpFromElement(xelement, nsIdent);
                    if (regExpList != null)
                    {
                        val = new DeviceIdentValue<string>
                        {
                            RegularExpressions = regExpList
                        };
                    }
                }
            }
            // ProtocolSpecificName is set only when a value or regex list was found. A missing
            // element, or RegExpr entries without a match attribute, give null.
            if (val != null)
            {
                val.ProtocolSpecificName = protocolSpecificName;
            }
            return val;
        }

        private static string GetScanInfoString(XElement xinfoElement, string elementName, string attributeName,
            XNamespace nsDeviceTypeIdent, XNamespace nsIdent)
        {
            string scanInfo = null;
            XElement xelement = xinfoElement.Element(nsDeviceTypeIdent + elementName);
            string result;
            // Elements carrying RegExpr children yield null here, since scan results take only
            // literal attribute values.
            if (xelement != null && IsStringIdentValue(xelement, attributeName, out result, nsIdent))
            {
                scanInfo = result;
            }
            return scanInfo;
        }

        /// <summary>
        /// Retrieves the values of the deviceIdentification element. 
        /// Which values are retrieved is based upon the used protocol.
        /// </summary>
        /// <param name="deviceIdentificationElement">
        /// The deviceIdentification element.
        /// </param>
        /// <param name="productName">
        /// The product name value.
        /// </param>
        /// <param name="modelName">
        /// The model name value.
        /// </param>
        /// <param name="vendorUrl">
        /// The vendor URL value.
        /// </param>
        /// <param name="userApplicationName">
        /// The user application name value.
        /// </param>
        private void GetProtocolSpecificDeviceIdentValues(
            XElement deviceIdentificationElement,
            out DeviceIdentValue<string> productName,
            out DeviceIdentValue<string> modelName,
            out DeviceIdentValue<string> vendorUrl,
            out DeviceIdentValue<string> userApplicationName)
        {
            productName = null;
            modelName = null;
            vendorUrl = null;
            userApplicationName = null;

            // the element "IdValues" contains all protocol specific values
            var xidValues = deviceIdentificationElement.Element(NsModbusDeviceTypeIdent + "IdValues");
            if (xidValues != null)
            {
                IEnumerable<XElement> xidValueList = xidValues.Elements(NsModbusDeviceTypeIdent + "IdValue");
                foreach (XElement xidValue in xidValueList)
                {
                    string valueString = null;

                    //// PI Dictionary 1.2.0: Either attribute Value "xsd:string" or element RegExpr "xsd:string"
                    //// but not both at the same time
                    bool hasRegExpr = xidValue.Elements(NsModbusIdent + "RegExpr").Any();
                    // When RegExpr is present the value attribute is ignored, so at most one of
                    // valueString and regExprList is non-null.
                    if (!hasRegExpr)
                    {
                        XAttribute xvalue = xidValue.Attribute(NsModbusIdent + "value");
                        if (xvalue != null)
                        {
                            valueString = xvalue.Value;
                        }
                    }

                    var regExprList = RegExpFromElement(xidValue, NsModbusIdent);
                    // An IdValue with RegExpr children that all lack match gives both values null
                    // and is skipped entirely.
                    if (valueString != null || regExprList != null)
                    {
                        XAttribute xname = xidValue.Attribute(NsModbusIdent + "name");

                        // Entries without a name attribute are dropped.
                        if (xname != null)
                        {
                            // Matching is case-sensitive. A repeated name replaces the earlier
                            // result, so the last matching IdValue wins.
                            switch (xname.Value)
                            {
                                // only the values, with the Fdt121Value names are retrieved
                                // other values are secondary values
                                case Fdt12ValueStringProductName:
                                    productName = new DeviceIdentValue<string>();
                                    productName.ProtocolSpecificName = "Product Name";
                                    productName.Value = valueString;
                                    productName.RegularExpressions = regExprList;
                                    break;
                                case Fdt12ValueStringModelName:
                                    modelName = new DeviceIdentValue<string>();
                                    modelName.ProtocolSpecificName = "Model Name";
                                    modelName.Value = valueString;
                                    modelName.RegularExpressions = regExprList;
                                    break;
                                case Fdt12ValueStringVendorUrl:
                                    vendorUrl = new DeviceIdentValue<string>();
                                    vendorUrl.ProtocolSpecificName = "Vendor URL";
                                    vendorUrl.Value = valueString;
                                    vendorUrl.RegularExpressions = regExprList;
                                    break;
                                case Fdt12ValueStringUserApplicationName:
                                    userApplicationName = new DeviceIdentValue<string>();
                                    userApplicationName.ProtocolSpecificName = "User Application Name";
                                    userApplicationName.Value = valueString;
                                    userApplicationName.RegularExpressions = regExprList;
                                    break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Retrieves the values of the scanIdentification element. 
        /// Which values are retrieved is based upon the used protocol.
        /// </summary>
        /// <param name="scanIdentificationElement">
        /// The scanIdentification element.
        /// </param>
        /// <param name="productName">
        /// The product name value.
        /// </param>
        /// <param name="modelName">
        /// The model name value.
        /// </param>
        /// <param name="vendorUrl">
        /// The vendor URL value.
        /// </param>
        /// <param name="userApplicationName">
        /// The user application name value.
        /// </param>
        private void GetProtocolSpecificScanInformationValues(
            XElement scanIdentificationElement,
            out string productName,
            out string modelName,
            out string vendorUrl,
            out string userApplicationName)
        {
            productName = null;
            modelName = null;
            vendorUrl = null;
            userApplicationName = null;

            // the element "IdValues" contains all protocol specific values
            XElement xidValues = scanIdentificationElement.Element(NsModbusScanIdent + "IdValues");
            if (xidValues != null)
            {
                IEnumerable<XElement> xidValueList = xidValues.Elements(NsModbusScanIdent + "IdValue");
                foreach (XElement xidValue in xidValueList)
                {
                    // Unlike the ident variant, RegExpr children are not considered here. Only the
                    // literal value attribute is read.
                    XAttribute xname = xidValue.Attribute(NsModbusIdent + "name");
                    if (xname != null)
                    {
                        string valueString = null;
                        XAttribute xvalue = xidValue.Attribute(NsModbusIdent + "value");
                        if (xvalue != null)
                        {
                            valueString = xvalue.Value;
                        }

                        // A named entry without a value attribute still assigns null. A later
                        // duplicate therefore clears an earlier value, and the last one wins.
                        switch (xname.Value)
                        {
                            // only the values, with the Fdt121Value names are retrieved
                            // other values are secondary values
                            case Fdt12ValueStringProductName:
                                productName = valueString;
                                break;
                            case Fdt12ValueStringModelName:
                                modelName = valueString;
                                break;
                            case Fdt12ValueStringVendorUrl:
                                vendorUrl = valueString;
                                break;
                            case Fdt12ValueStringUserApplicationName:
                                userApplicationName = valueString;
                                break;
                        }
                    }
                }
            }
        }

        private static bool IsStringIdentValue(XElement xelement, string attributeName,
            out string value, XNamespace nsIdent)
        {
            value = null;

            // PI Dictionary 1.2.0: Either attribute Value "xsd:string" or element RegExpr "xsd:string"
            // but not both at the same time
            var hasRegExpr = xelement.Elements(nsIdent + "RegExpr").Any();
            // Any RegExpr child rules out the attribute, even when the attribute is also present.
            if (hasRegExpr)
            {
                return false;
            }

            XAttribute xmatch = xelement.Attribute(nsIdent + attributeName);
            if (xmatch != null)
            {
                // An empty attribute still counts as a string value and returns true with "".
                value = xmatch.Value;
                return true;
            }
            return false;
        }

        private static FdtList<RegularExpression> RegExpFromElement(XElement xelement, XNamespace nsIdent)
        {
            FdtList<RegularExpression> regExpList = null;

            IEnumerable<XElement> xregList = xelement.Elements(nsIdent + "RegExpr");
            foreach (XElement xreg in xregList)
            {
                // The match attribute is unqualified, and RegExpr entries without it are skipped.
                XAttribute xmatch = xreg.Attribute("match");
                if (xmatch != null)
                {
                    if (regExpList == null)
                    {
                        regExpList = new FdtList<RegularExpression>();
                    }
                    regExpList.Add(new RegularExpression(xmatch.Value));
                }
            }

            // Returns null rather than an empty list when no usable RegExpr exists. Callers rely
            // on the null check to tell "no regex" apart.
            return regExpList;
        }

        #endregion
    }
}
