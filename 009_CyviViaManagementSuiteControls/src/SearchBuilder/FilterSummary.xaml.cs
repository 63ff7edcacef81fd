/*
 * Shows one summary box for a group of expression panels. The title comes from the first panel's
 * criterion plus a count, and the tooltip lists every panel's expression. Both texts are filled
 * only when ExpressionPanels is assigned, so editing the list in place does not refresh them;
 * reassign it instead. The clear button raises OnClearCriteria with this control and leaves
 * removing the panels to the subscriber.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace CyviVia.ManagementSuite.Controls.SearchBuilder
{
    /// <summary>
    /// Interaction logic for FilterSummary.xaml
    /// </summary>
    public partial class FilterSummary : UserControl
    {
        /// <summary>
        /// Starts empty so the getter and SetText work before any assignment.
        /// </summary>
        private List<ExpressionPanel> expressionPanels = new List<ExpressionPanel>();

        public FilterSummary()
        {
            InitializeComponent();
        }

        public List<ExpressionPanel> ExpressionPanels
        {
            set
            {
                expressionPanels = value;
                SetText();
            }
            get { return expressionPanels; }
        }

        /// <summary>
        /// Title example: three panels whose first criterion displays as Name give "Name (3)", and
        /// a single panel gives "Name". An empty list leaves the title unchanged and sets an empty
        /// tooltip. The tooltip joins each panel's ExpressionToolTip with CRLF and adds no trailing
        /// break.
        /// </summary>
        private void SetText()
        {
            if (expressionPanels.Count > 0)
            {
                Criteria firstCriteria = expressionPanels[0].SelectedCriteria;

                if (expressionPanels.Count > 1)
                {
                    txtBlkFilterName.Text = String.Format("{0} ({1})", firstCriteria.DisplayName, expressionPanels.Count.ToString());
                } 
                else 
                {
                    txtBlkFilterName.Text = firstCriteria.DisplayName;
                }
            }

            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < expressionPanels.Count; i++)
            {
                string expression = expressionPanels[i].ExpressionToolTip;
                if (i < expressionPanels.Count - 1)
                {
                    sb.Append(expression + "\r\n");
                }
                else
                {
                    sb.Append(expression);
                }
            }

            brdCriteria.SetValue(ToolTipService.ToolTipProperty, sb.ToString());
        }

        public delegate void ClearCriteria(FilterSummary sender);
        public event ClearCriteria OnClearCriteria;

        private void btnClearCriteria_Click(object sender, RoutedEventArgs e)
        {
            this.OnClearCriteria(this);
        }
    }
}
