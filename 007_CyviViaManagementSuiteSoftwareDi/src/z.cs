namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    /// <summary>
    /// A text and the escape sequence that stands for it (TextEscapeHelper).
    /// </summary>
    public class z<T1, T2>
    {
        public T1 ShortName { get; }
        public T2 EscapedName { get; }

        public z(T1 shortName, T2 escapedName)
        {
            ShortName = shortName;
            EscapedName = escapedName;
        }
    }
}
