namespace Agilent.TMFramework.InstrumentIO
{
    /// <summary>
    /// Helpers for VISA status codes.
    /// </summary>
    public sealed class VisaUtil
    {
        /// <summary>
        /// Hide default constructor.
        /// </summary>
        private VisaUtil()
        {
        }

        /// <summary>
        /// A VISA failure has the high bit set, so as int it is negative. Success (0) and the
        /// completion codes, warnings among them, are not failures.
        /// </summary>
        public static bool Failed(int status)
        {
            return status < 0;
        }
    }
}
