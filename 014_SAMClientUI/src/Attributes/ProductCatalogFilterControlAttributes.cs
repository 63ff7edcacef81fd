using System;
using SAM.Client.UI.Business;
using SAM.Client.UI.Controls;

namespace SAM.Client.UI.Attributes
{
    /// <summary>
    /// Indicates which FilterControl to use when displaying SAMFilter for Product Catalog Page.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class SAMFilterControlAttribute : Attribute
    {
        /// <summary>
        /// The type of Filter Control that should be displayed when SAM Filter is opened.
        /// </summary>
        public Type FilterControlType { get; private set; }

        /// <summary>
        /// The name of the column filtered on 
        /// </summary>
        public string SearchColumn { get; set; }

        /// <summary>
        /// The order in which the filter appears 
        /// </summary>
        public int Order { get; set; }

        /// <summary>
        /// The key used to lookup the correct title
        /// </summary>
        public string ResourceKey { get; set; }

        /// <summary>
        /// The default constructor
        /// </summary>
        /// <param name="filterControlType">The type of FilterControl that should be displayed when SAM Filter is opened.</param>
        public SAMFilterControlAttribute(Type filterControlType)
        {
            // The control type is fixed at construction; subclasses pass their own control so the
            // usage site only chooses the attribute.
            this.FilterControlType = filterControlType;
        }
    }

    public class CheckBoxFilterControlAttribute : SAMFilterControlAttribute
    {
        /// <summary>
        /// Carries no extra settings; only the control type differs from the base attribute.
        /// </summary>
        public CheckBoxFilterControlAttribute() : base(typeof(CheckBoxFilter))
        {
            
        }
    }

    public class AutoCompleteBoxFilterControlAttribute : SAMFilterControlAttribute
    {
        /// <summary>
        /// Both token sets are built from plain strings because attribute arguments must be
        /// compile-time constants.
        /// </summary>
        public MessageTokens AutoCompleteMessageTokens { get; private set; }
        public MessageTokens TopMessageTokens { get; private set; }
        public AutoCompleteBoxFilterControlAttribute(string autoCompleteMessageToken, string topMessageToken)
            : base(typeof(AutoCompleteBoxFilter))
        {
            this.AutoCompleteMessageTokens = new MessageTokens(autoCompleteMessageToken);
            this.TopMessageTokens = new MessageTokens(topMessageToken);
        }
    }

    public class SelectorCheckBoxFilterControlAttribute : SAMFilterControlAttribute
    {
        public bool ShowProducts { get; private set; }

        /// <summary>
        /// ShowProducts tells the SelectorCheckBoxFilter whether it picks products or manufacturers.
        /// </summary>
        public SelectorCheckBoxFilterControlAttribute(bool showProducts)
            : base(typeof(SelectorCheckBoxFilter))
        {
            this.ShowProducts = showProducts;
        }
    }

    public class TextBoxFilterControlAttribute : SAMFilterControlAttribute
    {
        public TextBoxFilterControlAttribute()
            : base(typeof(TextBoxFilter))
        {

        }
    }

    public class ComboBoxFilterControlAttribute : SAMFilterControlAttribute
    {
        /// <summary>
        /// Unlike the other token properties this one has a public setter, so it can also be set in
        /// the attribute's named arguments.
        /// </summary>
        public MessageTokens ListMessageTokens { get; set; }

        /// <summary>
        /// Constructor with just a list of values.
        /// </summary>
        /// <param name="listMessageToken">The collection of items to set as the itemssource of the combobox</param>
        public ComboBoxFilterControlAttribute(string listMessageToken)
            : base(typeof(ComboBoxFilter))
        {
            this.ListMessageTokens = new MessageTokens(listMessageToken);
        }
    }

    public class ComboBoxStringFilterControlAttribute : SAMFilterControlAttribute
    {
        public MessageTokens ListMessageTokens { get; set; }

        /// <summary>
        /// Constructor with just a list of values.
        /// </summary>
        /// <param name="listMessageToken">The collection of items to set as the itemssource of the combobox</param>
        public ComboBoxStringFilterControlAttribute(string listMessageToken)
            : base(typeof(ComboBoxStringFilter))
        {
            this.ListMessageTokens = new MessageTokens(listMessageToken);
        }
    }
}
