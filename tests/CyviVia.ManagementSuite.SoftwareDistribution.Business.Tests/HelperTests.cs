using System.Text;
using Xunit;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business.Tests
{
    /// <summary>
    /// The helpers the rest of the business layer rests on: text sent to the task handler escaped and back, name searches,
    /// names cut to the database's byte limit.
    /// </summary>
    public class HelperTests
    {
        [Fact]
        public void TextIsEscapedForTheTaskHandlerAndBack()
        {
            string text = "Run \"setup\" & 'wait'\r\n\tdone";

            string escaped = TextEscapeHelper.EscapeText(text);

            Assert.Equal("Run [DQUOTE]setup[DQUOTE] &amp; [SQUOTE]wait[SQUOTE][CR][LF][TAB]done", escaped);
            Assert.Equal(text, TextEscapeHelper.UnEscapeText(escaped));
            Assert.Equal(string.Empty, TextEscapeHelper.EscapeText(null));
        }

        [Fact]
        public void NameSearchNeedsEveryWord()
        {
            Assert.True(StringMatchHelper.ContainsAll("Notepad++ 8.6 Installer", "notepad 8.6"));
            Assert.False(StringMatchHelper.ContainsAll("Notepad++ 8.6 Installer", "notepad 8.7"));
            Assert.True(StringMatchHelper.ContainsAny("Notepad++ 8.6 Installer", "word notepad"));
        }

        [Fact]
        public void NamesAreCutBelowTheByteLimit()
        {
            Assert.Equal("short", NameHelper.TruncateToMaxLengthIfNeeded("short", 10));
            string cut = NameHelper.TruncateToMaxLengthIfNeeded("Übersetzung der Pakete", 10);
            Assert.True(Encoding.UTF8.GetByteCount(cut) < 10);
            Assert.StartsWith(cut, "Übersetzung der Pakete");
        }
    }
}
