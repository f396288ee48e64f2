/*
 * Checks GladResult: for every result code, its two flags must match that code, and ToString must
 * write the code, description and exception message as XML elements.
 */
using System;
using Tallanor.Plugin;
using Xunit;

namespace BraviVel.Tests
{
    public class PluginTests
    {
        [Fact]
        public void SucceededOnlyForSuccessAndIsPendingOnlyForPending()
        {
            // Iterates every defined code, so a newly added code is checked without changing the
            // test.
            foreach (GladResultCode code in Enum.GetValues(typeof(GladResultCode)))
            {
                GladResult result = new GladResult(code);
                Assert.Equal(code == GladResultCode.Success, result.Succeeded);
                Assert.Equal(code == GladResultCode.Pending, result.IsPending);
            }
        }

        [Fact]
        public void ToStringWritesTheCodeDescriptionAndExceptionMessage()
        {
            Assert.Equal("<GladResult><ResultCode>Pending</ResultCode><Description></Description><Exception></Exception></GladResult>", GladResult.Pending.ToString());
            // The constructor that takes an exception sets the code to HasException and uses the
            // exception's Message as its text.
            Assert.Equal("<GladResult><ResultCode>HasException</ResultCode><Description>listing</Description><Exception>disk gone</Exception></GladResult>", new GladResult("listing", new Exception("disk gone")).ToString());
        }
    }
}
