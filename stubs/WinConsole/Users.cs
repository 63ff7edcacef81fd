// Stand-in for the console's users: a console user is a row of the core's ConsoleUser table; the user who runs
// the console signs in as the row of that name, made on first start. Scopes stand in for sign-in too: the
// console user sees all devices.
using System;
using System.Data;
using CyviVia.ManagementSuite.Database;

namespace CyviVia.ManagementSuite.WinConsole.Users
{
    public class User
    {
        /// <summary>The console user with the given ID, as the core database knows it.</summary>
        public User(int id)
        {
            ID = id;
            DataRow row = DBCache.db.ExecuteRowP("select UserName from ConsoleUser where ConsoleUser_Idn = ?", id);
            UserName = row == null ? string.Empty : Convert.ToString(row["UserName"]);
        }

        private User(int id, string userName)
        {
            ID = id;
            UserName = userName;
        }

        public int ID { get; private set; }
        public string UserName { get; private set; }

        /// <summary>Domain-qualified name of the user.</summary>
        public string QualifiedName
        {
            get { return UserName.Contains("\\") ? UserName : Environment.UserDomainName + "\\" + UserName; }
        }

        /// <summary>The user who runs the console is its administrator.</summary>
        public bool IsAdmin
        {
            get { return string.Equals(UserName, Environment.UserName, StringComparison.OrdinalIgnoreCase); }
        }

        public Scope Scopes { get; } = new Scope();

        /// <summary>The user who runs the console, added to the ConsoleUser table the first time.</summary>
        public static User SignIn()
        {
            CyviViaDatabase db = DBCache.db;
            DataRow row = db.ExecuteRowP("select ConsoleUser_Idn from ConsoleUser where UserName = ?", Environment.UserName);
            if (row == null)
            {
                db.ExecuteNonQueryP("insert into ConsoleUser (UserName) values (?)", Environment.UserName);
                row = db.ExecuteRowP("select ConsoleUser_Idn from ConsoleUser where UserName = ?", Environment.UserName);
            }
            return new User(Convert.ToInt32(row["ConsoleUser_Idn"]), Environment.UserName);
        }

        public override string ToString()
        {
            return UserName;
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
