using System;
using System.Resources;

namespace SelmeVia.Protocols.MBus
{
    /// <summary>
    /// Exception class for M-Bus services
    /// </summary>
    public class MBusException : Exception
    {
        private MBusExceptionKind _Kind;

        /// <summary>
        /// The kind of exception
        /// </summary>
        public MBusExceptionKind Kind
        {
            get { return _Kind; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public MBusException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="aKind">Kind of the exception</param>
        public MBusException(MBusExceptionKind aKind, string message)
            : base(message)
        {
            _Kind = aKind;
        }
    }
}
