/*
 * Lets the user view and override the custom variables of one agent behavior, then save the
 * overrides back to it. SetCustomVariableInfo gathers variables from the enabled patches of
 * vulnerabilities into _variables, keyed by name and wrapped in CustomVariableWrapper.
 * ReloadGlacialList rebuilds the list rows from _variables, applying the type combo, the filter
 * combo and the overridden-only checkbox. The cell-edit handlers, the pop-up editors and the
 * Override checkbox column set or clear each wrapper's override_value. buttonOK_Click writes every
 * wrapper with a non-null override_value into _ab.values and saves only when something differs.
 * The constructor must run before Load, because Load reads _ab and _hasCVRights.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

using CyviVia.ManagementSuite.StyledForm;
using CyviVia.ManagementSuite.PatchBiz.XML;
using CyviVia.ManagementSuite.WinConsole.Help;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchBiz.Filters;
using CyviVia.ManagementSuite.UserManagement.Business;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.PatchManagement.Filters;
using CyviVia.ManagementSuite.PatchManagement.FirewallConfiguration;
using GlacialComponents.Controls.GlacialListView;
using GlacialComponents.Controls.GLVCommon;
using GlacialComponents.Controls.GTLCommon.ExcelFilter;
using CyviVia.ManagementSuite.WinConsole.Tools.CoreSync;

namespace CyviVia.ManagementSuite.PatchManagement.AgentBehaviors
{
    [System.ComponentModel.DesignerCategory("Form")]
    public partial class EditCustomVariablesForm : SaveableForm
    {
        /// <summary>
        /// Keyed by custom variable name. Because SetCustomVariableInfo skips names already
        /// present, the first patch that declares a name supplies its wrapper.
        /// </summary>
        private Hashtable _variables = new Hashtable();
        /// <summary>
        /// Filter index remembered while the filter combo is disabled for custom types; -1 means
        /// nothing is remembered.
        /// </summary>
        private int _previouslySelectedFilterIndex = -1;
        /// <summary>
        /// False when the behavior is exportable-read-only or the user lacks custom variable
        /// rights. Load then hides OK, and the Override checkbox column refuses changes.
        /// </summary>
        private bool _hasCVRights = true;
        /// <summary>
        /// Compared with _ab.Name in buttonOK_Click, so a rename forces a save even if no values
        /// changed.
        /// </summary>
        private string _originalName = "";
        /// <summary>
        /// Set after a failed save so that the next OK saves again, even when the values match.
        /// </summary>
        private bool _lastSaveFailed = false;
        /// <summary>
        /// Replaced by _ab.OwnerID in Load. The OriginalConsoleUserIdn property maps a null value
        /// to -1.
        /// </summary>
        private int? _originalConsoleUserIdn = -1;

        /// <summary>
        /// Parameterless constructor used by the designer; the two-argument constructor chains to
        /// it so the controls exist before it runs.
        /// </summary>
        public EditCustomVariablesForm()
        {
            //
            // Required for Windows Form Designer support
            //    
            InitializeComponent();
        }

        /// <summary>
        /// Checks rights before anything else. A parent node is kept only when it is a
        /// SettingsChildNode; otherwise _alternateParentNode stays null and buttonOK_Click skips
        /// refreshing it.
        /// </summary>
        public EditCustomVariablesForm( TreeListNode alternateParentNode, AgentBehavior ab ) : this()
        {
            //check to see if we have cv management rights
            bool incominghasCVRights = ResolutionFactory.CheckRights( DALSALORRights.Nothing, DALSALORRights.CustomVariableManagement );
            if( alternateParentNode is SettingsChildNode )
            {
                _alternateParentNode = ( SettingsChildNode )alternateParentNode;
            }

            _ab = ab;
            _originalName = ab.Name; //save original name of behavior

            // An exportable read-only behavior shows an error and forces _hasCVRights false,
            // whatever rights the user has.
            if( ab.ExportableReadOnly )
            {
                MakeReadOnly.ShowReadOnlyError( ab );
                _hasCVRights = false;
            }
            else
            {
                _hasCVRights = incominghasCVRights;
            }

            // The read-only mode call is given only the user's rights result, not the exportable
            // read-only flag.
            MakeReadOnly.ApplyReadOnlyMode( this, ab, !incominghasCVRights );
        }

        /// <summary>
        /// Copies behavior state into the controls, then fills the list. LoadFilters must run
        /// before SetCustomVariableInfo, because ReloadGlacialList reads both combos.
        /// </summary>
        private void EditCustomVariablesForm_Load( object sender, System.EventArgs e )
        {
            configurationName.AgentBehavior = _ab;
            // An ID above zero marks a behavior that has already been saved, so its Guid is shown;
            // new behaviors hide the ID fields.
            if( _ab.ID > 0 )
            {
                labelID.Text = _ab.Guid;
            }
            else
            {
                labelID.Hide();
                labelIDTitle.Hide();
            }

            // _originalMakeDefault is recorded only here, so buttonOK_Click can tell whether the
            // default checkbox was toggled.
            if( _ab.Default )
            {
                _originalMakeDefault = true;
                checkBoxDefault.Checked = true;
            }
            else
            {
                checkBoxDefault.Checked = false;
            }

            _originalConsoleUserIdn = _ab.OwnerID;

            // column headers
            glacialListViewCustomVar.Columns[ 0 ].Text = PatchResources.GetString( "EditCustomVarsForm.ColumnHeader.CVName" );
            // Column indexes follow the designer order: 0 name, 1 vulnerability ID, 2 title, 3
            // override, 4 value. Code elsewhere relies on indexes 3 and 4.
            glacialListViewCustomVar.Columns[ 1 ].Text = PatchResources.GetString( "EditCustomVarsForm.ColumnHeader.VulID" );
            glacialListViewCustomVar.Columns[ 2 ].Text = PatchResources.GetString( "EditCustomVarsForm.ColumnHeader.Title" );
            glacialListViewCustomVar.Columns[ 3 ].Text = PatchResources.GetString( "EditCustomVarsForm.ColumnHeader.Override" );
            glacialListViewCustomVar.Columns[ 4 ].Text = PatchResources.GetString( "EditCustomVarsForm.ColumnHeader.Value" );

            //set sort column settings
            glacialListViewCustomVar.Columns[ 3 ].SortType = SortTypes.CheckState;
            // Sorts the Override column by check state, using the checkbox comparer.
            glacialListViewCustomVar.Columns[ 3 ].CheckBoxes = true;
            glacialListViewCustomVar.Columns[ 3 ].ItemComparerType = ItemComparerTypes.ComparerHelper;   //set comparer type
            glacialListViewCustomVar.Columns[ 3 ].ComparerHelper = new GlacialComponentsSorting.CheckboxComparer();

            if( _ab.ID > 0 )
            {
                labelID.Text = _ab.Guid;
            }
            else
            {
                labelID.Hide();
                labelIDTitle.Hide();
            }

            // Without rights, the value column gets no embedded editor and is always displayed as
            // text, Cancel becomes Close, and OK is hidden.
            if( !_hasCVRights )
            {
                configurationName.Enabled = false;
                glacialListViewCustomVar.Columns[ 4 ].EmbeddedControlType = GEmbeddedControlTypes.None;
                glacialListViewCustomVar.Columns[ 4 ].EmbeddedDisplayConditions = GEmbeddedDisplayConditions.AlwaysDisplayed;
                buttonCancel.Text = PatchResources.GetString( "ButtonText.Close" );
                buttonOK.Hide();
            }

            LoadFilters();
            SetCustomVariableInfo();
            // The edit handlers are attached only after the first fill, so building the rows
            // raises no edit events.
            glacialListViewCustomVar.BeforeCellEdit += glacialListViewCustomVar_BeforeCellEdit;
            glacialListViewCustomVar.AfterCellEdit += glacialListViewCustomVar_AfterCellEdit;
        }

        //Bring up the appropriate control for a cell being edited
        private void glacialListViewCustomVar_BeforeCellEdit( object source, GLVEmbeddedControlEventArgs args )
        {
            // Clears the accept and cancel buttons while an editor is open, so Enter or Escape
            // inside the cell does not close the form. AfterCellEdit restores them.
            this.CancelButton = null;
            this.AcceptButton = null;

            try
            {
                int col = args.Column;
                // A negative column index cancels the edit.
                if( col < 0 )
                { //their list view has been configured poorly, ignore this
                    args.Cancel = true;
                    return;
                }

                string name = args.Item.SubItems[ 0 ].Text;    //name is in the first column
                CustomVariableWrapper var = ( args.Item.Tag as CustomVariableWrapper );
                // Starting any edit ticks the row's Override checkbox. override_value itself is
                // set later, by a pop-up dialog or by AfterCellEdit.
                args.Item.SubItems[ 3 ].Checked = true;
                // String and integer values are edited in the embedded text box with no extra
                // setup.
                if( var.cv.IsString || var.cv.IsInt )
                {
                    //nothing else needs to be done here, since the edit box is already a basic text box
                }
                else if( var.cv.IsMultiString )
                {
                    // Multi-line strings cancel the inline edit and open a dialog in multi-line
                    // format. If the user presses OK and the text changed, cv.Value and
                    // override_value both take the new text, and the cell shows it in one-line
                    // format.
                    args.Cancel = true;
                    CustomVariableMultiStringForm frm;
                    string str = var.cv.Value;
                    frm = new CustomVariableMultiStringForm( name, CustomVariableXML.ConvertToMultiLineDisplayFormat( str ) );
                    DialogResult result = frm.ShowDialog();
                    if( result == DialogResult.OK )
                    {
                        if( var.cv.Value != frm.MultiStringValue )
                        {
                            var.override_value = var.cv.Value = frm.MultiStringValue;
                            args.Item.SubItems[ args.Column ].Text = CustomVariableXML.ConvertToOneLineDisplayFormat( frm.MultiStringValue );
                        }
                    }
                }
                else if( var.cv.IsFirewallConfiguration )
                {
                    // Firewall configuration also cancels the inline edit and edits its XML in a
                    // dialog. On OK both values take the XML, but the cell text is not updated
                    // here.
                    args.Cancel = true;
                    FirewallConfigurationForm frm = new FirewallConfigurationForm( var.cv.Value );
                    DialogResult result = frm.ShowDialog();
                    if( result == DialogResult.OK )
                    {
                        var.override_value = var.cv.Value = frm.XmlContents;
                    }
                }
                else if( var.cv.IsEnum )
                {
                    // For enums, cv.Value holds an index into PossibleValues. For example, Value
                    // "2" refers to PossibleValues[2], and the combo selects the entry whose text
                    // matches it, ignoring case.
                    ComboBox cb = ( ComboBox )args.Control;
                    cb.DropDownStyle = ComboBoxStyle.DropDownList;
                    cb.Items.Clear();

                    ArrayList vals = var.cv.PossibleValues;
                    for( int i = 0; i < vals.Count; ++i )
                    {
                        string val = ( vals[ i ] as string );
                        cb.Items.Add( val );

                        if( var.cv.PossibleValues[ Convert.ToInt32( var.cv.Value ) ].ToString().ToLower() == val.ToLower() )
                        {
                            cb.SelectedIndex = i;
                        }
                    }
                }
            }
            catch( Exception e )
            {
                // Exceptions are logged and not rethrown, so the edit goes on with whatever state
                // was reached.
                RollingLog.Log( String.Format( "PatchManagement: exception in BeforeCellEdit : {0}", e.ToString() ) );
            }
        }   //glacialListViewCustomVars_BeforeCellEdit

        /// <summary>
        /// Falls back to the "all items" entry when nothing is selected, and selects that entry in
        /// the combo as a side effect. It still returns null if no such entry exists.
        /// </summary>
        private ViewFilter GetCurrentFilter()
        {
            ViewFilter filter = cbFilters.SelectedItem as ViewFilter;
            if( filter == null )
            {
                filter = SelectAllItemsFilter();
            }
            return filter;
        }

        /// <summary>
        /// Clears the rows and rebuilds them from _variables. Each call therefore discards any
        /// selection.
        /// </summary>
        private void ReloadGlacialList()
        {
            glacialListViewCustomVar.Items.Clear();
            VulnerabilityType typeToShow = GetCurrentTypeToDisplay();
            ViewFilter filterToShow = GetCurrentFilter();
            foreach( CustomVariableWrapper item in _variables.Values )
            {
                // A variable is shown only if its vulnerability type matches the combo (or the
                // combo is Any), it passes the view filter, and, when overridden-only is checked,
                // it has a non-null override_value.
                if( typeToShow == VulnerabilityType.Any || item.vxml.Type == typeToShow )
                {
                    //validate filter and vul type
                    if( ( filterToShow == null || filterToShow.IsAllItemsDummyEntry || item.vxml.IncludedByFilter( filterToShow ) )
                        && ( !checkBoxShowOnlyOverriden.Checked || ( item.override_value != null ) ) )    //apply overriden only filter
                    {

                        // Subitems are added in column order, 0 to 4, so index 3 is the override
                        // checkbox and index 4 is the value.
                        GLVItem glacialListViewItem = new GLVItem( item.cv.GetDisplayName() );
                        glacialListViewItem.SubItems.Add( ( ( VulnerabilityLeanXML )item.vxml ).Vul_ID );
                        glacialListViewItem.SubItems.Add( ( ( VulnerabilityLeanXML )item.vxml ).Title );
                        glacialListViewItem.Tag = item;
                        GLVSubItem overrideValueItem = new GLVSubItem();
                        // An overridden variable gets its override copied into cv.Value before
                        // DisplayValue is read, so the value cell shows the override.
                        if( item.override_value != null )
                        {
                            overrideValueItem.Checked = true;
                            item.cv.Value = item.override_value;
                        }
                        glacialListViewItem.SubItems.Add( overrideValueItem );
                        string value = item.cv.DisplayValue;
                        glacialListViewItem.SubItems.Add( value );
                        glacialListViewCustomVar.Items.Add( glacialListViewItem );

                        //Set the embedded control template, this is based on the type of the cv
                        glacialListViewItem.SubItems[ 4 ].DisableEmbeddedControl = false;
                        // Picks the embedded editor type for the value cell. Multi-string and
                        // firewall cells get a text box, but BeforeCellEdit cancels it and opens a
                        // dialog instead.
                        if( item.cv.IsString || item.cv.IsInt )
                        {
                            glacialListViewItem.SubItems[ 4 ].EmbeddedControlTemplateType = typeof( GTextBox );
                        }
                        else if( item.cv.IsMultiString || item.cv.IsFirewallConfiguration )
                        {
                            glacialListViewItem.SubItems[ 4 ].EmbeddedControlTemplateType = typeof( GTextBox );
                        }
                        else if( item.cv.IsEnum )
                        {
                            glacialListViewItem.SubItems[ 4 ].EmbeddedControlTemplateType = typeof( System.Windows.Forms.ComboBox );
                        }
                    }
                }
            }
            glacialListViewCustomVar.Refresh();
            // Selects the first row after each rebuild.
            if( glacialListViewCustomVar.Items.Count > 0 )
            {
                glacialListViewCustomVar.Items[ 0 ].Selected = true;
            }
        }   //ReloadGlacialList

        /// <summary>
        /// Puts the edited text into the wrapper and restores the form's accept and cancel buttons.
        /// </summary>
        private void glacialListViewCustomVar_AfterCellEdit( object source, GLVEmbeddedControlEventArgs args )
        {   //handles updating our underlying data structures when an edit occurs
            this.CancelButton = buttonCancel;
            this.AcceptButton = buttonOK;

            string newString = args.Control.Text;
            string oldString = args.Item.SubItems[ args.Column ].Text;

            CustomVariableWrapper cv = ( args.Item.Tag as CustomVariableWrapper );

            // Convert.ToInt32 throws for non-numeric text such as "12a" and for values outside the
            // int range. Either way the cell reverts to its old text and a warning is shown.
            if( cv.cv.IsInt )
            {
                try
                {
                    int num = Convert.ToInt32( newString );
                }
                catch( Exception ) //if the conversion throws then it is not an integer, restore previous value
                {
                    newString = oldString;
                    args.Control.Text = oldString;
                    StyledMessageBox.Show( PatchResources.GetString( "CustomVariable.Int.Error" ),
                        PatchResources.GetString( "MessageTitle.Error" ), MessageBoxButtons.OK,
                        MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1 );
                }
            }
            else if( cv.cv.IsEnum )
            {
                // Enum text is turned into its index string. For example, choosing the third
                // possible value gives "2".
                newString = cv.cv.GetPossibleValueIndex( newString ).ToString();
            }

            // Compares the current display value with the raw edited text, not the converted
            // newString. SetValueAndEncryptIfNecessary stores the value, and its return becomes
            // override_value.
            if( cv.cv.DisplayValue != args.Control.Text )
            {
                cv.override_value = cv.cv.SetValueAndEncryptIfNecessary( newString );
            }
            // Writes newString back to the editor. For enums this is the index string, not the
            // chosen text.
            args.Control.Text = newString;
        }   //glacialListViewCustomVar_AfterCellEdit

        /// <summary>
        /// Destroys the embedded editor when the list loses focus.
        /// </summary>
        private void glacialListViewCustomVar_Leave( object sender, EventArgs e )
        {
            glacialListViewCustomVar.DestroyEmbeddedControl( false );
        }   //glacialListViewCustomVar_Leave

        /// <summary>
        /// Rebuilds _variables from the database and then redraws the list. The list, the detail
        /// boxes and _variables are cleared only when the list already has rows.
        /// </summary>
        public void SetCustomVariableInfo()
        {
            if( glacialListViewCustomVar.Items.Count > 0 )
            {
                glacialListViewCustomVar.Items.Clear();
                textBoxCVDescription.Text = "";
                textBoxCVDefaultValue.Text = "";
                textBoxCVCurrentValue.Text = "";
                _variables.Clear();
            }

            //Load Custom Variables from all editable vulns (list not in the new DB, only those with enables)
            ArrayList listOfVuls = Vulnerability.GetVulnerabilitiesWithEditableCustomVariables();

            // Walks every vulnerability, then each enabled patch, then each custom variable. Null
            // names are logged and skipped. Hidden, read-only and already-seen names are ignored.
            foreach( Vulnerability vul in listOfVuls )
            {
                VulnerabilityXML lvul = new VulnerabilityXML( vul );

                ArrayList enabledPatches = lvul.AssociatedEnabledPatches;
                if( enabledPatches != null )
                {
                    foreach( PatchXML item in enabledPatches )
                    {
                        ArrayList customVars = item.CustomVariables;
                        if( customVars != null )
                        {
                            foreach( CustomVariableXML cv in customVars )
                            {
                                if( cv.Name == null )
                                {
                                    RollingLog.Log( "Invalid syntax for CustomVarXML: Name cannot be null" );
                                }
                                else
                                {
                                    if( ( !cv.Hidden ) && ( !cv.ReadOnly ) && ( !_variables.ContainsKey( cv.Name ) ) )
                                    {
                                        // The wrapper gets the behavior's stored value for this
                                        // name as its third argument.
                                        _variables[ cv.Name ] = new CustomVariableWrapper( lvul, cv, _ab.GetValue( cv.Name ) );
                                    }
                                }
                            }
                        }
                    }
                }
            }

            ReloadGlacialList();
        } //SetCustomVariablesInfo

        private void btnApply_Click( object sender, System.EventArgs e )
        {

        }   //btnApply_Click

        /// <summary>
        /// Only the configuration name is validated. The error text from ValidateName is not used
        /// here.
        /// </summary>
        private bool ValidateControls()
        {
            string errorMessage = "";
            if( !configurationName.ValidateName( out errorMessage ) )
            {
                return false;
            }
            return true;
        }   //ValidateControls
        /// <summary>
        /// Rebuilds _ab.values from the overrides and saves only when the content, name, default
        /// flag or last save result makes it necessary.
        /// </summary>
        private void buttonOK_Click( object sender, System.EventArgs e )
        {
            bool hasChanged = false;
            // Closes any open cell editor before the wrappers are read.
            glacialListViewCustomVar.DestroyEmbeddedControl( false );
            // If the name is invalid the handler returns and the form stays open.
            if( !ValidateControls() )
            {
                return;
            }
            Cursor oldcur = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            // A renamed behavior, or one with no positive ID, always counts as changed.
            if( ( _ab.Name != _originalName ) || ( _ab.ID <= 0 ) )
            {
                //we are saving a new custom variable, or the name has changed so we will have to redo menu
                hasChanged = true;
            }

            // Copies the values before clearing, so the new list can be compared against the old
            // one.
            List<NameValuePair> originalValues = new List<NameValuePair>( _ab.values );
            _ab.values.Clear();
            // Only variables with a non-null override_value are written. A variable whose Override
            // box is unchecked is therefore dropped from the behavior.
            foreach( CustomVariableWrapper item in _variables.Values )
            {
                if( item.override_value != null )
                {
                    _ab.AddPair( item.cv.Name, item.cv.Value );
                }
            }
            // Read before Save, so the node refresh calls below get the pre-save new/old state.
            bool wasNewCV = ( _ab.ID == -1 );
            hasChanged |= ( ( _ab.ID == -1 ) || EAgentBehavior.BehaviorListsAreDifferent( _ab.values, originalValues ) );
            hasChanged |= !( OriginalMakeDefault == MakeDefault );
            hasChanged |= _lastSaveFailed;
            bool bResult = true;
            if( hasChanged )
            {
                // Saves with the current default checkbox. A failure sets _lastSaveFailed, so the
                // next OK retries.
                bResult = _ab.Save( MakeDefault );
                _lastSaveFailed = !bResult;
                // Refreshes the main override node if it exists. The alternate parent node is
                // refreshed only when it is a different node, so no node is refreshed twice.
                if( CustomVariablesOverrideNode.NodeInstance != null )
                {
                    CustomVariablesOverrideNode.NodeInstance.Refresh( wasNewCV, _ab as AgentBehavior );
                }
                if( _alternateParentNode != null && _alternateParentNode != CustomVariablesOverrideNode.NodeInstance )
                {
                    _alternateParentNode.Refresh( wasNewCV, _ab as AgentBehavior );
                }
                Cursor.Current = oldcur;
                // On success the dialog closes with OK. On failure the form stays open after the
                // error message.
                if( bResult )
                {
                    DialogResult = DialogResult.OK;
                }
                else
                {
                    StyledMessageBox.Show( String.Format(
                        PatchResources.GetString( "MessageText.BehaviorSaveFailed" ),
                        PatchResources.GetString( "GroupName.CustomVariablesOverride" ), _ab.LastErrorMessage ),
                        PatchResources.GetString( "Patch.PatchManager" ),
                        MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1 );


                }
            }
            else
            {
                // With nothing changed, the dialog returns Cancel, so callers can tell that no
                // save happened.
                DialogResult = DialogResult.Cancel;
            }
        }   //buttonOK_Click

        /// <summary>
        /// Handles clicks on the Override checkbox, column 3; other columns are ignored.
        /// </summary>
        private void glacialListViewCustomVar_ItemCheck( object source, GLVItemCheckEventArgs args )
        {
            if( args.ColumnIndex == 3 )
            {
                // They got here without rights
                if( !_hasCVRights )
                {
                    // Without rights the check change is cancelled.
                    args.Cancel = true;
                    return;
                }

                if( !args.Item.Selected )
                {
                    //make item selected if its checkbox was clicked for clarity
                    args.Item.Selected = true;
                }

                CustomVariableWrapper cv = ( args.Item.Tag as CustomVariableWrapper );
                // Both directions first reset the value to originalValue and clear the override.
                // Unchecking keeps that reset; checking makes the original value the override.
                cv.cv.Value = cv.originalValue;
                cv.override_value = null;
                // NewCheckValue cast to int is 0 when the box becomes unchecked.
                if( ( int )args.NewCheckValue == 0 )
                {
                    // In overridden-only mode an unchecked row disappears, and the selection moves
                    // to the same index or the one before it. For example, with 3 rows, removing
                    // index 2 leaves 2 rows, so index 1 is selected.
                    if( checkBoxShowOnlyOverriden.Checked )
                    {
                        //remove item from display if only showing overriden custom variables
                        int oldSelectedIndex = ( int )glacialListViewCustomVar.Items.SelectedIndices[ 0 ];
                        glacialListViewCustomVar.Items.Remove( args.Item );

                        //try to set the selected index in a way that makes sense
                        if( oldSelectedIndex < glacialListViewCustomVar.Items.Count )
                        {
                            glacialListViewCustomVar.Items[ oldSelectedIndex ].Selected = true;
                        }
                        else
                        {
                            //removed last item
                            --oldSelectedIndex;
                            if( oldSelectedIndex >= 0 && oldSelectedIndex < glacialListViewCustomVar.Items.Count )
                            {
                                glacialListViewCustomVar.Items[ oldSelectedIndex ].Selected = true;
                            }
                        }
                    }
                    else
                    {
                        // Otherwise the value cell is redrawn to show the restored original value.
                        args.Item.SubItems[ 4 ].Text = cv.cv.DisplayValue;
                    }
                }
                else
                {
                    cv.override_value = cv.cv.Value;
                }
            }
        }   //glacialListViewCustomVar_ItemCheck

        /// <summary>
        /// Returns Any when no type is selected in the combo.
        /// </summary>
        private VulnerabilityType GetCurrentTypeToDisplay()
        {
            VulnerabilityType typeToShow = VulnerabilityType.Any;
            if( cbTypes.SelectedItem != null )
            {
                typeToShow = ( ( VulTypeToDisplay )cbTypes.SelectedItem ).Type;
            }
            return typeToShow;
        }

        /// <summary>
        /// Selects the "all items" filter in the combo and returns it, or returns null when the
        /// combo has none.
        /// </summary>
        private ViewFilter SelectAllItemsFilter()
        {
            foreach( ViewFilter filter in cbFilters.Items )
            {
                if( filter.IsAllItemsDummyEntry )
                {
                    cbFilters.SelectedItem = filter;
                    return filter;
                }
            }
            return null;
        }

        /// <summary>
        /// Custom patch and custom software update types store the current filter index, force "all
        /// items" and disable the filter combo. Other types restore the stored index once and
        /// re-enable it.
        /// </summary>
        private void EnableFiltersBasedOnType()
        {
            if( cbFilters.Items.Count > 0 )
            {
                if( ( ( VulTypeToDisplay )cbTypes.SelectedItem ).Type == VulnerabilityType.CustomPatch
                    || ( ( VulTypeToDisplay )cbTypes.SelectedItem ).Type == VulnerabilityType.CustomSoftwareUpdate
                )
                {
                    _previouslySelectedFilterIndex = cbFilters.SelectedIndex;
                    SelectAllItemsFilter();
                    cbFilters.Enabled = false;
                    labelFilters.Enabled = false;
                }
                else
                {
                    if( _previouslySelectedFilterIndex != -1 )
                    {
                        cbFilters.SelectedIndex = _previouslySelectedFilterIndex;
                        _previouslySelectedFilterIndex = -1;
                    }
                    cbFilters.Enabled = true;
                    labelFilters.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Adjusts the filter combo before reloading, so the rebuild uses the filter that fits the
        /// new type.
        /// </summary>
        private void cbTypes_SelectedIndexChanged( object sender, EventArgs e )
        {
            EnableFiltersBasedOnType();
            ReloadGlacialList();
        }

        /// <summary>
        /// Fills the type combo and the filter combo. It is also run again after the filter
        /// management dialog closes.
        /// </summary>
        private void LoadFilters()
        {
            PatchForm.LoadTypesDropdown( cbTypes );
            cbFilters.LoadFilters( true );
        }

        /// <summary>
        /// Choosing the "manage filters" entry opens the filter dialog, then reloads the filter
        /// list before the rows are rebuilt.
        /// </summary>
        private void cbFilters_SelectedIndexChanged( object sender, EventArgs e )
        {
            if( ( cbFilters.SelectedItem as ViewFilter ).IsManageFiltersDummyEntry )
            {
                ManageFiltersForm frm = new ManageFiltersForm();
                frm.ShowDialog();
                LoadFilters();
            }
            ReloadGlacialList();
        }

        private void checkBoxShowOnlyOverriden_CheckedChanged( object sender, EventArgs e )
        {
            ReloadGlacialList();
        }   //checkBoxShowOnlyOverriden_CheckedChanged

        /// <summary>
        /// Destroys the open editor. Closing comes from the button's Cancel dialog result.
        /// </summary>
        private void buttonCancel_Click( object sender, EventArgs e )
        {
            glacialListViewCustomVar.DestroyEmbeddedControl( true );
        }   //buttonCancel_Click

        private void buttonHelp_Click( object sender, EventArgs e )
        {
            HelpApi.Help.ShowHelp( HelpIDs.PatchCustomVariableConfiguration );
        }   //buttonHelp_Click

        /// <summary>
        /// Marking the event handled stops the help request from going any further.
        /// </summary>
        private void EditCustomVariablesForm_HelpRequested( object sender, HelpEventArgs hlpevent )
        {
            HelpApi.Help.ShowHelp( HelpIDs.PatchCustomVariableConfiguration );
            hlpevent.Handled = true;
        }   //EditCustomVariablesForm_HelpRequested

        /// <summary>
        /// Fills the read-only detail boxes for the selected row. The current value box shows
        /// originalValue, not any pending override.
        /// </summary>
        private void glacialListViewCustomVar_SelectedIndexChanged( object source, GLVItemSelectionEventArgs args )
        {
            if( args != null && args.Item != null )
            {
                GLVItem selectedItem = args.Item;
                CustomVariableWrapper cv = ( selectedItem.Tag as CustomVariableWrapper );
                textBoxCVDefaultValue.Text = cv.cv.GetDisplayValue( cv.cv.DefaultValue, true );
                textBoxCVCurrentValue.Text = cv.cv.GetDisplayValue( cv.originalValue, true );
                textBoxCVDescription.Text = cv.cv.Description;
            }
        }
    }
}
