using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace CyviVia.ManagementSuite.PatchManagement.Tests
{
    public class FormResourcesTests
    {
        static readonly Assembly Plugin = Assembly.Load("PatchManagement");

        // Forms that read the core database at construction read a new one of this run's own.
        static FormResourcesTests()
        {
            Environment.SetEnvironmentVariable("SECURITY_CORE_DB", System.IO.Path.Combine(System.IO.Path.GetTempPath(), "PatchManagement.Tests." + Guid.NewGuid().ToString("N") + ".db"));
        }

        // Every form and control of the plug-in builds its layout, texts and images from its resources
        // (ComponentResourceManager) in InitializeComponent; none may fail for want of a resource.
        [Fact]
        public void EveryFormAndControlConstructsFromItsResources()
        {
            List<Type> types = Plugin.GetTypes()
                .Where(t => typeof(Control).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters
                    && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                .OrderBy(t => t.FullName).ToList();
            var failures = new List<string>();
            int constructed = 0;
            string current = null;
            var worker = new Thread(() =>
            {
                foreach (Type type in types)
                {
                    current = type.FullName;
                    try
                    {
                        using ((Control)Activator.CreateInstance(type, true))
                            constructed++;
                    }
                    catch (Exception e)
                    {
                        // Other failures (a missing database row, a stand-in's refusal) belong to other tests;
                        // this one catches what the resources cause.
                        if (IsResourceFailure(e))
                            failures.Add(type.FullName + ": " + e);
                    }
                }
                current = null;
            });
            worker.SetApartmentState(ApartmentState.STA);
            worker.IsBackground = true;
            worker.Start();
            Assert.True(worker.Join(TimeSpan.FromMinutes(5)), "still constructing " + current + " after 5 minutes (a dialog waits?)");
            Assert.True(failures.Count == 0, string.Join(Environment.NewLine + Environment.NewLine, failures));
            Assert.NotEqual(0, constructed);
        }

        // The typed resource classes (strings and images the code reads by property) have their resources.
        [Fact]
        public void TypedResourceClassesFindTheirResources()
        {
            foreach (string typed in new[] { "Properties.Resources", "PatchResources2", "PMResource", "ReputationImages" })
            {
                var manager = new ResourceManager("CyviVia.ManagementSuite.PatchManagement." + typed, Plugin);
                Assert.NotEmpty(manager.GetResourceSet(CultureInfo.InvariantCulture, true, true).Cast<object>());
            }
        }

        static bool IsResourceFailure(Exception e)
        {
            for (Exception x = e; x != null; x = x.InnerException)
            {
                if (x is MissingManifestResourceException)
                    return true;
                string trace = x.StackTrace ?? "";
                if (trace.Contains("System.Resources.") || trace.Contains("ComponentResourceManager") || trace.Contains("InitializeComponent"))
                    return true;
            }
            return false;
        }
    }
}
