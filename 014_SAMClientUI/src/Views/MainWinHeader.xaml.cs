/*
 * WPF user control code-behind with no logic of its own; the constructor only loads the
 * XAML-defined layout.
 */
using System.Windows;
using System.Windows.Controls;
using SAM.Client.UI.ViewModels;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Telerik.Windows.Controls;
using SAM.Client.UI.Common;

namespace SAM.Client.UI.Views
{
    public partial class MainWinHeader : UserControl
    {

        public MainWinHeader()
        {
            // Builds the elements declared in XAML; fields for named elements stay null until this
            // runs.
            InitializeComponent();
        }
        
    }
}
