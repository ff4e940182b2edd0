/*
 * Defines an exception type derived from EMethodPropertyError, plus a nested metaclass object that
 * records the exception's type handle and parent and creates instances through three overrides
 * matching the exception's three constructors. Static constructors force class initialization in a
 * set order: the exception's runs Unit's class constructor, and the metaclass's builds its
 * singleton Instance before running the exception's class constructor.
 */
namespace Borland.Vcl.TypInfo
{
    using System;
    using System.Runtime.InteropServices;

    public class EMethodPropertyAccessError : EMethodPropertyError
    {
        /// <summary>
        /// Forces Unit's static constructor to run before this exception type is first used.
        /// </summary>
        static EMethodPropertyAccessError() => System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Unit).TypeHandle);

        public EMethodPropertyAccessError() : base()
        {
        }

        public EMethodPropertyAccessError(string message) : base(message)
        {
        }

        public EMethodPropertyAccessError(string message, Exception innerException) : base(message, innerException)
        {
        }

        [CLSCompliant(false)]
        [ComVisible(false)]
        public class MetaEMethodPropertyAccessError : EMethodPropertyError.ej
        {

            public static MetaEMethodPropertyAccessError Instance;

            public MetaEMethodPropertyAccessError()
            {
                // Identifies the exception type this metaclass describes.
                FInstanceTypeHandle = typeof(EMethodPropertyAccessError).TypeHandle;
                FClassParent = EMethodPropertyError.ej.abs;
            }

            static MetaEMethodPropertyAccessError() {
                // Instance is assigned before the exception's class constructor is triggered.
                Instance = new MetaEMethodPropertyAccessError();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(EMethodPropertyAccessError).TypeHandle);
            }
            
            /// <summary>
            /// Each overload forwards its arguments to the matching EMethodPropertyAccessError
            /// constructor and returns the new exception as object.
            /// </summary>
            public override object __n44d8890f883820620ec58307()
            {
                return new EMethodPropertyAccessError();
            }
            
            public override object __n44d8890f883820620ec58307(string message)
            {
                return new EMethodPropertyAccessError(message);
            }
            
            public override object __n44d8890f883820620ec58307(string message, Exception innerException)
            {
                return new EMethodPropertyAccessError(message, innerException);
            }
        }
    }
}
