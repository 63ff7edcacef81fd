/*
 * Tests the Help command and CustomValidation with no UI shown. The help test points Mono's
 * registry at a temp folder and records the test's output folder there as the suite folder. It
 * captures Trace output to see which topic was requested.
 */
using System;
using System.Diagnostics;
using System.IO;
using CyviVia.ManagementSuite.Controls.Extensions;
using Microsoft.Win32;
using Xunit;

namespace CyviVia.ManagementSuite.Controls.Tests
{
	/// <summary>The rules under the Help link and the validation helpers, which run without WPF.</summary>
	public class HelpAndValidationTests
	{
		[Fact]
		public void Help_opens_the_topic_under_the_base_path_with_the_help_viewer_of_the_suites_folder()
		{
			// The suite's folder is read from the registry (Mono's, in a folder of this test), and the
			// console's help viewer is loaded from it by file name.
			string root = Path.Combine(Path.GetTempPath(), "ObdeNor_W.Tests." + Guid.NewGuid().ToString("N"));
			// Set in this process, MONO_REGISTRY_PATH makes Registry.LocalMachine read and write
			// files under root.
			Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(root, "registry"));
			using (RegistryKey setup = Registry.LocalMachine.CreateSubKey("SOFTWARE\\CyviVia\\ManagementSuite\\Setup"))
			{
				setup.SetValue("LdmainPath", AppDomain.CurrentDomain.BaseDirectory);
			}
			StringWriter shown = new StringWriter();
			TextWriterTraceListener listener = new TextWriterTraceListener(shown);
			Trace.Listeners.Add(listener);
			try
			{
				new HelpCommand { HelpBasePath = "slm/", HelpTopicText = "licenses.htm" }.Execute(null);
			}
			finally
			{
				// Removing the listener keeps later trace output out of this writer; the temp
				// registry is deleted even if Execute throws.
				Trace.Listeners.Remove(listener);
				Directory.Delete(root, true);
			}

			// The topic is the base path and the topic text joined without a separator: "slm/" +
			// "licenses.htm".
			Assert.Contains("Help requested: slm/licenses.htm", shown.ToString());
		}

		[Fact]
		public void Help_can_run_only_with_both_a_base_path_and_a_topic()
		{
			Assert.False(new HelpCommand { HelpBasePath = "help/" }.CanExecute(null));
			Assert.False(new HelpCommand { HelpTopicText = "topic.htm" }.CanExecute(null));
			Assert.True(new HelpCommand { HelpBasePath = "help/", HelpTopicText = "topic.htm" }.CanExecute(null));
		}

		[Fact]
		public void A_validation_raises_its_message_only_while_the_error_is_shown()
		{
			CustomValidation validation = new CustomValidation("Enter a value for this criteria");

			validation.ValidationError = "x";
			validation.ShowErrorMessage = true;
			// While ShowErrorMessage is true, setting ValidationError throws with the
			// constructor's message; set before showing or after hiding, the value is simply
			// stored.
			Exception error = Assert.ThrowsAny<Exception>(() => validation.ValidationError = "y");
			validation.ShowErrorMessage = false;
			validation.ValidationError = "z";

			Assert.Equal("Enter a value for this criteria", error.Message);
			Assert.Equal("z", validation.ValidationError);
		}
	}
}
