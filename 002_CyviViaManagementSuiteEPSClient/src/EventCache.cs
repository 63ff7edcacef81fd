using System;
using System.Collections.Generic;

namespace CyviVia.ManagementSuite.EPS.Client
{
    /// <summary>
    /// Programs whose violations the user no longer wants to be told of, kept while the client runs.
    /// </summary>
    public static class EventCache
    {
        private static readonly HashSet<string> permanent = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        public static bool IsPermanent(string source)
        {
            lock (permanent)
            {
                return permanent.Contains(source);
            }
        }

        public static void SetPermanent(string source, bool value)
        {
            lock (permanent)
            {
                if (value)
                    permanent.Add(source);
                else
                    permanent.Remove(source);
            }
        }
    }
}
