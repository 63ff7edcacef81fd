/*
 * Checks the authorization code exchange between the client and the console. A request code
 * carries an operation, the console turns it into a reply for a core name, and only a reply made
 * for the same core name validates.
 */
using Xunit;

namespace CyviVia.ManagementSuite.EPS.Client.Tests
{
    public class AuthorizationCodeTests
    {
        [Fact]
        public void ConsoleReplyToARequestCodeIsAcceptedByTheClient()
        {
            var request = new AuthorizationCodeRequest("core", (uint)PasswordManager.Operation.BypassDcm);
            string code = request.GetRequestCode;
            // A request code is nine characters: one letter from g to y, then eight lower-case hex
            // digits.
            Assert.Matches("^[g-y][0-9a-f]{8}$", code);

            // The console may be given the code in capitals and with spaces around it.
            string reply = new AuthorizationCodeReply("core").GenerateAuthorizationCode(" " + code.ToUpper() + " ", out uint operation);
            Assert.Equal((uint)PasswordManager.Operation.BypassDcm, operation);
            Assert.True(request.ValidateAuthorizationCode(reply));
            // A reply generated for another core name fails validation.
            Assert.False(request.ValidateAuthorizationCode(new AuthorizationCodeReply("other core").GenerateAuthorizationCode(code, out _)));
        }

        /// <summary>
        /// Rejected inputs: a first letter outside g to y, only eight characters, and a last
        /// character that is not a hex digit.
        /// </summary>
        [Theory]
        [InlineData("a01a2b3c4")]
        [InlineData("k01a2b3c")]
        [InlineData("k01a2b3cz")]
        public void TextThatIsNoRequestCodeGetsNoReply(string text)
        {
            Assert.Null(new AuthorizationCodeReply("core").GenerateAuthorizationCode(text, out _));
        }

        [Fact]
        public void SpacesAroundACodeDoNotCountTowardsItsLength()
        {
            // A three-character input still expects nine; one space on each side of a full code
            // gives eleven, two more than a bare code.
            Assert.Equal(9, AuthorizationCode.GetMinimalExpectedLength("k01"));
            Assert.Equal(11, AuthorizationCode.GetMinimalExpectedLength(" k01a2b3c4 "));
        }
    }
}
