// Stand-in for the patch business layer's platform (an operating system a patch is for): table Platform, linked to
// patches through PatchToPlatform.
using System;
using System.Collections;
using System.Data;
using System.Linq;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;

namespace CyviVia.ManagementSuite.PatchBiz
{
    public class Platform : ICloneable
    {
        public int ID = -1;
        public string Name = "";
        /// <summary>The prefix of the platform's patch and result files (WIN10X64, MACOS ...).</summary>
        public string FilePrefix = "";
        /// <summary>What the console lists under the platform: typeof its definition node or its patch node.</summary>
        public Type SetListViewType;

        public Platform()
        {
        }

        public Platform(DataRow row)
        {
            Fill(row);
        }

        public Platform(string name, string filePrefix)
        {
            Name = name;
            FilePrefix = filePrefix;
        }

        public bool Fill(DataRow row)
        {
            if (row == null)
                return false;
            RowHelper rh = new RowHelper(row);
            ID = rh.GetInt("Platform_Idn");
            Name = rh.GetString("Name");
            FilePrefix = rh.GetString("FilePrefix");
            return true;
        }

        public object Clone()
        {
            return MemberwiseClone();
        }

        /// <summary>Inserts or updates the platform's row; a new one takes the row's ID.</summary>
        public bool Save()
        {
            if (ID > 0)
                return DBCache.db.ExecuteNonQueryP("UPDATE Platform SET Name = ?, FilePrefix = ? WHERE Platform_Idn = ?", Name, FilePrefix, ID) > 0;
            ID = DBCache.db.ExecuteInsert("Platform", new[] { "Name", "FilePrefix" }, Name, FilePrefix);
            return ID > 0;
        }

        internal static ArrayList GetPlatformsWhere(string where, params object[] args)
        {
            return new ArrayList(DBCache.db.ExecuteDataTableP("SELECT * FROM Platform WHERE " + where + " ORDER BY Name", args)
                .Rows.Cast<DataRow>().Select(r => new Platform(r)).ToList());
        }

        public static ArrayList GetPlatforms()
        {
            return GetPlatformsWhere("1 = 1");
        }

        /// <summary>The platforms whose file prefix matches the pattern ('*' stands for any text, e.g. "win*").</summary>
        public static ArrayList GetPlatforms(string pattern)
        {
            return GetPlatformsWhere("FilePrefix LIKE ?", (pattern ?? "*").Replace('*', '%'));
        }

        public static Platform Find(int id)
        {
            DataRow row = DBCache.db.ExecuteRowP("SELECT * FROM Platform WHERE Platform_Idn = ?", id);
            return row == null ? null : new Platform(row);
        }

        public static Platform Find(string filePrefix)
        {
            return FindByPrefix(filePrefix);
        }

        internal static Platform FindByPrefix(string filePrefix)
        {
            DataRow row = DBCache.db.ExecuteRowP("SELECT * FROM Platform WHERE FilePrefix = ?", filePrefix);
            return row == null ? null : new Platform(row);
        }

        /// <summary>Deletes the platforms no patch is for; true when it could.</summary>
        public static bool RemoveUnusedPlatforms()
        {
            DBCache.db.ExecuteNonQuery("DELETE FROM Platform WHERE Platform_Idn NOT IN (SELECT Platform_Idn FROM PatchToPlatform)");
            return true;
        }

        private string PatchesOnPlatform
        {
            get { return "SELECT Patch_Idn FROM PatchToPlatform WHERE Platform_Idn = " + ID; }
        }

        public ArrayList GetAssociatedPatches(bool enabledOnly)
        {
            return new ArrayList(Patch.GetPatches("p.Patch_Idn IN (" + PatchesOnPlatform + ")" + (enabledOnly ? " AND (p.State IS NULL OR p.State = 1)" : "")));
        }

        /// <summary>The products the platform's patches apply to.</summary>
        public ArrayList GetAssociatedProducts()
        {
            ArrayList products = new ArrayList();
            foreach (Patch patch in Patch.GetPatches("p.Patch_Idn IN (" + PatchesOnPlatform + ")"))
                foreach (object productId in patch.AssociatedProductIDs)
                {
                    DataRow row = DBCache.db.ExecuteRowP("SELECT * FROM Product WHERE Prod_ID = ?", Convert.ToString(productId));
                    if (row != null && !products.Cast<ProductInfo>().Any(p => p.Prod_ID == Convert.ToString(productId)))
                        products.Add(ProductInfo.FromRow(row));
                }
            return products;
        }

        public ArrayList GetAssociatedVulnerabilitiesByLanguage(bool enabledOnly, string lang)
        {
            return GetAssociatedVulnerabilities(" AND v.Lang = ?" + (enabledOnly ? " AND v.Status = 1" : ""), lang);
        }

        /// <summary>The platform's definitions in a language whose types are in the comma list of type numbers.</summary>
        public ArrayList GetAssociatedVulnerabilitiesByLanguageAndType(string lang, string types)
        {
            string where = " AND v.Lang = ?";
            if (!string.IsNullOrEmpty(types))
                where += " AND v.Type IN (" + string.Join(",", types.Split(',').Select(t => int.Parse(t.Trim()))) + ")";
            return GetAssociatedVulnerabilities(where, lang);
        }

        /// <summary>The definitions (their data objects) with patches for the platform.</summary>
        private ArrayList GetAssociatedVulnerabilities(string where, string lang)
        {
            return Vulnerability.ConvertUIToBiz(new ArrayList(Vulnerability.GetScopedVulnerabilities(Vulnerability.Statuses.All, VulnerabilityType.ALL,
                " AND v.Vulnerability_Idn IN (SELECT Vulnerability_Idn FROM Patch WHERE Patch_Idn IN (" + PatchesOnPlatform + "))" + where, 0, lang)));
        }

        /// <summary>Whether a repair can target each platform (file prefixes): the core has patches for all of them.</summary>
        public static bool PlatformsAreRepairable(ArrayList filePrefixes)
        {
            foreach (object prefix in filePrefixes)
                if (Convert.ToInt32(DBCache.db.ExecuteScalarP("SELECT COUNT(*) FROM Platform pl, PatchToPlatform pp WHERE pp.Platform_Idn = pl.Platform_Idn AND pl.FilePrefix = ?",
                    Convert.ToString(prefix))) == 0)
                    return false;
            return true;
        }

        /// <summary>Adds a platform for each platform the devices' scans name that the core has none for.</summary>
        public static void EnsurePredefinedPlatformsExist()
        {
            foreach (DataRow row in DBCache.db.ExecuteDataTable("SELECT DISTINCT Platform FROM CVResults WHERE COALESCE(Platform, '') <> ''"
                + " AND Platform NOT IN (SELECT FilePrefix FROM Platform WHERE FilePrefix IS NOT NULL)").Rows)
                new Platform(Convert.ToString(row[0]), Convert.ToString(row[0])).Save();
        }
    }
}
