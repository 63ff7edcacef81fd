/*
 * Describes a directory object targeted by an APM policy, identified by a database id, a name and
 * a kind. The kind can be given as an enum value, a string or a drag-and-drop id. Commit writes
 * the object to the database through its own ApmTable and keeps the id returned. It does so only
 * when the object is not a query and has no positive id yet. GetQueryName looks up query names
 * through a separate, freshly created ApmTable.
 */
using System;
using CyviVia.ManagementSuite.SoftwareDistribution.Data;
using CyviVia.ManagementSuite.Diagnostics;
using CyviVia.ManagementSuite.Data;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    public class ApmObject
    {
        /// <summary>
        /// The drag-and-drop ids that Translate accepts, one per directory kind; any other value is
        /// rejected.
        /// </summary>
        public const Int32 DirManUser = 1498497604;
        public const Int32 DirManMachine = 1498497605;
        public const Int32 DirManQuery = 1498497606;
        public const Int32 DirManGroup = 1498497607;

        public enum Types
        {
            User,
            Machine,
            Query,
            Group,
            /// <summary>
            /// EMail has no drag-and-drop id, so it is reached only through TypesFromString or the
            /// Types constructors.
            /// </summary>
            EMail,
        }

        protected string _name;
        protected Types _type;
        protected Int32 _id;
        protected ApmTable _apmTable;

        public string Name
        {
            get { return _name; }
        }

        public Int32 Id
        {
            get { return _id; }
        }

        public bool IsLdapQuery
        {
            get {
                return _type == Types.Query;
            }
        }
		
		private static Types Translate(Int32 dragDropId)
        {
            switch (dragDropId)
            {
                case DirManUser:
                    return Types.User;
                case DirManMachine:
                    return Types.Machine;
                case DirManQuery:
                    return Types.Query;
                case DirManGroup:
                    return Types.Group;
            }
            
			// This is also reached for any unknown id.
			throw new ArgumentOutOfRangeException();
        }

        /// <summary>
        /// Validity is decided by whether Translate throws, so this shares its id list exactly.
        /// </summary>
        public static bool IsValidDragDropId(int dragDropId)
        {
            try
            {
                Translate(dragDropId);
                return true;
            }
            catch
            {
                return false;
            }
        }
		
		/// <summary>
		/// connectionString is not used here. Every public constructor passes through this one, so
		/// each instance gets its own ApmTable tagged with the console user id.
		/// </summary>
		private ApmObject(string connectionString, int consoleUserIdn)
        {
            _apmTable = new ApmTable();
            _apmTable.ConsoleUserIdn = consoleUserIdn;
        }

        /// <summary>
        /// Translate runs before any constructor body, so an unknown id makes this constructor
        /// throw ArgumentOutOfRangeException.
        /// </summary>
        public ApmObject(string connectionString, int consoleUserIdn, Int32 dbId, string name, Int32 dragDropId) : this(connectionString, consoleUserIdn, dbId, name, Translate(dragDropId))
        {
        }
		
		public ApmObject(string connectionString, int consoleUserIdn, Int32 dbId, string name, Types type) : this(connectionString, consoleUserIdn)
        {
            _id = dbId;
            _name = name;
            _type = type;
        }

        public ApmObject(int consoleUserIdn, Int32 dbId, string name, Types type)
            : this(null, consoleUserIdn)
        {
            _id = dbId;
            _name = name;
            _type = type;
        }

        /// <summary>
        /// "computer" and "device" in any letter case map to Machine, and other names are parsed
        /// ignoring case. For example, "group" gives Group, while an unknown name makes Enum.Parse
        /// throw ArgumentException.
        /// </summary>
        public static Types TypesFromString(string type)
        {
            if (type.ToUpper() == "COMPUTER" || type.ToUpper() == "DEVICE")
            {
                type = "Machine";
            }

            return (Types)Enum.Parse(typeof(Types), type, true);
        }

        private USER_APM_DATA Convert()
        {
            var data = new USER_APM_DATA();
            data.szUserName = _name;
            // Query has no case, so its objectType stays at the default; Commit never converts
            // queries.
            switch (_type)
            {
                case Types.User:
                    data.objectType = LDAP_OBJECT_TYPE.APM_USERS_ARRAY_TYPE;
                    break;
                case Types.Machine:
                    data.objectType = LDAP_OBJECT_TYPE.APM_MACHINES_ARRAY_TYPE;
                    break;
                case Types.Group:
                    data.objectType = LDAP_OBJECT_TYPE.APM_GROUPS_ARRAY_TYPE;
                    break;
                case Types.EMail:
                    data.objectType = LDAP_OBJECT_TYPE.APM_EMAIL_OBJECT_TYPE;
                    break;
            }
            return data;
        }

        public static string GetQueryName(int apmPolicyQueryIdn)
        {
            var apmTable = new ApmTable();
            return apmTable.GetQueryName(apmPolicyQueryIdn);
        }

        public void Commit()
        {
            // Queries and objects that already hold a positive id are not written, so repeating
            // Commit on a stored object does nothing.
            if (IsLdapQuery || (_id > 0))
            {
                return;
            }
            
            // A one-element array is sent, and the first returned id becomes this object's id.
            _id = _apmTable.AddObjectsToDb(new[] { Convert() })[0];
        }
    }
}
