/*
 * Provides an abstract base that holds a driver's connection settings (resource name, ID-query and
 * reset flags, an option string) plus a session handle and a last status code, which subclasses
 * store through protected setters. Its public operations are virtual and, unless overridden, throw
 * VxipnpException via UnimplementedFunction. The utility operations first call VerifyObjectState,
 * so a disposed object raises ObjectDisposedException instead. Disposal only flips a flag, and
 * repeated calls do nothing. Subclasses store a status code and then call GenerateErrorMessage to
 * turn it into localized text from the resource manager.
 */
using System;
using System.Resources;

using Agilent.TMFramework.InstrumentIO;

namespace Agilent.TMFramework.InstrumentDriverInterop
{
#region Using Directives.

#endregion

/// <summary>
/// Summary description for IviCDriver.
/// </summary>
public abstract class IviCDriver : MarshalByRefObject, IDisposable
{
    #region Private Members

    /// <summary>
    /// Captured at construction and only read back through properties; nothing in this class
    /// changes these settings later.
    /// </summary>
    private string m_resourceName;
    private bool m_idQueryOnInit;
    private bool m_resetOnInit;
    private string m_optionString;
    /// <summary>
    /// Is 0 until a subclass calls SetViSessionHandle.
    /// </summary>
    private int m_viSessionHandle;
    /// <summary>
    /// Left at the default 0 until SetLastStatusCode is called; GenerateErrorMessage reads it
    /// through LastStatusCode.
    /// </summary>
    private int m_lastStatusCode;
    /// <summary>
    /// Once true it is never reset, so every VerifyObjectState call after disposal throws.
    /// </summary>
    private bool m_disposed;
    /// <summary>
    /// Strings are looked up in the resource set tied to the VxipnpDriver type, not to this class.
    /// </summary>
    private ResourceManager m_rm;

    #endregion

    // Connection Services functions

    #region Protected Constructor

	protected IviCDriver(string resourceName, bool idQuery, bool reset)
	{
		// This three-argument form leaves m_optionString null, so OptionString returns null for
		// drivers built through it.
		m_resourceName = resourceName;
		m_idQueryOnInit = idQuery;
		m_resetOnInit = reset;
		m_viSessionHandle = 0;
		m_rm = new ResourceManager(typeof(VxipnpDriver));
		m_disposed = false;
	}

	protected IviCDriver(string resourceName, bool idQuery, bool reset, string optionString)
	{
		m_resourceName = resourceName;
		m_idQueryOnInit = idQuery;
		m_resetOnInit = reset;
		m_optionString = optionString;
		m_viSessionHandle = 0;
		m_rm = new ResourceManager(typeof(VxipnpDriver));
		m_disposed = false;
	}

	#endregion

	#region Destructor

	/// <summary>
	/// Destructor for IviCDriver
	/// </summary>
	~IviCDriver()
	{
		// Runs only if Dispose() was never called, because Dispose suppresses finalization; it
		// passes false because other managed objects may already have been finalized.
		Dispose(false);
	}

	#endregion

	#region Connection Services functions

	public void Close()
	{
		// The check comes first, so a second Close throws ObjectDisposedException, while a second
		// Dispose returns quietly.
		VerifyObjectState();

		Dispose();
	}

	public void Dispose()
	{
		Dispose(true);
		// Removes the object from the finalization queue so the finalizer does not run
		// Dispose(false) afterwards.
		GC.SuppressFinalize(this);
	}

	/// <summary>
	/// Sets the disposed flag at most once; the disposing argument is not read here, so the
	/// finalizer and explicit calls behave the same.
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

    /// <summary>
    /// Returns the ResourceName string passed to the driver during construction.
    /// </summary>
	public string ResourceName
	{
		get
		{
			return m_resourceName;
		}
	}

    /// <summary>
    /// Returns the IdQueryOnInit flag passed to the driver during construction.
    /// </summary>
    public bool IdQueryOnInit
	{
		get
		{
			return m_idQueryOnInit;
		}
	}

    /// <summary>
    /// Returns the ResetOnInit flag passed to the driver during construction.
    /// </summary>
    public bool ResetOnInit
	{
		get
		{
			return m_resetOnInit;
		}
	}

    /// <summary>
    /// Returns the OptionString string passed to the driver during construction.
    /// </summary>
    public string OptionString
	{
		get
		{
			return m_optionString;
		}
	}

    /// <summary>
    /// Returns the VISA session handle for the instrument.
    /// </summary>
	public int ViSessionHandle
	{
		get
		{
			return m_viSessionHandle;
		}
	}

    /// <summary>
    /// Returns the last VISA status code. It could either be a success, warning, or failure status code.
    /// </summary>
	public int LastStatusCode
	{
		get
		{
			return m_lastStatusCode;
		}
	}

    /// <summary>
    /// Returns the Resource Manager that holds all the driver's strings.
    /// </summary>
    protected ResourceManager Rm
    {
        get
        {
            return m_rm;
        }
    }

    #endregion
	
	#region Other Utility Member functions

	/// <summary>
	/// Each utility operation checks disposal before the unimplemented fallback. Until a subclass
	/// overrides it, callers see ObjectDisposedException after Close and VxipnpException otherwise.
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

    // Protected IviCDriver member functions

    #region Protected Functions

	protected void SetViSessionHandle(int handle)
	{
		// No validation is done: any int, including 0, is stored as the handle.
		m_viSessionHandle = handle;
	}

