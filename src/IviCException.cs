using System;
using System.Runtime.Serialization;

namespace Agilent.TMFramework.InstrumentDriverInterop
{
#region Exception Class Definition.

    /// <summary>
    /// Defines an exception class. Different exceptions can be derived from this exception to indicate 
    /// specific types of errors.
    /// </summary>
    [Serializable]
    public class IviCException : ApplicationException, ISerializable
    {
        /// <summary>
        /// Exception information taken from the instrument driver.        
        /// </summary>
        private int m_statusCode;

        /// <summary>
        /// Constructs an exception with no descriptive information.
        /// </summary>
        public IviCException()
        { }

        /// <summary>
        /// Constructs an exception with a descriptive message.
        /// </summary>
        /// <param name="message">Description of the error</param>
        public IviCException(string message)
            : base(message)
        { }

        /// <summary>
        /// Constructs an exception with a message and an inner exception that caused this exception.
        /// </summary>
        /// <param name="message">Description of the error</param>
        /// <param name="innerException">Exception that caused this exception to be generated.</param>
        public IviCException(string message, Exception innerException)
            : base(message, innerException)
        { }

        /// <summary>
        /// Constructs an exception with a message and a code that indicates what caused the error.
        /// </summary>
        /// <param name="message">Description of the error</param>
        /// <param name="statusCode"></param>
        public IviCException(string message, int statusCode)
            : base(message)
        {
            // Only this constructor records a status code. The others leave StatusCode at 0.
            m_statusCode = statusCode;
        }

        /// <summary>
        /// Constructs an exception with information to be serialized and sent over a connection medium.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected IviCException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // The key must match the one written in GetObjectData. If the key is missing, GetInt32
            // throws SerializationException.
            m_statusCode = info.GetInt32("StatusCode");
        }

        /// <summary>
        /// Returns the status code returned by the instrument driver.
        /// </summary>
        public int StatusCode
        {
            get
            {
                // This is 0 unless the exception was built with a status code or deserialized with
                // one.
                return m_statusCode;
            }
        }

        /// <summary>
        /// Puts whatever extra class information is needed into the information object.
        /// </summary>
        /// <param name="info">SerializationInfo object containing info about all member variables of this object.</param>
        /// <param name="context">StreamingContext that describes the source and destination.</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The base call runs first so the message and inner exception are stored along with
            // the status code.
            base.GetObjectData(info, context);

            // This key name is read back by the protected deserialization constructor.
            info.AddValue("StatusCode", m_statusCode);
        }
    }

#endregion
}
