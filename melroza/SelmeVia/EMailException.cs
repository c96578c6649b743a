/*
 * Exception that carries an EMailExceptionKind with its message, so catch blocks can branch on the
 * kind.
 */
using System;
 
namespace SelmeVia
{   
    public class EMailException : Exception
    {
        private EMailExceptionKind _Kind;
        public EMailExceptionKind Kind { get{return _Kind;}}
        public EMailException(EMailExceptionKind aKind, string aMessage) : base(aMessage) 
        {
            _Kind = aKind;
        }
    }   
}