	/// <summary>
	/// Call this before GenerateErrorMessage, which formats whatever code was last stored here.
	/// </summary>
	protected void SetLastStatusCode(int code)
	{
		m_lastStatusCode = code;
	}

	protected void VerifyObjectState()
	{
		// Uses the runtime type's name, so the exception names the concrete subclass rather than
		// IviCDriver.
		if (m_disposed)
			throw new ObjectDisposedException(this.GetType().ToString());
	}

    #endregion

    #region Functions to be supported by IVI-C drivers

    /// <summary>
    /// Unlike the utility operations above, these members do not call VerifyObjectState, so after
    /// disposal they still throw VxipnpException rather than ObjectDisposedException.
    /// </summary>
    public virtual void ClearError()
    {
        UnimplementedFunction();
    }

    public virtual void Disable()
    {
        UnimplementedFunction();
    }

    public virtual void GetAttributeViInt32(
                                 string   repCapIdentifier,
                                 int      attributeID,
                             ref int      attributeValue)
    {
        UnimplementedFunction();
    }

    public virtual void GetAttributeViReal64(
                                 string   repCapIdentifier,
                                 int      attributeID,
                             ref double   attributeValue)
    {
        UnimplementedFunction();
    }

    public virtual void GetAttributeViBoolean(
                                  string   repCapIdentifier,
                                  int      attributeID,
                              ref bool     attributeValue)
    {
        UnimplementedFunction();
    }

    public virtual void GetAttributeViSession(
                                  string   repCapIdentifier,
                                  int      attributeID,
                              ref int      attributeValue)
    {
        UnimplementedFunction();
    }

    /// <summary>
    /// The buffer size is passed alongside the ref string; the base ignores both and throws.
    /// </summary>
    public virtual void GetAttributeViString(
                                 string   repCapIdentifier,
                                 int      attributeID,
                                 int      attributeValueBufferSize,
                             ref string   attributeValue)
    {
        UnimplementedFunction();
    }

    public virtual void GetError(
                         ref int      errorCode,
                             int      errorDescriptionBufferSize,
                         ref string   errorDescription)
    {
        UnimplementedFunction();
    }

    public virtual void InvalidateAllAttributes()
    {
        UnimplementedFunction();
    }

    /// <summary>
    /// Because the flag is passed by ref, an override can read and replace the caller's value; the
    /// base touches neither.
    /// </summary>
    public virtual void LockSession(ref bool callerHasLock)
    {
        UnimplementedFunction();
    }

    public virtual void ResetWithDefaults()
    {
        UnimplementedFunction();
    }

    public virtual void SetAttributeViInt32(
                                 string   repCapIdentifier,
                                 int      attributeID,
                                 int      attributeValue)
    {
        UnimplementedFunction();
    }

    public virtual void SetAttributeViReal64(
                                 string   repCapIdentifier,
                                 int      attributeID,
                                 double   attributeValue)
    {
        UnimplementedFunction();
    }

    public virtual void SetAttributeViBoolean(
                                  string   repCapIdentifier,
                                  int      attributeID,
                                  bool     attributeValue)
    {
        UnimplementedFunction();
    }

    public virtual void SetAttributeViString(
                                 string   repCapIdentifier,
                                 int      attributeID,
                                 string   attributeValue)
    {
        UnimplementedFunction();
    }

    public virtual void SetAttributeViSession(
                                  string   repCapIdentifier,
                                  int      attributeID,
                                  int      attributeValue)
    {
        UnimplementedFunction();
    }

    public virtual void UnlockSession(ref bool callerHasLock)
    {
        UnimplementedFunction();
    }

    /// <summary>
    /// Returns an empty string when VisaUtil.Failed does not flag LastStatusCode. Otherwise it
    /// returns a localized message built from a code-specific line and the general
    /// Driver_ErrorReturned text.
    /// </summary>
    protected string GenerateErrorMessage()
    {
        string additionalInfo = null;
        string errorMessage;

        if (VisaUtil.Failed(this.LastStatusCode))
        {
            string error = Rm.GetString("Driver_ErrorReturned");

            // Codes are matched against VxipnpConstants, whose values equal those in
            // IviCConstants; for example, ErrorParameter3 selects the Vxipnp_Error_Parameter3
            // resource.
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

                    // Enum.GetName returns null when VisaStatus has no member with this value,
                    // which selects the generic unknown-error text instead.
                    string name = Enum.GetName(typeof(VisaStatus), this.LastStatusCode);

                    if (name != null)
                        additionalInfo = string.Format(Rm.GetString("Vxipnp_VISA_Error"), name);
                    else
                        additionalInfo = Rm.GetString("Vxipnp_NotKnownVppError");

                    break;
            }

            // LastStatusCode, the literal "IVI-C" and "Init" become format arguments 0, 1 and 2 of
            // the Driver_ErrorReturned text.
            errorMessage = string.Format(error, this.LastStatusCode, "IVI-C", "Init");

            // ResourceManager.GetString returns null for a missing key, and then only the general
            // line is returned. Otherwise the result is the code-specific text, a newline, then
            // the general text.
            if (additionalInfo != null)
                errorMessage = additionalInfo + "\n" + errorMessage;
        }
        else
            errorMessage = string.Empty;

        return errorMessage;
    }

    protected void UnimplementedFunction()
    {
        // Always throws, with the Vxipnp_UnimplementedFunction resource as the message; StatusCode
        // stays 0 because the message-only exception constructor is used.
        throw new VxipnpException(Rm.GetString("Vxipnp_UnimplementedFunction"));
    }

    #endregion
}
}
