/*
 * Maintains an editable list of computer groups shown in a grid and exposed as the ComputerGroups
 * dependency property. Groups are added through a selection dialog, which skips any whose
 * ComputerGroupId is already listed. They are removed through a command or the Delete key. The
 * grid's selection is copied into SelectedItems on every change, and that copy decides whether the
 * remove command can run.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Microsoft.Practices.ObjectBuilder2;
using SAM.Client.UI.Commands;
using SAM.Client.UI.Dialogs.Base;
using SAM.Client.UI.Resources;
using SAM.Client.UI.Utility;
using SAM.Client.UI.ViewModel;
using SAM.Client.UI.ViewModel.DataModels;
using Telerik.Windows.Controls;

namespace SAM.Client.UI.Views.Controls.Reclamation
{
    public partial class SelectComputerGroupsControl
    {
        private const string ComputerGroupsPropertyName = "ComputerGroups";

        /// <summary>
        /// The default collection in this metadata is a single instance shared by every control,
        /// so each control sets its own collection in its constructor.
        /// </summary>
        public static readonly DependencyProperty ComputerGroupsProperty =
            DependencyProperty.Register(ComputerGroupsPropertyName,
                typeof(ObservableCollection<SAMComputerGroup>),
                typeof(SelectComputerGroupsControl), new PropertyMetadata(new ObservableCollection<SAMComputerGroup>()));

        public ObservableCollection<SAMComputerGroup> ComputerGroups
        {
            get { return (ObservableCollection<SAMComputerGroup>)GetValue(ComputerGroupsProperty); }
            set { SetValue(ComputerGroupsProperty, value); }
        }

        public ObservableCollection<Object> SelectedItems { get; set; }

        public SelectComputerGroupsControl()
        {
            InitializeComponent();
            // Replaces the shared metadata default with a collection owned by this instance before
            // the grid binds to it.
            SetValue(ComputerGroupsProperty, new ObservableCollection<SAMComputerGroup>());
            DataContext = this;
            
            dgReclamationComputerGroups.SetBinding(DataControl.ItemsSourceProperty, new System.Windows.Data.Binding(ComputerGroupsPropertyName) { Source = this, Mode = System.Windows.Data.BindingMode.TwoWay });
            // Each selection change stores the grid's own SelectedItems collection and asks the
            // remove command to re-query CanExecute, which enables or disables anything bound to
            // it.
            dgReclamationComputerGroups.SelectionChanged += delegate(object sender, SelectionChangeEventArgs args) 
            { 
                SelectedItems = dgReclamationComputerGroups.SelectedItems;
                RemoveComputerGroupCommand.RaiseCanExecuteChanged();
            };
        }

        private void AddComputerGroupsDialog_Closed(object sender, WindowClosedEventArgs args)
        {
            MultipleSelectDialog dialog = sender as MultipleSelectDialog;
            if (dialog != null)
            {
                // A null dialog result counts as cancel, so only an explicit true adds groups.
                if (args.DialogResult.GetValueOrDefault(false))
                {
                    // Compares by ComputerGroupId, not by reference; with ids 3 and 5 listed, a
                    // selection of 5 and 7 adds only 7.
                    dialog.GetSelectedDataAs<SAMComputerGroup>().Where(scg => !ComputerGroups.Select(cg => cg.ComputerGroupId).Contains(scg.ComputerGroupId)).ForEach(ComputerGroups.Add);
                }
            }
        }

        public RelayCommand AddComputerGroupCommand
        {
            get
            {
                return addComputerGroupCommand
                       ?? (addComputerGroupCommand = new RelayCommand(AddComputerGroups, false));
            }
        }
        private RelayCommand addComputerGroupCommand;

        private void AddComputerGroups()
        {
            DialogUtil.ShowComputerGroupSelectionDialog(AddComputerGroupsDialog_Closed);
        }

        public RelayCommand RemoveComputerGroupCommand
        {
            get
            {
                // Can execute only while at least one row is selected; it stays false until the
                // first selection change sets SelectedItems.
                return removeComputerGroupCommand
                       ?? (removeComputerGroupCommand = new RelayCommand(RemoveSelectedComputerGroups, 
                           () => SelectedItems != null && SelectedItems.Count > 0, 
                           false));
            }
        }
        private RelayCommand removeComputerGroupCommand;

        private void RemoveSelectedComputerGroups()
        {
           // The selection is copied to an array first, because removing groups from the bound
           // collection can change the grid's selection while it is being walked.
           SelectedItems.Cast<SAMComputerGroup>().ToArray().ForEach(groupToRemove => ComputerGroups.Remove(groupToRemove));
        }

        private void dgReclamationComputerGroups_KeyUp(object sender, KeyEventArgs e)
        {
            // Delete goes through the same CanExecute check as the command, so nothing happens
            // when no row is selected.
            if (e.Key == Key.Delete)
            {
                if (RemoveComputerGroupCommand.CanExecute(null))
                {
                    RemoveComputerGroupCommand.Execute(null);
                }
            }
        }
    }
}
