// Example of driver classes built on the library. ExampleVxipnpDriver and ExampleIviCDriver are
// stand-ins for driver wrappers whose instrument driver libraries are not present on this machine:
// each command-line argument is taken as the status code that the instrument driver returned.
using System;
using Agilent.TMFramework.InstrumentDriverInterop;
using Agilent.TMFramework.InstrumentIO;

namespace Example
{
    /// <summary>
    /// Stand-in for a VXIplug&amp;play driver wrapper.
    /// </summary>
    public class ExampleVxipnpDriver : VxipnpDriver
    {
        public ExampleVxipnpDriver(string resourceName)
            : base(resourceName, true, true)
        {
        }

        /// <summary>
        /// Records the status code that the instrument driver returned, and throws where it failed.
        /// </summary>
        public void Returned(int status)
        {
            SetLastStatusCode(status);
            if (VisaUtil.Failed(status))
                throw new VxipnpException(GenerateErrorMessage(), status);
        }
    }

    /// <summary>
    /// Stand-in for an IVI-C driver wrapper.
    /// </summary>
    public class ExampleIviCDriver : IviCDriver
    {
        public ExampleIviCDriver(string resourceName, string optionString)
            : base(resourceName, true, true, optionString)
        {
        }

        /// <summary>
        /// Records the status code that the instrument driver returned, and throws where it failed.
        /// </summary>
        public void Returned(int status)
        {
            SetLastStatusCode(status);
            if (VisaUtil.Failed(status))
                throw new IviCException(GenerateErrorMessage(), status);
        }
    }

    public static class Program
    {
        public static void Main(string[] args)
        {
            var vxipnp = new ExampleVxipnpDriver("GPIB0::22::INSTR");
            var iviC = new ExampleIviCDriver("GPIB0::23::INSTR", "Simulate=false");

            foreach (string arg in args)
            {
                int status = Convert.ToInt32(arg, 16);
                Call("VXIplug&play", status, () => vxipnp.Returned(status));
                Call("IVI-C", status, () => iviC.Returned(status));
            }

            Finish("VXIplug&play", vxipnp.Reset, vxipnp.Close);
            Finish("IVI-C", iviC.Reset, iviC.Close);
        }

        private static void Call(string driver, int status, Action call)
        {
            try
            {
                call();
                Console.WriteLine("{0}: the call succeeded with status 0x{1:X8}.", driver, status);
            }
            catch (VxipnpException e)
            {
                Console.WriteLine("{0}: {1}\n  StatusCode 0x{2:X8}", driver, e.Message, e.StatusCode);
            }
            catch (IviCException e)
            {
                Console.WriteLine("{0}: {1}\n  StatusCode 0x{2:X8}", driver, e.Message, e.StatusCode);
            }
        }

        private static void Finish(string driver, Action reset, Action close)
        {
            try
            {
                reset();
            }
            catch (VxipnpException e)
            {
                Console.WriteLine("{0}: Reset: {1}", driver, e.Message);
            }

            close();
            try
            {
                close();
            }
            catch (ObjectDisposedException e)
            {
                Console.WriteLine("{0}: Close again: {1}", driver, e.Message);
            }
        }
    }
}
