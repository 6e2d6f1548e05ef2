/*
 * Declares an exception type that adds nothing to ApplicationException; its three constructors
 * only forward an optional message and inner exception to the base class.
 */
using System;

namespace torneTec.SystemDesk.Components.RunnableMappingEditor.Exceptions
{
    [Serializable]
    public class CIdentifierFormatException : ApplicationException
    {
        public CIdentifierFormatException()
        {
        }

        public CIdentifierFormatException(string message) : base(message)
        {
        }

        public CIdentifierFormatException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
