/*
 * Wraps one DeviceControlAction record as a list node and exposes its fields as read-only
 * properties. It also drives the "add exception" flow for that record. The context-menu handler
 * shows the command only on a non-rollup database; when run, it calls AddException on every
 * selected node. AddException works out which device-control configuration applies, shows
 * ExceptionForm, files the accepted exception into the list that matches the action code, and
 * saves the configuration. ComputerWithBlockedDevice reuses this class for the same properties and
 * flow.
 */
using System;
using System.Windows.Forms;
using System.Collections;

using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.SoftwareDistribution.Business;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.Data;
using P = CyviVia.ManagementSuite.PatchBiz;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.DeviceControl
{
	public class BlockedDeviceNode : TreeListNode
	{
        /// <summary>
        /// The wrapped business record. Every property below reads through to it, so it must be
        /// non-null before any property is read.
        /// </summary>
        protected P.DeviceControlAction _data;

        #region Properties

        public override int ID { get { return _data.ID; } }
        public int Computer_Idn { get { return _data.Computer_Idn; } }
        public string Description { get { return _data.Description; } }
        public string HardwareID { get { return _data.HardwareID; } }
        public string DeviceClass { get { return _data.DeviceClass; } }
        public string Service { get { return _data.Service; } }
        public string Enumerator { get { return _data.Enumerator; } }
        public string DeviceID { get { return _data.DeviceID; } }
        public string VendorID { get { return _data.VendorID; } }
        public string InstancePath { get { return _data.InstancePath; } }
        public string VolumeSerial { get { return _data.VolumeSerial; } }
        public P.SecurityActionCode ActionCode { get { return _data.ActionCode; } }
        public System.DateTime ActionDate { get { return _data.ActionDate; } }
        public string DateAsString 
        { 
            get 
            {
                // Any date before 1970-01-01 is shown as an empty string. For example,
                // DateTime.MinValue gives "", while 2010-05-03 gives that date's default ToString
                // text.
                if (_data.ActionDate < new System.DateTime(1970, 1, 1))
                    return "";
                else
                    return _data.ActionDate.ToString();
            } 
        }       
        public P.SecurityActionType ActionType { get { return _data.ActionType; } }
        public string UserName { get { return _data.UserName; } }
        public string ConfigGUID { get { return _data.ConfigGUID; } }
        public string LocationID { get { return _data.LocationID; } }
        public string ComputerName { get { return _data.ComputerName; } }

        #endregion

        /// <summary>
        /// Returns null for null input and an empty list for an empty one. Each element is cast to
        /// DeviceControlAction by the foreach, so any other element type throws
        /// InvalidCastException.
        /// </summary>
        internal static ArrayList ConvertBizToUI(ArrayList input)
        {
            if(input == null)
                return null;

            ArrayList output = new ArrayList();

            foreach(DeviceControlAction d in input)
            {
                BlockedDeviceNode node = new BlockedDeviceNode(d);
                output.Add(node);
            }

            return output;
        }

		/// <summary>
		/// The image index is copied into SelectedImageIndex so the icon stays the same when the
		/// node is selected.
		/// </summary>
		public BlockedDeviceNode( P.DeviceControlAction data) : base()
		{
			_data = data;
            this.ImageIndex = 112;
            this.SelectedImageIndex = this.ImageIndex;
		}

		public override bool CanProperties
		{ 
			get { return false; }
		}

		public override bool CanConfigureColumns
		{ 
			get { return false; }
		}

        protected override void OnShowContextMenu(WinConsoleContextMenu menu)
        {
            // On a rollup database the menu gets no entry. Otherwise the entry is added, with
            // SecurityActivityForm.UserHasEditRight passed along.
            if (!((CyviVia.ManagementSuite.Database.Database)DBCache.db).IsRollup)
                menu.Add(PatchResources.GetMenuString("DeviceControl.AddException"), new EventHandler(this.HandleAddException), false, SecurityActivityForm.UserHasEditRight);
        }

        private void HandleAddException(object sender, EventArgs e)
        {
            WinconsoleEventArgs eventArgs = e as WinconsoleEventArgs;

            // Only the call flagged bFirstHandler goes on. It then loops over all selected nodes
            // itself.
            if(null == eventArgs || !eventArgs.bFirstHandler)
                return;

            Cursor oldCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            foreach ( BlockedDeviceNode node in eventArgs.Nodes )
            {
                node.AddException();
            }

            Cursor.Current = oldCursor;
        }

		/// <summary>
		/// Entries match when both Parameter and Value are equal. For example, a list holding (P,
		/// V, "old text") and a new (P, V, "new text") ends with one entry, the new one, at the
		/// end.
		/// </summary>
		private void AddOrReplaceDuplicate( System.Collections.Generic.List<P.AgentBehaviors.DeviceControl.DeviceException> exceptionList, P.AgentBehaviors.DeviceControl.DeviceException exception )
		{
			// always remove and add instead of just replacing, since the action may have a different
			// description for the same exact exception
			System.Collections.Generic.List<P.AgentBehaviors.DeviceControl.DeviceException> toRemove = new System.Collections.Generic.List<P.AgentBehaviors.DeviceControl.DeviceException>();
			// Matches are gathered first and removed afterwards, because removing from a List
			// while enumerating it with foreach throws.
			foreach ( P.AgentBehaviors.DeviceControl.DeviceException devException in exceptionList )
				if ( devException.Parameter == exception.Parameter && devException.Value == exception.Value )
					toRemove.Add( devException );
			
			foreach ( P.AgentBehaviors.DeviceControl.DeviceException devException in toRemove )
				exceptionList.Remove( devException );

			exceptionList.Add( exception );
		}

        internal void AddException()
        {
            // May be replaced below when the action's GUID points at an endpoint-security
            // configuration.
            string sConfigGuid = ConfigGUID;

            // check if this is a hi-level security config.  If it is we need to find the custom config, and edit that one or create a new custom config.
            if ( (BehaviorTypeEnum)BehaviorType.SecuredEndpoint == EAgentBehavior.GetBehaviorType( sConfigGuid ) )
            {
                CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.EndpointSecurity endpointSecurity = SecurityAction.GetEndpointSecurityConfig( Computer_Idn, sConfigGuid );
                CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.SecurityPolicy policy = endpointSecurity.DefaultPolicy;
                // From here on the device-control GUID of that configuration's default policy is
                // used, so the exception is written there instead.
                sConfigGuid = policy.DeviceControlGuid;
            }

            // get the agent behavior
            CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.DeviceControl config = ( CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.DeviceControl ) CyviVia.ManagementSuite.Data.AgentBehavior.FindWithGuid( (int)BehaviorTypeEnum.DeviceControl, sConfigGuid );
            // If no device-control behavior exists for the GUID, the default behavior is used
            // instead, so config is non-null below.
            if ( config == null )
                config = CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.DeviceControl.GetDefaultBehavior();

            // display the add exception form
            ExceptionForm exceptionForm = new ExceptionForm( this );
            DialogResult keepTrying = ( (Form)exceptionForm ).ShowDialog();
            // Any result other than OK leaves the configuration untouched and unsaved.
            if ( keepTrying == DialogResult.OK )
            {
                // add it to the behavior
                switch ( this.ActionCode )
                {
                    case CyviVia.ManagementSuite.PatchBiz.SecurityActionCode.DeviceControlSecondaryActionDenyAccess:
                        AddOrReplaceDuplicate( config.AdvancedExceptions, exceptionForm.Exception );
                        break;

                    case CyviVia.ManagementSuite.PatchBiz.SecurityActionCode.DeviceControlSecondaryActionDeviceBlockedCDROM:
                        AddOrReplaceDuplicate( config.DriveExceptions, exceptionForm.Exception );
                        break;

                    case SecurityActionCode.DeviceControlSecondaryActionDenySharingExecution:
                        AddOrReplaceDuplicate( config.StorageExceptions, exceptionForm.Exception );
                        break;
                }

                ( (CyviVia.ManagementSuite.Data.AgentBehavior)config ).Save();
            }
        }
	}
}
