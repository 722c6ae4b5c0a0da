/*
 * Defines the exception the drivers throw, which carries an optional integer status code alongside
 * the message. The code survives serialization because GetObjectData writes it under the
 * "StatusCode" key and the protected deserialization constructor reads it back.
 */
using System;
using System.Runtime.Serialization;

namespace Agilent.TMFramework.InstrumentDriverInterop
{
    /// <summary>
    /// Exception class. Different exceptions can be derived from this exception to indicate 
    /// specific types of errors.
    /// </summary>
    [Serializable]
    public class VxipnpException : ApplicationException, ISerializable
    {
        #region Private Members

        /// <summary>
        /// Exception information taken from the instrument driver.        
        /// </summary>
        private int m_statusCode;
        #endregion

        #region Constructors

        public VxipnpException()
            : base()
        { }

        public VxipnpException(string message)
            : base(message)
        { }

        public VxipnpException(string message, Exception innerException)
            : base(message, innerException)
        { }

        /// <summary>
        /// This is the only public constructor that sets the status code; the other three leave it
        /// at 0.
        /// </summary>
        public VxipnpException(string message, int statusCode)
            : base(message)
        {
            m_statusCode = statusCode;
        }

        protected VxipnpException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // SerializationInfo.GetInt32 throws if the data has no StatusCode entry, so this key
            // must match the one written in GetObjectData.
            m_statusCode = info.GetInt32("StatusCode");
        }
        #endregion

        #region Public Members

        public int StatusCode
        {
            get
            {
                return m_statusCode;
            }
        }
        #endregion

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            info.AddValue("StatusCode", m_statusCode);
        }
    }
}
