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
            Assert.Equal(string.Empty, new TestIviCDriver().MessageFor(VxipnpConstants.WarningIdQueryUnsupported));
            Assert.True(VisaUtil.Failed(VxipnpConstants.ErrorParameter1));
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
                stream.Position = 0;
                return (T)serializer.ReadObject(stream);
            }
        }
    }
}
