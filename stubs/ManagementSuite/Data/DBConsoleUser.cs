// Stand-in for the data layer's console users: rows of ConsoleUser, their teams (ConsoleUserTeam) and the user the
// console runs as, which is added to ConsoleUser on first use (sign-in is not rebuilt).
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CyviVia.ManagementSuite.Database;

namespace CyviVia.ManagementSuite.Data
{
    public class DBConsoleUser
    {
        static readonly object currentLock = new object();
        static DBConsoleUser current;
        static string currentConnection;

        public int ID { get; set; }

        public string UserName { get; set; }

        /// <summary>
        /// The user's id (ID).
        /// </summary>
        public int ConsoleUser_Idn
        {
            get { return ID; }
        }

        public int Rights { get; set; }

        public int UserType { get; set; }

        public string Name
        {
            get { return UserName; }
        }

        public override string ToString()
        {
            return UserName;
        }

        static DBConsoleUser FromRow(DataRow row)
        {
            return new DBConsoleUser
            {
                ID = RowHelper.GetInt(row, "ConsoleUser_Idn"),
                UserName = RowHelper.GetString(row, "UserName"),
                Rights = RowHelper.GetInt(row, "Rights"),
                UserType = RowHelper.GetInt(row, "UserType"),
            };
        }

        /// <summary>
        /// The user the console runs as (DBCache.CurrentUserName), added to ConsoleUser when it is not there yet.
        /// </summary>
        public static DBConsoleUser CurrentUser
        {
            get
            {
                lock (currentLock)
                {
                    CyviViaDatabase db = DBCache.db;
                    if (current == null || currentConnection != db.ConnectionString)
                    {
                        string name = DBCache.CurrentUserName;
                        DataRow row = db.ExecuteRowP("select * from ConsoleUser where UserName = ?", name);
                        if (row == null)
                        {
                            db.ExecuteInsert("ConsoleUser", new[] { "UserName", "Rights", "ADRights", "UserType" }, name, -1, 0, 1);
                            row = db.ExecuteRowP("select * from ConsoleUser where UserName = ?", name);
                        }
                        current = FromRow(row);
                        currentConnection = db.ConnectionString;
                    }
                    return current;
                }
            }
        }

        /// <summary>
        /// The user with the id, or null.
        /// </summary>
        public static DBConsoleUser Load(int id)
        {
            DataRow row = DBCache.db.ExecuteRowP("select * from ConsoleUser where ConsoleUser_Idn = ?", id);
            return row == null ? null : FromRow(row);
        }

        public static DBConsoleUser[] LoadAll()
        {
            return DBCache.db.ExecuteDataTable("select * from ConsoleUser order by UserName").Rows.Cast<DataRow>().Select(FromRow).ToArray();
        }

        /// <summary>
        /// The teams the user is a member of.
        /// </summary>
        public static List<DBConsoleUser> LoadTeams(int consoleUserId)
        {
            return DBCache.db.ExecuteDataTableP("select u.* from ConsoleUser u, ConsoleUserTeam t where u.ConsoleUser_Idn = t.Team_Idn " +
                "and t.ConsoleUser_Idn = ? order by u.UserName", consoleUserId).Rows.Cast<DataRow>().Select(FromRow).ToList();
        }

        public static List<DBConsoleUser> GetMyTeams(int consoleUserId)
        {
            return LoadTeams(consoleUserId);
        }

        public static List<DBConsoleUser> MyTeams
        {
            get { return LoadTeams(CurrentUser.ID); }
        }

        /// <summary>
        /// Whether the owner is the current user or one of the current user's teams.
        /// </summary>
        public static bool IsMine(int? ownerId)
        {
            return ownerId.HasValue && (ownerId.Value == CurrentUser.ID || MyTeams.Any(t => t.ID == ownerId.Value));
        }

        /// <summary>
        /// The items the user (by default the current user) owns, directly or through a team, and the public ones.
        /// </summary>
        public static List<Exportable> GetMineAndPublic(List<Exportable> items, int consoleUserId)
        {
            HashSet<int> owners = new HashSet<int>(LoadTeams(consoleUserId).Select(t => t.ID)) { consoleUserId, (int)UserTypeId.PUBLIC };
            return items.Where(i => i.OwnerID.HasValue && owners.Contains(i.OwnerID.Value)).ToList();
        }

        public static List<Exportable> GetMineAndPublic(List<Exportable> items)
        {
            return GetMineAndPublic(items, CurrentUser.ID);
        }
    }
}
