/*
 * Checks, through xUnit facts, how ServiceCallResult decides whether a server reply succeeded. The
 * transport flag must be true, the body must parse, and its IsSuccess must be true. A second fact
 * covers the overload that also splits the reply's Message on '|' into header, content and code.
 * It also shows that this overload keeps generic texts when the call itself failed.
 */
using Utility.SimpleJSON;
using Xunit;

namespace Casino.Tests
{
    /// <summary>The success check every server reply goes through (the shared ServiceCallResult).</summary>
    public class ServiceCallResultTests
    {
        [Fact]
        public void CheckMessageSuccess_NeedsATransportSuccessAParsableBodyAndIsSuccessTrue()
        {
            JSONNode node;
            // Each case takes away one condition: a failed transport with a good body, a null
            // body, the text null, HTML that the parser throws on, and IsSuccess false.
            Assert.False(new ServiceCallResult(false, "{\"IsSuccess\":true}").CheckMessageSuccess(out node));
            Assert.False(new ServiceCallResult(true, null).CheckMessageSuccess(out node));
            Assert.False(new ServiceCallResult(true, "null").CheckMessageSuccess(out node));
            Assert.False(new ServiceCallResult(true, "<html>").CheckMessageSuccess(out node));
            Assert.False(new ServiceCallResult(true, "{\"IsSuccess\":false}").CheckMessageSuccess(out node));
            // Only this case meets every condition, and its out node is the parsed root.
            Assert.True(new ServiceCallResult(true, "{\"IsSuccess\":true,\"Balance\":12.5}").CheckMessageSuccess(out node));
            // 12.5 is exactly representable as a float, so exact equality is safe here.
            Assert.Equal(12.5f, node["Balance"].AsFloat);
        }

        [Fact]
        public void CheckMessageSuccess_SplitsTheServersMessageIntoHeaderContentAndCode()
        {
            JSONNode node;
            string header, content, code;
            // The three pieces come back in the order they appear around the two '|' separators:
            // header, then content, then code.
            bool ok = new ServiceCallResult(true, "{\"IsSuccess\":false,\"Message\":\"Login failed|Wrong password|#1001\"}")
                .CheckMessageSuccess(out node, out header, out content, out code);
            Assert.False(ok);
            Assert.Equal("Login failed", header);
            Assert.Equal("Wrong password", content);
            Assert.Equal("#1001", code);

            // A failed connection keeps the generic texts
            new ServiceCallResult(false, null).CheckMessageSuccess(out node, out header, out content, out code);
            // Only the header is asserted here; the content and code of a failed connection are
            // left unchecked.
            Assert.Equal("Connection Error", header);

            // A success without a message is still a success
            Assert.True(new ServiceCallResult(true, "{\"IsSuccess\":true}").CheckMessageSuccess(out node, out header, out content, out code));
        }
    }
}
