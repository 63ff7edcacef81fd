using System.Windows;

namespace CyviVia.ManagementSuite.Controls
{
    /// <summary>
    /// The Help link of a view or dialog: opens the topic HelpBasePath + HelpTopicText through
    /// HelpCommand.
    /// </summary>
    public partial class Help : LDUserControl
    {
        private HelpCommand helpCommand = new HelpCommand();

        public Help()
        {
            InitializeComponent();
        }

        public string HelpTopicText
        {
            get { return helpCommand.HelpTopicText; }
            set { helpCommand.HelpTopicText = value; }
        }

        public string HelpBasePath
        {
            get { return helpCommand.HelpBasePath; }
            set { helpCommand.HelpBasePath = value; }
        }

        private void btnHelp_Click(object sender, RoutedEventArgs e)
        {
            helpCommand.Execute(null);
        }
    }
}
