/*
 * Decides at console login whether to pop up a security-activity alert, then shows it. CanShow
 * returns true only when the user's show-at-login setting is on and a previous login is recorded.
 * The console must not be in any of the three remote-control-only modes, the user must hold the
 * security policy right, and at least one of five security licenses must be authorized. In that
 * case it fetches the activity counts and checks whether any count is non-zero. The counts are
 * stored in a field, so Show must be called after a CanShow that returned true.
 */
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.WinConsole.Console;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.WinConsole.Tools;
using CyviVia.ManagementSuite.WinConsole.SearchTools;
using CyviVia.ManagementSuite.WinConsole.SearchTools.SearchGroup;
using CyviVia.ManagementSuite.WinConsole.PolicyTools;
using CyviVia.ManagementSuite.WinConsole.PolicyTools.Configuration;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.WinConsole.Tools.Reports;
using CyviVia.ManagementSuite.WinConsole.ConsoleUtilities;
using System.Windows.Forms;
using System;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity
{
	///////////////////////////////////////////////////////////////////////////////////
	//
	// SecurityActivityAlert -- derived from IAlert
	//
	//	Fires when security activity is detected since last login to console
	//
	/////////////////////////////////////////////////////////////////////////////////////

	public class SecurityActivityAlert : IAlert
	{
		#region IAlert Interface Members
    
		/// <summary>
		/// Set only inside CanShow; Show passes it to the alert form and stays null if CanShow
		/// never got that far.
		/// </summary>
		private AlertForm.ActivityAlertNumbers _newActivityNumbers;

		public bool CanShow
		{
			get
			{
				try
				{
					if (!GlobalBiz.GetShowAlertAtLogin(Global.MainForm.User.QualifiedName))
					{
						return false;
					}

					// A PreviousLogin of DateTime.MinValue, the default value, suppresses the
					// alert.
					if (Global.MainForm.PreviousLogin == DateTime.MinValue)
					{
						return false;
					}  

					if (!Global.RemoteControlOnly && !Global.RcInvOnly && !Global.RcInvSwdOnly && Global.MainForm.NTUser.CheckRights(new CyviVia.ManagementSuite.UserManagement.Business.DALSALORRights[] {CyviVia.ManagementSuite.UserManagement.Business.DALSALORRights.PolSecurityRight}))
					{
            // Any one of these five license names is enough.
            if (Global.IsLicenseAuthorized("CyviViaAV") ||
                Global.IsLicenseAuthorized("QuameniaAVSubscription") ||
                Global.IsLicenseAuthorized("HIPS") || 
                Global.IsLicenseAuthorized("CyviViaFirewall") ||
                Global.IsLicenseAuthorized("DeviceControl"))
						{
						  _newActivityNumbers = AlertForm.ActivityAlertNumbers.GetActivityAlertNumbers();
						  // The counts are stored before the test, so Show displays the same
						  // numbers that were checked here.
						  return _newActivityNumbers.AnyNumberNotZero();
						}
					}
				}
				catch 
				{
				}

				// Reached when the rights or license checks fail or any step above throws; every
				// exception is swallowed and means "don't show".
				return false;
			}
		}


		public void Show(Form owner)
		{
			AlertForm alert = new AlertForm();
		  alert.ActivityNumbers = _newActivityNumbers;

		  // With no owner the alert is shown as an unowned, modeless window.
		  if (owner != null)
		  {
		    alert.Owner = owner;
		  }

			alert.Show();
		}
		#endregion
	}
}
