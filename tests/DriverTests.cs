/*
 * Checks the driver base classes through TestVxipnpDriver and TestIviCDriver, which record a
 * status code and return the base's generated message. The lifecycle tests show that constructor
 * arguments surface as properties. They also show that after Close, Reset and a second Close throw
 * ObjectDisposedException, while Dispose does not. Message tests cover success, warning, known and
 * unknown failure codes for both driver kinds. The remaining tests cover unimplemented functions
 * and exception serialization.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using Agilent.TMFramework.InstrumentIO;
using Xunit;

namespace Agilent.TMFramework.InstrumentDriverInterop.Tests
{
    public class DriverTests
    {
        [Fact]
        public void VxipnpDriverLifecycle()
        {
            var driver = new TestVxipnpDriver();
            Assert.Equal("GPIB0::22::INSTR", driver.ResourceName);
            Assert.True(driver.IdQueryOnInit);
            Assert.False(driver.ResetOnInit);

            // Close comes first; once closed, Reset and a repeated Close throw
            // ObjectDisposedException, yet Dispose after Close returns quietly.
            driver.Close();
            Assert.Throws<ObjectDisposedException>(() => driver.Reset());
            Assert.Throws<ObjectDisposedException>(() => driver.Close());
            driver.Dispose();
        }

        [Fact]
        public void IviCDriverLifecycle()
        {
            var driver = new TestIviCDriver("Simulate=true");
            Assert.Equal("TCPIP0::localhost::INSTR", driver.ResourceName);
            Assert.True(driver.IdQueryOnInit);
            Assert.True(driver.ResetOnInit);
            Assert.Equal("Simulate=true", driver.OptionString);
            // The parameterless constructor passes no option string, so OptionString is null.
            Assert.Null(new TestIviCDriver().OptionString);

            driver.Close();
            Assert.Throws<ObjectDisposedException>(() => driver.Reset());
            Assert.Throws<ObjectDisposedException>(() => driver.Close());
            driver.Dispose();
        }

        [Fact]
        public void SuccessAndWarningGiveNoMessage()
        {
            Assert.Equal(string.Empty, new TestVxipnpDriver().MessageFor(0));
            // A warning code, like success, yields an empty message, while an error code such as
            // ErrorParameter1 counts as failed.
            Assert.Equal(string.Empty, new TestIviCDriver().MessageFor(VxipnpConstants.WarningIdQueryUnsupported));
            Assert.True(VisaUtil.Failed(VxipnpConstants.ErrorParameter1));
        }

        [Theory]
        [InlineData("VXIplug&play")]
        [InlineData("IVI-C")]
        public void FailuresGiveTheirMessages(string kind)
        {
            Func<int, string> messageFor = kind == "IVI-C"
                ? new TestIviCDriver().MessageFor
                : new TestVxipnpDriver().MessageFor;

            // The full message is the code's own text, then a line naming the driver kind and the
            // code in eight hex digits, here 0xBFFC0003.
            Assert.Equal("Parameter 3 is invalid.\nThe " + kind + " instrument driver returned error code 0xBFFC0003 from Init.",
                messageFor(VxipnpConstants.ErrorParameter3));
            Assert.StartsWith("VISA error ErrorResourceNotFound.\n", messageFor(VxipnpConstants.ViErrorResourceNotFound));
            // 0xBFFC00FF has the high bit set, so as an int it is a failure, but it matches no
            // known code, so the generic text leads the message.
            Assert.StartsWith("The error code is not a known one.\n", messageFor(unchecked((int)0xBFFC00FF)));
        }

        [Fact]
        public void UnimplementedFunctionsThrowVxipnpException()
        {
            var vxipnp = new TestVxipnpDriver();
            var iviC = new TestIviCDriver();
            var thrown = new[]
            {
                Assert.Throws<VxipnpException>(() => vxipnp.Reset()),
                Assert.Throws<VxipnpException>(() => iviC.ClearError())
            };
            foreach (var e in thrown)
            {
                Assert.Equal("The driver does not implement this function.", e.Message);
                // These exceptions are raised by the base without any driver status, so StatusCode
                // is 0.
                Assert.Equal(0, e.StatusCode);
            }

            vxipnp.Close();
            iviC.Close();
            // After Close, the IVI-C ClearError still throws VxipnpException, while the
            // VXIplug&play Reset now throws ObjectDisposedException.
            Assert.Throws<VxipnpException>(() => iviC.ClearError());
            Assert.Throws<ObjectDisposedException>(() => vxipnp.Reset());
        }

        [Fact]
        public void ExceptionsKeepMessageAndStatusCodeThroughSerialization()
        {
            var vxipnp = RoundTrip(new VxipnpException("vxipnp failed", VxipnpConstants.ErrorIdQueryFailed));
            Assert.Equal("vxipnp failed", vxipnp.Message);
            Assert.Equal(VxipnpConstants.ErrorIdQueryFailed, vxipnp.StatusCode);

            var iviC = RoundTrip(new IviCException("IVI-C failed", IviCConstants.ErrorInvalidResponse));
            Assert.Equal("IVI-C failed", iviC.Message);
            Assert.Equal(IviCConstants.ErrorInvalidResponse, iviC.StatusCode);
        }

        private static T RoundTrip<T>(T exception)
        {
            var serializer = new DataContractSerializer(typeof(T));
            using (var stream = new MemoryStream())
            {
                serializer.WriteObject(stream, exception);
                // Rewind to the start, or ReadObject would find nothing to read at the end of the
                // stream.
                stream.Position = 0;
                return (T)serializer.ReadObject(stream);
            }
        }
    }
}
