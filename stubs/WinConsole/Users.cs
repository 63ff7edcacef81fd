// Stand-in for the console's users: a console user is a row of the core's ConsoleUser table (the data layer's
// DBConsoleUser); the user who runs the console signs in as its own row. A user's scopes (ConsoleUserScope) limit
// the devices the user sees; a user with none sees all.
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.UserManagement.Business;

namespace CyviVia.ManagementSuite.WinConsole.Users
{
    /// <summary>A node of the console's users tree.</summary>
    public class TreeListNodeEx : TreeListNode
    {
        public virtual Scope Scopes
        {
            get { return new Scope(ID); }
        }
        public virtual bool IsAdmin { get { return false; } }
    }

    public class User : TreeListNodeEx
    {
        private readonly DBConsoleUser _user;

        /// <summary>The console user with the given ID, as the core database knows it.</summary>
        public User(int id) : this(DBConsoleUser.Load(id) ?? new DBConsoleUser { ID = id, UserName = string.Empty })
        {
        }

        internal User(DBConsoleUser user)
        {
            _user = user;
            Text = user.UserName;
        }

        public override int ID
        {
            get { return _user.ID; }
            set { _user.ID = value; }
        }

        public string UserName
        {
            get { return _user.UserName; }
        }

        /// <summary>Domain-qualified name of the user.</summary>
        public override string QualifiedName
        {
            get { return UserName.Contains("\\") ? UserName : System.Environment.UserDomainName + "\\" + UserName; }
        }

        /// <summary>A user who holds every right administers the console.</summary>
        public override bool IsAdmin
        {
            get { return _user.Rights == -1; }
        }

        /// <summary>The user who runs the console.</summary>
        public static User SignIn()
        {
            return new User(DBConsoleUser.CurrentUser);
        }

    }

    /// <summary>The Windows account the console runs as, for rights checks.</summary>
    public class NTUser
    {
        public bool CheckRights(params DALSALORRights[] rights)
        {
            return ResolutionFactory.CheckRights(rights);
        }
    }

    /// <summary>The devices a console user may see: those of the user's scopes, or all for a user with none.</summary>
    public class Scope
    {
        private readonly int _userId;

        public Scope(int userId)
        {
            _userId = userId;
        }

        /// <summary>The user's scopes, comma-separated; "" when the user has none.</summary>
        public string CSVScopeList
        {
            get { return Scope2.GetUserScopeIDs(_userId); }
        }

        /// <summary>The user sees every device.</summary>
        public bool HasAll
        {
            get { return CSVScopeList == ""; }
        }

        /// <summary>SQL that limits Scope_Idn to the user's scopes ("IN (...)").</summary>
        public string InScopeClause
        {
            get { return HasAll ? "IN (SELECT Scope_Idn FROM ScopeComputer)" : "IN (" + CSVScopeList + ")"; }
        }

        /// <summary>The inventory (BNF) condition, limited to the devices of the user's scopes.</summary>
        public string Filter(string filter)
        {
            if (HasAll)
                return filter;
            string scopes = "\"Computer\".\"ID\" IN (SELECT Computer_Idn FROM ScopeComputer WHERE Scope_Idn IN (" + CSVScopeList + "))";
            return string.IsNullOrEmpty(filter) ? scopes : "(" + filter + ") AND " + scopes;
        }

        /// <summary>Fills the combo box with the scopes the console user may pick (Scope2 items), all devices first
        /// for a user with no scopes.</summary>
        public static void LoadScopesIntoComboBox(ComboBox comboBox)
        {
            comboBox.Items.Clear();
            if (!Scope2.IsCurrentUserScoped())
                comboBox.Items.Add(Scope2.CreateDummyAllUsersScope());
            foreach (Scope2 scope in Scope2.GetUserAllowedScopes(true))
                comboBox.Items.Add(scope);
        }
    }
}
