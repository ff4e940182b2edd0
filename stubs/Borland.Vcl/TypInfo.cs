// Stand-in for Borland VCL.NET's Borland.Vcl.TypInfo unit: the base error and metaclass that EMethodPropertyAccessError builds on.
using System;

namespace Borland.Vcl.TypInfo
{
    public class Unit { }

    public class EMethodPropertyError : Exception
    {
        public EMethodPropertyError() { }
        public EMethodPropertyError(string message) : base(message) { }
        public EMethodPropertyError(string message, Exception innerException) : base(message, innerException) { }

        // The metaclass: its one descriptor, abs, makes instances without naming the type.
        public class ej
        {
            public static readonly ej abs = new ej();
            public RuntimeTypeHandle FInstanceTypeHandle = typeof(EMethodPropertyError).TypeHandle;
            public ej FClassParent;

            public virtual object __n44d8890f883820620ec58307() => new EMethodPropertyError();
            public virtual object __n44d8890f883820620ec58307(string message) => new EMethodPropertyError(message);
            public virtual object __n44d8890f883820620ec58307(string message, Exception innerException) => new EMethodPropertyError(message, innerException);
        }
    }
}
