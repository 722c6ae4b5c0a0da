/*
 * Defines the abstract base for VXIplug&play-style drivers, with the same lifecycle and error
 * formatting as IviCDriver but no option string and a single constructor. Subclasses record the
 * session handle and status code through protected setters and call GenerateErrorMessage to
 * produce text. Each public operation here first checks that the object has not been disposed,
 * then throws VxipnpException unless it is overridden. Disposal only marks a flag, and repeated
 * Dispose calls are ignored.
 */
using System;
using System.Resources;

using Agilent.TMFramework.InstrumentIO;

namespace Agilent.TMFramework.InstrumentDriverInterop
{
    #region Using Directives.

    #endregion

    /// <summary>
    /// Summary description for VxipnpDriver.
    /// </summary>
    public abstract class VxipnpDriver : MarshalByRefObject, IDisposable
    {
        #region Private Members

        private string m_resourceName;
        private bool m_idQueryOnInit;
        private bool m_resetOnInit;
        /// <summary>
        /// Is zero from construction until SetViSessionHandle is called; nothing in this class
        /// opens or closes a session.
        /// </summary>
        private int m_viSessionHandle;
        private int m_lastStatusCode;
        /// <summary>
        /// Read by VerifyObjectState; once Dispose(bool) sets it, it is never cleared.
        /// </summary>
        private bool m_disposed;
        private ResourceManager m_rm;
        #endregion

        // Connection Services functions

        #region Constructor

        protected VxipnpDriver(string resourceName, bool idQuery, bool reset)
        {
            m_resourceName = resourceName;
            m_idQueryOnInit = idQuery;
            m_resetOnInit = reset;
            m_viSessionHandle = 0;
            // Keys such as Vxipnp_UnimplementedFunction and Driver_ErrorReturned are resolved from
            // this type's resource set.
            m_rm = new ResourceManager(typeof(VxipnpDriver));
            m_disposed = false;
        }

        #endregion

        #region Destructor

        /// <summary>
        /// Destructor for VxipnpDriver
        /// </summary>
        ~VxipnpDriver()
        {
            // The finalizer path is reached only when Dispose() was not called, because that call
            // suppresses finalization.
            Dispose(false);
        }

        #endregion

        #region Connection Services functions

        public void Close()
        {
            // A Close after disposal throws ObjectDisposedException here, before Dispose is
            // reached.
            VerifyObjectState();

            Dispose();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The disposing flag is ignored; the method only guards against running twice and marks
        /// the object disposed. Overrides that release resources must call this base, or
        /// VerifyObjectState will never detect disposal.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (m_disposed)
                return;

            m_disposed = true;
        }

        #endregion

        // Initialization attributes

        #region Public Properties

        public string ResourceName
        {
            get
            {
                return m_resourceName;
            }
        }

        public bool IdQueryOnInit
        {
            get
            {
                return m_idQueryOnInit;
            }
        }

        public bool ResetOnInit
        {
            get
            {
                return m_resetOnInit;
            }
        }

        public int ViSessionHandle
        {
            get
            {
                return m_viSessionHandle;
            }
        }

        public int LastStatusCode
        {
            get
            {
                return m_lastStatusCode;
            }
        }

        protected ResourceManager Rm
        {
            get
            {
                return m_rm;
            }
        }

        #endregion
        
        #region Public Functions

        /// <summary>
        /// All five operations run VerifyObjectState first, so the disposal check fails before the
        /// unimplemented exception is thrown.
        /// </summary>
        public virtual void Reset()
        {
            VerifyObjectState();

            UnimplementedFunction();
        }

        public virtual void SelfTest(ref short testResult, ref string testMessage)
        {
            VerifyObjectState();

            UnimplementedFunction();
        }

        public virtual void RevisionQuery(ref string driverRev, ref string instrRev)
        {
            VerifyObjectState();

            UnimplementedFunction();
        }

        public virtual void ErrorQuery(ref int error, ref string errorMessage)
        {
            VerifyObjectState();

            UnimplementedFunction();
        }

