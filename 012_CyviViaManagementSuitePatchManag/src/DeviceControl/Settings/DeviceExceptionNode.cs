/*
 * Wraps one DeviceException as a tree list node, so edits made through its properties change that
 * exception object directly. The display strings turn the stored parameter and access codes into
 * localized text by appending each code to a fixed resource key prefix. The node turns off
 * properties, delete and report view, while search stays on. AddColumns defines the columns that
 * list these nodes, with the last header depending on whether the list is for shadow copy.
 */
using System;
using System.Data;
using System.Collections;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using static CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.DeviceControl;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.UserManagement.Business;
using CyviVia.ManagementSuite.PatchBiz;

namespace CyviVia.ManagementSuite.PatchManagement.DeviceControl.Settings
{
    public class DeviceExceptionNode : TreeListNode
    {
        private DeviceException _exception;

        public EventHandler PropertiesHandler;

        /// <summary>
        /// A new exception starts with its Parameter set to the name of
        /// DeviceIdentifier.DeviceClice.
        /// </summary>
        public DeviceExceptionNode()
        {
            _exception = new DeviceException();
            _exception.Parameter = DeviceIdentifier.DeviceClice.ToString();
            Initialize();
        }

        public DeviceExceptionNode(DeviceException exception)
        {
            _exception = exception;
            Initialize();
        }

        /// <summary>
        /// Text is copied from the name only here, so a later change through the Name property does
        /// not update the displayed text.
        /// </summary>
        protected void Initialize()
        {
            Text = _exception.Name;
        }

        public DeviceException Exception
        {
            get { return _exception; }
        }

        public string Name
        {
            get { return _exception.Name; }
            set { _exception.Name = value; }
        }

        public string Parameter
        {
            get { return _exception.Parameter; }
            set { _exception.Parameter = value; }
        }

        /// <summary>
        /// For example, the default parameter from the parameterless constructor looks up
        /// "DeviceControl.Parameter.DeviceClice".
        /// </summary>
        public string ParameterDisplayString
        {
            get { return PatchResources.GetString("DeviceControl.Parameter." + _exception.Parameter); }
        }

        public string Value
        {
            get { return _exception.Value; }
            set { _exception.Value = value; }
        }

        public string Access
        {
            get { return _exception.Access; }
            set { _exception.Access = value; }
        }

        /// <summary>
        /// Same lookup pattern as ParameterDisplayString, using the "DeviceControl.Access." prefix
        /// with the stored access code.
        /// </summary>
        public string AccessDisplayString
        {
            get { return PatchResources.GetString("DeviceControl.Access." + _exception.Access); }
        }

        public override bool CanProperties
        {
            get { return false; }
        }

        public override bool CanDelete
        {
            get { return false; }
        }

        public override bool CanViewAsReport
        {
            get { return false; }
        }


        /// <summary>
        /// Returns the exception's current name, which can differ from Text after a rename.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }

        public override bool CanSearch
        {
            get { return true; }
        }

        /// <summary>
        /// The fourth column always shows AccessDisplayString; shadowCopy only chooses whether its
        /// header reads as shadow copy or as access.
        /// </summary>
        public static void AddColumns(CyviVia.ManagementSuite.WinConsole.WinConsoleColumnHeaderCollection columns, bool shadowCopy)
        {
            columns.Add("Name", PatchResources.GetString("ColumnHeader.Description"), 150);
            columns.Add("ParameterDisplayString", PatchResources.GetString("ColumnHeader.Parameter"), 100);
            columns.Add("Value", PatchResources.GetString("ColumnHeader.Value"), 200);
            columns.Add("AccessDisplayString", shadowCopy ? PatchResources.GetString("ColumnHeader.ShadowCopy") : PatchResources.GetString("ColumnHeader.Access"), 100);
        }

        /// <summary>
        /// Intentionally empty, so the node adds no child list items.
        /// </summary>
        protected override void OnShowListItems(ArrayList items)
        {
        }
    }
}
