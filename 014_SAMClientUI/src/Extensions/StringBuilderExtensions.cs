using System.Text;

namespace SAM.Client.UI.Extensions
{
    /// <summary>
    /// Provides extension methods for the <see cref="StringBuilder"/> class.
    /// </summary>
    public static class StringBuilderExtensions
    {
        /// <summary>
        /// Appends formatted data to the <see cref="StringBuilder"/> instance, followed by a carriage-return line-feed ("\r\n").
        /// </summary>
        /// <param name="stringBuilder">The instance of <see cref="StringBuilder"/> to format.</param>
        /// <param name="formatTemplate">The template into which the values should be inserted.</param>
        /// <param name="args">The values to insert according to the formatting defined in <paramref name="formatTemplate"/>.</param>
        /// <returns>the instance of <see cref="StringBuilder"/> on which the method was called.</returns>
        public static StringBuilder AppendFormatLine(this StringBuilder stringBuilder, string formatTemplate, params object[] args)
        {
            // The line break is appended after the formatted text, so each call ends with a CRLF
            // and the next append starts on a fresh line.
            return stringBuilder.AppendFormat(formatTemplate, args).AppendLine();
        }
    }
}
