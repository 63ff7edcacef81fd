/*
 * Builds one display row for a computer that ran a given application. It reads the hashes, device,
 * user, path and company name from a data row, then finds the endpoint security configuration for
 * the action's computer and config GUID, or the default behavior when none matches. From that
 * configuration it takes the setting name, the first trusted file list GUID and a determine mode.
 * The determine mode names the first source that trusts the file: a matching digital signer, then
 * a trusted file list with matching hashes. When no source matches it stays null, and the trust
 * level text depends only on that.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchBiz.AgentBehaviors;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.Data;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.ApplicationControl
{
	/// <summary>
	/// Wraps SecurityAction for HIPS UI to display data related to applications.
	/// </summary>
	public class ComputerWithAppStatistics : TreeListNode
	{
		protected SecurityAction _action;
		internal string _md5hash;
		internal string _sha1hash;
		private string _deviceName;
		private string _userName;
		private string _actionType;
		private string _applicationPath;
		private string _trustLevel;
		internal string _companyName;
		private string _determineMode;
		private string _epsSettingName;
		private string _trustedFileListGuid;
		private int _fileExecCount;

		public ComputerWithAppStatistics()
		{
		}

		/// <summary>
		/// Order matters here. _companyName is lowercased, and both hashes are set, before
		/// GetDetermineMode runs, because TrustedBySigner and TrustedByFileList read those fields.
		/// </summary>
		internal ComputerWithAppStatistics(DataRow row, ArrayList columns)
		{
			_action = new SecurityAction(row);
			EndpointSecurity securityConfig = GetEPSSettingGuid(_action.Computer_Idn, _action.ConfigGUID);

			_md5hash = GlobalBiz.GetOptionalRowStringValue(row, "MD5Hash");
			_sha1hash = GlobalBiz.GetOptionalRowStringValue(row, "SHA1Hash");
			_deviceName = GlobalBiz.GetOptionalRowStringValue(row, "DeviceName");
			_userName = GlobalBiz.GetOptionalRowStringValue(row, "UserName"); 
			// A missing Type column falls back to ApplicationStop before being turned into text.
			_actionType = SecurityAction.GetActionTypeAsString((SecurityActionType)GlobalBiz.GetOptionalRowIntValue(row, "Type", (int)SecurityActionType.ApplicationStop));
			_applicationPath = GlobalBiz.GetOptionalRowStringValue(row, "Application");
			_companyName = GlobalBiz.GetOptionalRowStringValue(row, "CompanyName");
			if (_companyName != null)
				_companyName = _companyName.ToLower();
			_epsSettingName = securityConfig.Name;
			_trustedFileListGuid = GetDefaultTrustedListGuid(securityConfig);
			_fileExecCount = GlobalBiz.GetOptionalRowIntValue(row, "ExcecCount", 0);
            _determineMode = GetDetermineMode(securityConfig);
            // Any trust source found gives Hips.Trusted; a null mode gives Hips.NotTrusted.
            string trustedString = (_determineMode == null) ? "Hips.NotTrusted" : "Hips.Trusted";
            _trustLevel = PatchResources.GetString(trustedString);
        }

		public override bool CanDelete
		{
			get { return false; }
		}

		public string DeviceName
		{
			get { return _deviceName; }
		}

		public string UserName
		{
			get { return _userName; }
		}

		public string ActionType
		{
			get { return _actionType; }
		}

		public string Application
		{
			get { return _applicationPath; }
		}

		public string TrustLevel
		{
			get { return _trustLevel; }
		}

		public string DetermineMode
		{
			get { return _determineMode; }
		}

		public string EPSSettingName
		{
			get { return _epsSettingName; }
		}

		public string TrustedFileListGuid
		{
			get { return _trustedFileListGuid; }
		}

		public int FileExecCount
		{
			get { return _fileExecCount; }
		}

		/// <summary>
		/// Falls back to the default behavior when no configuration is found for this computer and
		/// GUID.
		/// </summary>
		private static EndpointSecurity GetEPSSettingGuid(int computerIdn, string configGUID)
		{
			EndpointSecurity securityConfig = SecurityAction.GetEndpointSecurityConfig(computerIdn, configGUID);
			if (securityConfig == null)
				securityConfig = EndpointSecurity.GetDefaultBehavior();
			return securityConfig;
		}

		/// <summary>
		/// After SortLearningListGuidToLast reorders the policy's list GUIDs, this returns the
		/// first GUID. It returns null when the policy has no trusted file lists.
		/// </summary>
		private string GetDefaultTrustedListGuid(EndpointSecurity securityConfig)
		{
			SecurityPolicy policy = securityConfig.DefaultPolicy;
			policy.SortLearningListGuidToLast();
			if (policy.TrustedFileListGuids.Count > 0)
				return policy.TrustedFileListGuids[0];

			return null;
		}

		/// <summary>
		/// Signers are checked before lists, so a file that is both signed and listed reports the
		/// digital-signature mode. Each list is loaded from the database in turn, and the search
		/// stops at the first list that matches.
		/// </summary>
		private string GetDetermineMode(EndpointSecurity securityConfig)
		{
			foreach (string signer in securityConfig.DigitalSigners)
				if (TrustedBySigner(signer))
					return PatchResources.GetString("EndpointSecurityPanel.DigitalSignatures");

			SecurityPolicy policy = securityConfig.DefaultPolicy;
			policy.SortLearningListGuidToLast();
			foreach (string trustedListGuid in policy.TrustedFileListGuids)
			{
				TrustedFileList trustedFileList = (TrustedFileList)TrustedFileList.LoadFromDB(typeof(TrustedFileList),
					DBLoadSaveLevel.FilledExportable, trustedListGuid);
				if (TrustedByFileList(trustedFileList))
					return PatchResources.GetString("TrustedFileList.SettingsNodeName");
			}

			return null;
		}

		/// <summary>
		/// Compares the signer with the company name, ignoring case. A trailing asterisk makes it a
		/// prefix match. For the signer " abc* ", curSigner becomes "abc", so a company name such
		/// as "abc tools" matches.
		/// </summary>
		internal bool TrustedBySigner(string signer)
		{
			string curSigner = signer.Trim().ToLower();
			if (curSigner.EndsWith("*"))
            {
				curSigner = curSigner.Substring(0, curSigner.Length - 1);
				return _companyName != null && _companyName.StartsWith(curSigner.Trim());
			}

			// Without an asterisk the trimmed signer must equal the company name exactly. A null
			// company name fails here, because curSigner is never null.
			return (_companyName == curSigner);
		}

		/// <summary>
		/// A file counts as trusted only when a single entry matches both the MD5 and the SHA1
		/// hash; a matching MD5 alone is not enough.
		/// </summary>
		internal bool TrustedByFileList(TrustedFileList trustedFileList)
		{
			List<TrustedFile> fileList = trustedFileList.GetFileList();
			foreach (TrustedFile file in fileList)
			{
				FileDetails details = file.Details;
				if (details.MD5Hash == _md5hash &&
					details.SHA1Hash == _sha1hash)
					return true;
			}

			return false;
		}
	}
}
