using System.Linq;
using CyviVia.ManagementSuite.Controls.SearchBuilder;
using Xunit;

namespace CyviVia.ManagementSuite.Controls.Tests
{
	/// <summary>
	/// The search builder's model, which runs without WPF: the conditions each field type offers,
	/// the operator each condition puts into the search expression, and the texts the rows show.
	/// The rows themselves (ExpressionPanel, SearchBuilder) are WPF controls and do not run here.
	/// </summary>
	public class SearchModelTests
	{
		[Theory]
		[InlineData("String", "Contains LIKE|StartsWith LIKE|EndsWith LIKE|Is =|IsNot <>|DoesNotContain NOT LIKE")]
		[InlineData("int", "Is =|IsNot <>")]
		[InlineData("bool", "Is =|IsNot <>")]
		[InlineData("DateTime", "Is =|IsNot <>|IsBefore <|IsAfter >|IsInTheLast >=|IsNotInTheLast <|IsBetween >=")]
		[InlineData("enum", "Is =|IsNot <>")]
		[InlineData("guid", "")]
		public void Each_field_type_offers_its_conditions_with_their_operators_in_place_of_the_last_type(string fieldType, string expected)
		{
			Criteria criteria = new Criteria { DisplayName = "Name", DBFieldId = "Computer.Name", FieldType = "datetime" };

			criteria.FieldType = fieldType;

			Assert.Equal(fieldType.ToLower(), criteria.FieldType);
			Assert.Equal(expected, string.Join("|", criteria.ValidConditions.Select(c => c.Type + " " + c.Value)));
		}

		[Fact]
		public void Conditions_operators_and_date_units_show_the_texts_of_the_string_table()
		{
			Assert.Equal("is not in the last", new Condition(Condition.ConditionType.IsNotInTheLast).DisplayName);
			Assert.Equal("does not contain", new Condition(Condition.ConditionType.DoesNotContain).DisplayName);
			Assert.Equal("any", new Operator(Operator.OperatorType.Any).DisplayName);
			Assert.Equal("months", new SearchDate(SearchDate.DateType.Months).DisplayName);
		}
	}
}
