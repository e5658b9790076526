/*
 * Serializable exception base that adds no state; each constructor forwards its arguments
 * unchanged to System.Exception.
 */
using System;

namespace Dorvimex.Core.Exceptions
{
    /// <summary>
    /// Base Exception, all customized exception should be this.
    /// </summary>
	[System.Serializable]
    public class DorvimexExceptionBase : Exception
    {
        public DorvimexExceptionBase() : base() { }
        public DorvimexExceptionBase(string message) : base(message) { }
        public DorvimexExceptionBase(string message, Exception innerException) : base(message, innerException) {}
        /// <summary>
        /// Deserialization constructor; protected, so only subclasses and the serialization runtime
        /// invoke it.
        /// </summary>
        protected DorvimexExceptionBase(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
    }
}
