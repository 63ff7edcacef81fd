// Stand-in for the console's users: a console user is a row of the core's ConsoleUser table (the data layer's
// DBConsoleUser); the user who runs the console signs in as its own row. Scopes stand in for sign-in too: the
// console user sees all devices.
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.UserManagement.Business;

namespace CyviVia.ManagementSuite.WinConsole.Users
{
    /// <summary>A node of the console's users tree.</summary>
    public class TreeListNodeEx : TreeListNode
    {
        public virtual Scope Scopes { get; } = new Scope();
        public virtual bool IsAdmin { get { return false; } }
    }

    public class User : TreeListNodeEx
    {
        private readonly DBConsoleUser _user;

        /// <summary>The console user with the given ID, as the core database knows it.</summary>
        public User(int id) : this(DBConsoleUser.Load(id) ?? new DBConsoleUser { ID = id, UserName = string.Empty })
        {
        }

        private User(DBConsoleUser user)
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

    /// <summary>The devices a console user may see.</summary>
    public class Scope
    {
        /// <summary>The user's scope holds every device.</summary>
        public bool HasAll
        {
            get { return true; }
        }

        /// <summary>SQL that limits Scope_Idn to the user's scopes ("IN (...)").</summary>
        public string InScopeClause
        {
            get { return "IN (SELECT Scope_Idn FROM ScopeComputer)"; }
        }
    }
}
