using System;
using CyviVia.ManagementSuite.Controls.Extensions;
using Xunit;

namespace CyviVia.ManagementSuite.Controls.Tests
{
	/// <summary>The rules under the Help link and the validation helpers, which run without WPF.</summary>
	public class HelpAndValidationTests
	{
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
			Exception error = Assert.ThrowsAny<Exception>(() => validation.ValidationError = "y");
			validation.ShowErrorMessage = false;
			validation.ValidationError = "z";

			Assert.Equal("Enter a value for this criteria", error.Message);
			Assert.Equal("z", validation.ValidationError);
		}
	}
}