        public virtual void ErrorMessage(int errorCode, ref string message)
        {
            VerifyObjectState();

            UnimplementedFunction();
        }

        #endregion

        // Protected VxipnpDriver member functions

        #region Protected Functions

        protected void SetViSessionHandle(int handle)
        {
            m_viSessionHandle = handle;
        }

        protected void SetLastStatusCode(int code)
        {
            // Any value is accepted; GenerateErrorMessage later decides from it whether there is
            // an error to report.
            m_lastStatusCode = code;
        }

        protected void VerifyObjectState()
        {
            if (m_disposed)
                throw new ObjectDisposedException(this.GetType().ToString());
        }

        protected void UnimplementedFunction()
        {
            // Uses the message-only exception constructor, so the thrown exception's StatusCode is
            // 0.
            throw new VxipnpException(Rm.GetString("Vxipnp_UnimplementedFunction"));
        }
        #endregion

        #region Error Message Functions

        /// <summary>
        /// Example: with LastStatusCode set to VxipnpConstants.ErrorInvalidResponse and
        /// VisaUtil.Failed reporting it, the result is the Vxipnp_Error_InvResponse text, a
        /// newline, then Driver_ErrorReturned formatted with the code, "VXIplug&amp;play" and
        /// "Init". A code that VisaUtil.Failed does not flag yields string.Empty.
        /// </summary>
        protected string GenerateErrorMessage()
        {
            string additionalInfo = null;
            string errorMessage;

            if (VisaUtil.Failed(this.LastStatusCode))
            {
                string error = Rm.GetString("Driver_ErrorReturned");

                switch (this.LastStatusCode)
                {
                    case VxipnpConstants.ErrorIdQueryFailed:
                        additionalInfo = Rm.GetString("Vxipnp_Error_FailIdQuery");
                        break;
                    case VxipnpConstants.ErrorInvalidResponse:
                        additionalInfo = Rm.GetString("Vxipnp_Error_InvResponse");
                        break;
                    case VxipnpConstants.ErrorParameter1:
                        additionalInfo = Rm.GetString("Vxipnp_Error_Parameter1");
                        break;
                    case VxipnpConstants.ErrorParameter2:
                        additionalInfo = Rm.GetString("Vxipnp_Error_Parameter2");
                        break;
                    case VxipnpConstants.ErrorParameter3:
                        additionalInfo = Rm.GetString("Vxipnp_Error_Parameter3");
                        break;
                    case VxipnpConstants.ErrorParameter4:
                        additionalInfo = Rm.GetString("Vxipnp_Error_Parameter4");
                        break;
                    case VxipnpConstants.ErrorParameter5:
                        additionalInfo = Rm.GetString("Vxipnp_Error_Parameter5");
                        break;
                    case VxipnpConstants.ErrorParameter6:
                        additionalInfo = Rm.GetString("Vxipnp_Error_Parameter6");
                        break;
                    case VxipnpConstants.ErrorParameter7:
                        additionalInfo = Rm.GetString("Vxipnp_Error_Parameter7");
                        break;
                    case VxipnpConstants.ErrorParameter8:
                        additionalInfo = Rm.GetString("Vxipnp_Error_Parameter8");
                        break;
                    default:

                        // For codes outside the cases above, a matching VisaStatus member name is
                        // inserted into Vxipnp_VISA_Error; if there is no match,
                        // Vxipnp_NotKnownVppError is used.
                        string name = Enum.GetName(typeof(VisaStatus), this.LastStatusCode);

                        if (name != null)
                            additionalInfo = string.Format(Rm.GetString("Vxipnp_VISA_Error"), name);
                        else
                            additionalInfo = Rm.GetString("Vxipnp_NotKnownVppError");

                        break;
                }

                errorMessage = string.Format(error, this.LastStatusCode, "VXIplug&play", "Init");

                // Guards against GetString returning null for a missing resource key, in which
                // case only the general line is returned.
                if (additionalInfo != null)
                    errorMessage = additionalInfo + "\n" + errorMessage;
            }
            else
                errorMessage = string.Empty;

            return errorMessage;
        }

        #endregion
    }
}
