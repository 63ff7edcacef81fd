using System;
using System.Data.SqlTypes;
using System.Data;
using CyviVia.ManagementSuite.SoftwareDistribution.Data;
using CyviVia.ManagementSuite.UserManagement.Business;
using CyviVia.ManagementSuite.UserManagement.Common;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    /// <summary>
    /// A value type, so a UserInfo unboxed from GetUsers' list or returned by GetUserById is a
    /// copy; changing it does not change the source.
    /// </summary>
    public struct UserInfo
    {
        public int ConsoleUserIdn;
        public string UserName;
        public int Rights;
        public string CoreName;
        public ConsoleUserType UserType;

        override public string ToString()
        {
			return this.UserName;
		}

		/// <summary>
		/// Returns the two pieces only when the name holds exactly one backslash, so core\bob gives
		/// core and bob. An empty name, or one with no backslash or several, gives null.
		/// </summary>
		public string[] Parts
		{
			get
			{
				if(!String.IsNullOrEmpty(this.UserName))
				{
                    string[] parts = this.UserName.Split(new char[] { '\\' });
					if(parts.Length == 2)
					{
						return parts;
					}
				}

				return null;
			}
		}

		public string UserWithoutCoreName
		{
			get
			{
				// For core\bob this gives bob; a name with no backslash gives an empty string.
				if(!String.IsNullOrEmpty(this.UserName) && this.UserName.Contains("\\"))
				{
					return this.Parts[1];
				}
				else
				{
					return string.Empty;
				}
			}
		}
    }

    public class FastUserRights
    {
        public FastUserRights()
        {
        }

        /// <summary>
        /// Static and not cached, so each read checks the right again.
        /// </summary>
        static public bool IsAdmin
        {
            get 
            {
                return ResolutionFactory.CheckRights(DALSALORRights.DALSALORRight_Admin);
            }
        }
    }

    public class SmartUser : User
    {
        #region private backing variables
        /// <summary>
        /// Each field stays null until its check first runs and then keeps that answer. Nothing
        /// resets them, so a rights change after the first call is not seen by this instance.
        /// </summary>
        Nullable<bool> _bHasAdminRights = null;
        Nullable<bool> _bHasOSDRights = null;
        Nullable<bool> _bHasDiscoveryRights = null;
        Nullable<bool> _bHasPatchRights = null;
        Nullable<bool> _bHasDistributionOrDistributionConfigurationRights = null;
        Nullable<bool> _bHasDistributionConfigurationRights = null;
        Nullable<bool> _bHasDistributionRights = null;
        Nullable<bool> _bHasDistributionConfigurationPublicRights = null;
        #endregion

        #region Methods
        /// <summary>
        /// new hides rather than overrides the base method, so a SmartUser held in a User variable
        /// runs the uncached base check.
        /// </summary>
        public new bool HasAdminRights()
        {
            if (_bHasAdminRights == null)
                _bHasAdminRights = base.HasAdminRights();
            return (bool)_bHasAdminRights;
        }

        public new bool HasOSDRights()
        {
            if (_bHasOSDRights == null)
                _bHasOSDRights = base.HasOSDRights();
            return (bool)_bHasOSDRights;
        }

        public new bool HasDeviceDiscoveryRights()
        {
            if (_bHasDiscoveryRights == null)
                _bHasDiscoveryRights = base.HasDeviceDiscoveryRights();
            return (bool)_bHasDiscoveryRights;
        }

        public new bool HasPatchRights()
        {
            if (_bHasPatchRights == null)
                _bHasPatchRights = base.HasPatchRights();
            return (bool)_bHasPatchRights;
        }

        public new bool HasDistributionOrDistributionConfigurationRight()
        {
            // The base version calls User's own distribution checks, so computing this answer does
            // not fill the two single-right caches below.
            if (_bHasDistributionOrDistributionConfigurationRights == null)
                _bHasDistributionOrDistributionConfigurationRights = base.HasDistributionOrDistributionConfigurationRight();
            return (bool)_bHasDistributionOrDistributionConfigurationRights;
        }

        public new bool HasDistributionConfigurationRight()
        {
            if (_bHasDistributionConfigurationRights == null)
                _bHasDistributionConfigurationRights = base.HasDistributionConfigurationRight();
            return (bool)_bHasDistributionConfigurationRights;
        }

        public new bool HasDistributionRight()
        {
            if (_bHasDistributionRights == null)
                _bHasDistributionRights = base.HasDistributionRight();
            return (bool)_bHasDistributionRights;
        }

        public new bool HasDistributionConfigurationPublicRight()
        {
            if (_bHasDistributionConfigurationPublicRights == null)
                _bHasDistributionConfigurationPublicRights = base.HasDistributionConfigurationPublicRight();
            return (bool)_bHasDistributionConfigurationPublicRights;
        }
        #endregion

        public SmartUser(): base()
        {
        }

        public SmartUser(int iConsoleUserId): base(iConsoleUserId)
        {
        }
    }

    public class User
    {
        #region private backing variables
        /// <summary>
        /// Stays 0 when the parameterless constructor is used, and every rights check and GetUsers
        /// then pass 0.
        /// </summary>
        int _consoleUserId;        
        #endregion

        #region Properties + accessors

        public static int GetPublicUserId()
        {
            return Data.User.GetPublicUserId();
        }

        public static int GetTemplateUserId()
        {
            return Data.User.GetTemplateUserId();
        }

        public int ConsoleUserIdn
        {
            get
            {
                return _consoleUserId;
            }
        }
        #endregion

        #region Ctors
        public User()
        {
        }

        public User(int consoleUserId)
        {
            _consoleUserId = consoleUserId;
        }
        #endregion

        #region Methods
        public bool HasOSDRights()
        {
            return LDConsoleUser.CheckUserPermission(_consoleUserId, DALSALORPermissionSet.DALSALORPermissionSet_OperatingSystemDeployment, 1, false);
        }

        public bool HasInventoryOnlyRights()
        {
            return false;
        }

        public bool HasDeviceDiscoveryRights()
        {
            return LDConsoleUser.CheckUserPermission(_consoleUserId, DALSALORPermissionSet.DALSALORPermissionSet_DeviceDiscovery, 1, false);
        }

        public bool HasPatchRights()
        {
            return LDConsoleUser.CheckUserPermission(_consoleUserId, DALSALORPermissionSet.DALSALORPermissionSet_Patch, 1, false);
        }
        public bool HasDistributionOrDistributionConfigurationRight()
        {
            // True when the user has either the plain distribution right or the Configure right.
            return HasDistributionRight() || HasDistributionConfigurationRight();
        }

        public bool HasDistributionConfigurationRight()
        {
            return LDConsoleUser.CheckUserPermission(_consoleUserId, DALSALORPermissionSet.DALSALORPermissionSet_Distribution, (int)C32DistributionRights.C32DistributionRights_Configure, false);
        }

        public bool HasDistributionRight()
        {
            return LDConsoleUser.CheckUserPermission(_consoleUserId, DALSALORPermissionSet.DALSALORPermissionSet_Distribution, (int)C32DistributionRights.C32DistributionRights_Public, false);
        }

        public bool HasDistributionConfigurationPublicRight()
        {
            return LDConsoleUser.CheckUserPermission(_consoleUserId, DALSALORPermissionSet.DALSALORPermissionSet_Distribution, (int)C32DistributionRights.C32DistributionRights_Public, false);
        }        

        /// <summary>
        /// Admin here means holding the all-in-none right of the console user permission set.
        /// </summary>
        public bool HasAdminRights()
        {
            return LDConsoleUser.CheckUserPermission(_consoleUserId, DALSALORPermissionSet.DALSALORPermissionSet_ConsoleUser, (int)ConsoleUserRights.ConsoleUserRights_AllInNone, false);
        }

        /// <summary>
        /// Compares the argument, not this instance's id, with the public user id.
        /// </summary>
        public bool IsPublicUser(int consoleUserId)
        {
            return consoleUserId == Data.User.GetPublicUserId();
        }

        public System.Collections.ArrayList GetUsers()
        {
            // The parameterless form keeps the public user in the list.
            return GetUsers(true);
        }

        public System.Collections.ArrayList GetUsers(bool bIncludePublicUser)
        {
            // Lists the users the data layer returns for this instance's id. Rows matching the
            // three special ids read first are always left out, and the public user is also left
            // out when bIncludePublicUser is false.
            System.Collections.ArrayList userArray = new System.Collections.ArrayList();
            int iTemplateUser = Data.User.GetTemplateUserId();
            int iCyviviaCom = Data.User.GetCyviviaComPlusUserId();
            int iCyviviaCore = Data.User.GetCyviviaCoreAdminUserId();
            int iPublicUser = Data.User.GetPublicUserId();
            
            DataRowCollection rows = Data.User.GetUsers(_consoleUserId).Rows;
            foreach(DataRow row in rows)
            {
                UserInfo ui = new UserInfo();
                ui.ConsoleUserIdn = Convert.ToInt32(row["ConsoleUser_Idn"]);
                ui.UserName = row["UserName"].ToString();
                // Rights combines both columns with OR, so 0x1 and 0x4 give 0x5; CoreName is left
                // null here.
                ui.Rights = Convert.ToInt32(row["Rights"]) | Convert.ToInt32(row["ADRights"]);
                ui.UserType = SetUserType(row);
                if (iTemplateUser != ui.ConsoleUserIdn &&
                    iCyviviaCom != ui.ConsoleUserIdn &&
                    iCyviviaCore != ui.ConsoleUserIdn)
                {
                    if (bIncludePublicUser || iPublicUser != ui.ConsoleUserIdn)
                    {
                        userArray.Add(ui);
                    }
                }
            }
            
            return userArray;
        }

        public static ConsoleUserType SetUserType(DataRow row)
        {
            // A null or DBNull UserType maps to None. Any other number is cast as is, so a value
            // with no enum member gives an undefined enum value rather than an error.
            if (row["UserType"].IsNull() || row["UserType"] == DBNull.Value)
            {
                return ConsoleUserType.None;
            }
            else
            {
                return (ConsoleUserType)Convert.ToInt32(row["UserType"]);
            }
        }

        public int GetUserByName(string username)
        {
            return Data.User.GetUserIdFromName(username);
        }

        public UserInfo GetUserById(int consoleUserId)
        {
            //get user name and rights
            UserInfo user = new UserInfo();
            // Columns are read by position (0 id, 1 name, 2 rights), without the OR with ADRights
            // that GetUsers applies. UserExists treats a null row as a missing user; a null row
            // here would throw on dr[0].
            DataRow dr = Data.User.GetUsersById(consoleUserId);
            user.ConsoleUserIdn = Convert.ToInt32(dr[0]);
            user.UserName = dr[1].ToString();
            user.Rights = Convert.ToInt32(dr[2]);
            // CoreName comes from the cached database object, so it is the same for every user.
            user.CoreName = ((CyviVia.ManagementSuite.Database.Database)CyviVia.ManagementSuite.Database.DBCache.db).CoreName;
            user.UserType = SetUserType(dr);

            return user;
        }

        /// <summary>
        /// Check to see if user is still in database
        /// </summary>
        /// <param name="consoleUserId">Idn of user</param>
        /// <returns>True if user exists in database</returns>
        public static bool UserExists(int consoleUserId)
        {
            return Data.User.GetUsersById(consoleUserId) != null;
        }
        #endregion
    }
}
