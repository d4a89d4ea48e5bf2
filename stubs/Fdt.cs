// Stand-in for the FDT 2 Common Components (namespaces Fdt, Fdt.Frame, Fdt.Datatypes), which are not available here.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;

namespace Fdt
{
    public class FdtList<T> : List<T>
    {
        public FdtList()
        {
        }

        public FdtList(params T[] items) : base(items)
        {
        }
    }

    [DataContract]
    public abstract class FdtDatatype<T>
    {
        /// <summary>
        /// Throws a VerifyException when a member marked [DataMember(IsRequired = true)] is null.
        /// </summary>
        public virtual void Verify()
        {
            foreach (PropertyInfo property in GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                var dataMember = property.GetCustomAttribute<DataMemberAttribute>();
                if (dataMember != null && dataMember.IsRequired && property.GetValue(this) == null)
                {
                    throw new VerifyException($"{property.Name} property is marked as required but is null");
                }
            }
        }
    }

    public class FdtException : Exception
    {
        public FdtException(string message) : base(message)
        {
        }

        public FdtException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }

    public class VerifyException : FdtException
    {
        public VerifyException(string message) : base(message)
        {
        }
    }
}

namespace Fdt.Frame
{
    public enum TraceEventType
    {
        Error,
        Warning,
        Verbose
    }
}

namespace Fdt.Datatypes
{
    public enum IECDatatype
    {
        BOOL,
        SINT,
        INT,
        DINT,
        LINT,
        USINT,
        UINT,
        UDINT,
        ULINT,
        REAL,
        LREAL,
        TIME,
        DATE,
        TIME_OF_DAY,
        DATE_AND_TIME,
        STRING,
        BYTE,
        WORD,
        DWORD,
        LWORD,
        WSTRING
    }
}
