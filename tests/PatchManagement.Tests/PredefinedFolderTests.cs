/*
 * Checks how PredefinedFolder turns paths into and out of their environment-variable form. The
 * test sets four variables to fixed values, checks one prefix that is not at a folder boundary,
 * one that is, and one expansion, and then restores the old values in finally.
 */
using System;
using System.Linq;
using Xunit;

namespace CyviVia.ManagementSuite.PatchManagement.Tests
{
    public class PredefinedFolderTests
    {
        // Paths convert to and from the macro form only at a folder boundary, and %USERPROFILE% is the user's profile.
        [Fact]
        public void PredefinedFolder_ConvertsAtFolderBoundaries_AndUserProfileIsTheProfile()
        {
            string[] names = { "ProgramFiles", "Temp", "WinDir", "USERPROFILE" };
            // GetEnvironmentVariable gives null for an unset variable, and SetEnvironmentVariable
            // with null removes it, so restoring the saved values also removes variables that were
            // not set before.
            string[] saved = names.Select(Environment.GetEnvironmentVariable).ToArray();
            string[] values = { @"C:\Program Files", @"C:\Temp", @"C:\Windows", @"C:\Users\ann" };
            for (int i = 0; i < names.Length; i++)
                Environment.SetEnvironmentVariable(names[i], values[i]);
            try
            {
                // "C:\Program Files (x86)" starts with the ProgramFiles value but does not end
                // there at a backslash, so the path stays unchanged.
                Assert.Equal(@"C:\Program Files (x86)\App", new PredefinedFolder(@"C:\Program Files (x86)\App").MacroPath);
                // At a folder boundary the prefix is replaced, and the macro comes out upper-case,
                // %PROGRAMFILES%.
                Assert.Equal(@"%PROGRAMFILES%\App", new PredefinedFolder(@"C:\Program Files\App").MacroPath);
                Assert.Equal(@"C:\Users\ann\Desktop", new PredefinedFolder(@"%USERPROFILE%\Desktop").FullPath);
            }
            finally
            {
                for (int i = 0; i < names.Length; i++)
                    Environment.SetEnvironmentVariable(names[i], saved[i]);
            }
        }
    }
}
