namespace Agilent.TMFramework.InstrumentDriverInterop.Tests
{
    /// <summary>
    /// Derived as a caller derives its driver: records a status code that the instrument driver
    /// returned and asks the base for its message.
    /// </summary>
    public class TestVxipnpDriver : VxipnpDriver
    {
        public TestVxipnpDriver()
            : base("GPIB0::22::INSTR", true, false)
        {
        }

        public string MessageFor(int status)
        {
            SetLastStatusCode(status);
            return GenerateErrorMessage();
        }
    }

    public class TestIviCDriver : IviCDriver
    {
        public TestIviCDriver()
            : base("GPIB0::22::INSTR", false, true)
        {
        }

        public TestIviCDriver(string optionString)
            : base("TCPIP0::localhost::INSTR", true, true, optionString)
        {
        }

        public string MessageFor(int status)
        {
            SetLastStatusCode(status);
            return GenerateErrorMessage();
        }
    }
}
