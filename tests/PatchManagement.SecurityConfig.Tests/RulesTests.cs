/*
 * Checks two parsers directly, without the console: the firewall's custom scope checker, which
 * returns either an empty string or an error key, and the trusted file list's import line reader.
 */
using System;
using FileRights = CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.FileRights;
using CyviVia.ManagementSuite.PatchManagement.FirewallConfiguration;
using CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.TrustedFileList;
using Xunit;

namespace CyviVia.ManagementSuite.PatchManagement.SecurityConfig.Tests
{
    // The rules the editors rest on: the Windows firewall's custom scope and the trusted file list's import lines.
    public class RulesTests
    {
        /// <summary>
        /// Each case pairs a scope with its expected result, where an empty string means accepted.
        /// Masks may be dotted or a prefix of up to 32. A leading-zero octet, an all-ones address,
        /// a non-contiguous mask or a second slash is refused.
        /// </summary>
        [Theory]
        [InlineData("10.0.0.0/255.255.255.0,192.168.1.7", "")]
        [InlineData("10.0.0.0/24,10.1.0.0/32", "")]
        [InlineData("", "Error.CustomScopeCannotBeBlank")]
        [InlineData("10.0.0.1/8/8", "Error.InvalidCustomScopeListFormat")]
        [InlineData("255.255.255.255", "Error.InvalidIPAddressInCustomScope")]
        [InlineData("10.0.0.256", "Error.InvalidIPAddressInCustomScope")]
        [InlineData("10.0.0", "Error.InvalidIPAddressInCustomScope")]
        [InlineData("10.0.0.01", "Error.InvalidIPAddressInCustomScope")]
        [InlineData("10.0.0.0/33", "Error.InvalidIPAddressInCustomScope")]
        [InlineData("10.0.0.0/255.0.255.0", "Error.InvalidIPAddressInCustomScope")]
        [InlineData("10.0.0.0/0.255.255.255", "Error.InvalidIPAddressInCustomScope")]
        public void FirewallCustomScope_TakesAddressesAndSubnets_NamesWhatIsWrong(string scope, string error)
        {
            Assert.Equal(error, new CustomScopeChecker().Validate(scope));
        }

        [Fact]
        public void TrustedFileImportLine_KeepsQuotedCommas_DecodesTheHash_TakesTheNamedRightsOnly()
        {
            // Quoted fields keep their commas. The second argument becomes the AgentBehaviorID,
            // and the last field lists the rights separated by spaces, with a trailing space.
            TrustedFile file = TrustedFile.CreateFromString("\"setup, full.exe\",1024,1.2,\"Contoso, Ltd\",Setup,AAEC,ab12,cd34,run tf_read ", 7);

            Assert.Equal("setup, full.exe", file.FileName);
            Assert.Equal(1024, file.FileSize);
            Assert.Equal("Contoso, Ltd", file.CompanyName);
            Assert.Equal(7, file.AgentBehaviorID);
            // The MD5 field is kept as base64 text, which the check decodes, while the SHA1 field
            // is kept as written.
            Assert.Equal(new byte[] { 0, 1, 2 }, Convert.FromBase64String(file.MD5Hash));
            Assert.Equal("ab12", file.SHA1Hash);
            Assert.True(file.ContainsRight(FileRights.RUN) && file.ContainsRight(FileRights.TF_READ));
            Assert.False(file.ContainsRight(FileRights.TF_LIST));

            // A line one field short fails with FormatException, and an unknown right name fails
            // with ArgumentException.
            Assert.Throws<FormatException>(() => TrustedFile.CreateFromString("setup.exe,1024,1.2,Contoso,Setup,AAEC,ab12,run", 7));
            Assert.Throws<ArgumentException>(() => TrustedFile.CreateFromString("setup.exe,1024,1.2,Contoso,Setup,AAEC,ab12,cd34,fly", 7));
        }
    }
}
