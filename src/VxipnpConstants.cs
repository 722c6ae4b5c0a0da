/*
 * Defines the same status codes and on/off values as IviCConstants, with identical numbers, on a
 * class whose only constructor is private, so it is used purely through its constants. The
 * GenerateErrorMessage method in both driver bases switches on these error codes to choose a
 * message resource.
 */
namespace Agilent.TMFramework.InstrumentDriverInterop
{
    #region Constants Definition.

    /// <summary>
    /// Holds pre-defined constants.
    /// </summary>
    public sealed class VxipnpConstants
    {
        /// <summary>
        /// Hide default constructor.
        /// </summary>
        private VxipnpConstants()
        {
        }

        // VISA error codes
        public const int ViErrorResourceNotFound = unchecked((int)0xBFFF0011);

        // Standard Cross-Class completion codes	
        public const int WarningIdQueryUnsupported = 0x3FFC0101;
        public const int WarningResetUnsupported = 0x3FFC0102;
        public const int WarningSelfTestUnsupported = 0x3FFC0103;
        public const int WarningErrorQueryUnsupported = 0x3FFC0104;
        public const int WarningRevisionQueryUnsupported = 0x3FFC0105;
        
        // Standard Cross-Class error codes	
        public const int ErrorParameter1 = unchecked((int)0xBFFC0001);	
        /// <summary>
        /// Each parameter error code selects its own Vxipnp_Error_ParameterN resource in
        /// GenerateErrorMessage; the unchecked cast keeps the high bit set, which makes the int
        /// value negative.
        /// </summary>
        public const int ErrorParameter2 = unchecked((int)0xBFFC0002);
        public const int ErrorParameter3 = unchecked((int)0xBFFC0003);
        public const int ErrorParameter4 = unchecked((int)0xBFFC0004);
        public const int ErrorParameter5 = unchecked((int)0xBFFC0005);
        public const int ErrorParameter6 = unchecked((int)0xBFFC0006);
        public const int ErrorParameter7 = unchecked((int)0xBFFC0007);
        public const int ErrorParameter8 = unchecked((int)0xBFFC0008);
        public const int ErrorIdQueryFailed = unchecked((int)0xBFFC0011);
        public const int ErrorInvalidResponse = unchecked((int)0xBFFC0012);
        
        // Standard Cross-Class values
        public const int ViOn = 1;
        public const int ViOff = 0;
    }
    #endregion

}
