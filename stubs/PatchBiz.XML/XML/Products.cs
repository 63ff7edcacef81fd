// Stand-in for the patch business layer's products: the software a rule applies to, detected by files, registry
// values or a script, kept in the core database's Product table (the detection as the product's XML in ProductData),
// with its XML form (a <Product> element, also a file of its own) and the console's list node.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.PatchBiz.XML;
using CyviVia.ManagementSuite.StyledForm;
using CyviVia.ManagementSuite.WinConsole;

namespace CyviVia.ManagementSuite.PatchBiz
{
    /// <summary>
    /// One product: a row of table Product and its detection rules.
    /// </summary>
    public class ProductInfo
    {
        public int ID = -1;
        public string Prod_ID = "";
        public string Name = "";
        public string Vendor = "";
        public string Version = "";
        public bool Custom;
        public int Revision;
        public DateTime LastSerialized = DateTime.Now;
        public ScriptXML Advanced = new ScriptXML();
        public ArrayList DetectedByFiles = new ArrayList();
        public ArrayList DetectedByRegkeys = new ArrayList();

        public ProductInfo Clone()
        {
            PatchProductXML copy = Definitions.CloneByXml(new PatchProductXML(this));
            copy._product.ID = ID;
            return copy._product;
        }

        internal static ProductInfo FromRow(DataRow row)
        {
            ProductInfo product = new ProductInfo();
            object data = row["ProductData"];
            if (data != DBNull.Value)
            {
                string xml = data is byte[] ? Encoding.UTF8.GetString((byte[])data) : Convert.ToString(data);
                if (xml.Length > 0)
                    product = PatchProductXML.FromXml(xml)._product;
            }
            product.ID = Convert.ToInt32(row["Product_Idn"]);
            product.Prod_ID = Convert.ToString(row["Prod_ID"]);
            product.Name = Convert.ToString(row["Name"]);
            product.Vendor = row["Vendor"] == DBNull.Value ? "" : Convert.ToString(row["Vendor"]);
            product.Version = row["Version"] == DBNull.Value ? "" : Convert.ToString(row["Version"]);
            product.Custom = row["Custom"] != DBNull.Value && Convert.ToInt32(row["Custom"]) != 0;
            product.Revision = row["Revision"] == DBNull.Value ? 0 : Convert.ToInt32(row["Revision"]);
            if (row["LastSerialized"] != DBNull.Value)
                product.LastSerialized = Convert.ToDateTime(row["LastSerialized"]);
            return product;
        }
    }
}

namespace CyviVia.ManagementSuite.PatchBiz.XML
{
    /// <summary>
    /// A product's XML form, a live view of the product it wraps.
    /// </summary>
    [XmlRoot("Product")]
    [XmlType("Product")]
    public class PatchProductXML
    {
        public enum EqualityState
        {
            Equal,
            NotEqual
        }

        [XmlIgnore]
        public ProductInfo _product;

        public PatchProductXML()
        {
            _product = new ProductInfo();
        }

        public PatchProductXML(ProductInfo product)
        {
            _product = product ?? new ProductInfo();
        }

        [XmlIgnore]
        public int ID
        {
            get { return _product.ID; }
            set { _product.ID = value; }
        }

        [XmlAttribute]
        public string Prod_ID
        {
            get { return _product.Prod_ID; }
            set { _product.Prod_ID = value ?? ""; }
        }

        public string Name
        {
            get { return _product.Name; }
            set { _product.Name = value ?? ""; }
        }

        public string Vendor
        {
            get { return _product.Vendor; }
            set { _product.Vendor = value ?? ""; }
        }

        public string Version
        {
            get { return _product.Version; }
            set { _product.Version = value ?? ""; }
        }

        public bool Custom
        {
            get { return _product.Custom; }
            set { _product.Custom = value; }
        }

        public ScriptXML Advanced
        {
            get { return _product.Advanced ?? (_product.Advanced = new ScriptXML()); }
            set { _product.Advanced = value; }
        }

        [XmlArray("Files"), XmlArrayItem("File", typeof(PatchProductFileXML))]
        public ArrayList DetectedByFiles
        {
            get { return _product.DetectedByFiles; }
            set { _product.DetectedByFiles = value; }
        }

        [XmlArray("RegKeys"), XmlArrayItem("Key", typeof(PatchProductRegXML))]
        public ArrayList DetectedByRegkeys
        {
            get { return _product.DetectedByRegkeys; }
            set { _product.DetectedByRegkeys = value; }
        }

        public EqualityState Compare(PatchProductXML other)
        {
            return other != null && ToXml() == other.ToXml() ? EqualityState.Equal : EqualityState.NotEqual;
        }

        static XmlSerializer Serializer
        {
            get { return new XmlSerializer(typeof(PatchProductXML)); }
        }

        public string ToXml()
        {
            using (StringWriter writer = new VulnerabilityXML.Utf8StringWriter())
            {
                Serializer.Serialize(writer, this);
                return writer.ToString();
            }
        }

        internal static PatchProductXML FromXml(string xml)
        {
            using (XmlReader reader = XmlReader.Create(new StringReader(xml)))
                return Serializer.CanDeserialize(reader) ? (PatchProductXML)Serializer.Deserialize(reader) : null;
        }

        /// <summary>
        /// The product in a file, or null when the file holds none.
        /// </summary>
        public static PatchProductXML Deserialize(string filename)
        {
            return FromXml(File.ReadAllText(filename));
        }

        /// <summary>
        /// Saves the product as the row with this ID, or a new row (-1: the row of its Prod_ID, if any).
        /// </summary>
        public bool SaveToDB(int id)
        {
            try
            {
                CyviViaDatabase db = DBCache.db;
                if (id <= 0)
                    id = db.ExecuteScalarP("select Product_Idn from Product where Prod_ID = ?", -1, new object[] { Prod_ID });
                _product.LastSerialized = DateTime.Now;
                string[] columns = { "Prod_ID", "Name", "Vendor", "Version", "Custom", "Revision", "LastSerialized", "ProductData" };
                object[] values = { Prod_ID, Name, Vendor, Version, Custom ? 1 : 0, _product.Revision, _product.LastSerialized, Encoding.UTF8.GetBytes(ToXml()) };
                if (id > 0)
                    db.ExecuteUpdate("Product", columns, values, id, "Product_Idn");
                else
                    id = db.ExecuteInsert("Product", columns, values);
                _product.ID = id;
                return true;
            }
            catch (Exception ex)
            {
                RollingLog.Log("Saving product {0} failed: {1}", Prod_ID, ex);
                return false;
            }
        }

        public static PatchProductXML Find(string prodId)
        {
            DataRow row = DBCache.db.ExecuteRowP("select * from Product where Prod_ID = ?", prodId);
            return row == null ? null : new PatchProductXML(ProductInfo.FromRow(row));
        }

        /// <summary>
        /// The products the rules of the definitions in the groups (an in-clause of custom group ids) name, for
        /// definitions of the language (or INTL) that apply to the platform.
        /// </summary>
        public static PatchProductXML[] GetProductsByGroup(string groupInClause, string lang, string platform)
        {
            return ProductsOf(VulnerabilityLeanXML.GetVulnerabilitiesByGroup(groupInClause, lang, platform), DateTime.MinValue);
        }

        /// <summary>
        /// The products the rules of the enabled definitions of these types name, for the platform, changed since the
        /// date.
        /// </summary>
        public static PatchProductXML[] GetProductsForPlatform(VulnerabilityType[] types, string platform, DateTime changedSince)
        {
            List<VulnerabilityLeanXML> all = new List<VulnerabilityLeanXML>();
            foreach (DataRow row in DBCache.db.ExecuteDataTable("select distinct Lang from Vulnerability").Rows)
                all.AddRange(VulnerabilityLeanXML.GetVulnerabilitiesOrSpyware(types, Convert.ToString(row[0]), platform, DateTime.MinValue));
            return ProductsOf(all.ToArray(), changedSince);
        }

        static PatchProductXML[] ProductsOf(VulnerabilityLeanXML[] vulnerabilities, DateTime changedSince)
        {
            List<string> ids = new List<string>();
            foreach (VulnerabilityLeanXML vulnerability in vulnerabilities)
                foreach (DataRow row in DBCache.db.ExecuteDataTableP("select * from Patch where Vulnerability_Idn = ?", vulnerability._v.ID).Rows)
                {
                    Patch rule = new Patch(row);
                    rule.GetBlobDataFromRow(row);
                    foreach (string prodId in rule.AssociatedProductIDs)
                        if (!ids.Contains(prodId))
                            ids.Add(prodId);
                }
            List<PatchProductXML> products = new List<PatchProductXML>();
            foreach (string prodId in ids)
            {
                PatchProductXML product = Find(prodId);
                if (product != null && product._product.LastSerialized > changedSince)
                    products.Add(product);
            }
            return products.ToArray();
        }
    }

    /// <summary>
    /// A file a product is detected by (element File): its name and the version range. _f is the console's node of
    /// it (PatchManagement.PatchProductFile, with public fields filename, minVersion, maxVersion).
    /// </summary>
    [XmlType("ProductFile")]
    public class PatchProductFileXML
    {
        public string Filename;
        public string MinVersion;
        public string MaxVersion;
        object _node;

        public PatchProductFileXML()
        {
        }

        public PatchProductFileXML(object file)
        {
            _node = file;
            Filename = ConsoleNodes.Get(file, "filename");
            MinVersion = ConsoleNodes.Get(file, "minVersion");
            MaxVersion = ConsoleNodes.Get(file, "maxVersion");
        }

        [XmlIgnore]
        public object _f
        {
            get { return _node ?? (_node = ConsoleNodes.Make("PatchProductFile", Filename, MinVersion, MaxVersion)); }
        }
    }

    /// <summary>
    /// A registry value a product is detected by: key, value name and the version range. _r is the console's node
    /// of it (PatchManagement.PatchProductRegkey: regkey, regname, minVersion, maxVersion).
    /// </summary>
    [XmlType("ProductKey")]
    public class PatchProductRegXML
    {
        public string Key;
        public string Name;
        public string MinVersion;
        public string MaxVersion;
        object _node;

        public PatchProductRegXML()
        {
        }

        public PatchProductRegXML(object regkey)
        {
            _node = regkey;
            Key = ConsoleNodes.Get(regkey, "regkey");
            Name = ConsoleNodes.Get(regkey, "regname");
            MinVersion = ConsoleNodes.Get(regkey, "minVersion");
            MaxVersion = ConsoleNodes.Get(regkey, "maxVersion");
        }

        [XmlIgnore]
        public object _r
        {
            get { return _node ?? (_node = ConsoleNodes.Make("PatchProductRegkey", Key, Name, MinVersion, MaxVersion)); }
        }
    }

    /// <summary>
    /// The console plug-in's detection nodes (its own classes in CyviVia.ManagementSuite.PatchManagement), read and
    /// made by their public field names and constructors, since the plug-in sits above this layer.
    /// </summary>
    internal static class ConsoleNodes
    {
        public static string Get(object node, string field)
        {
            if (node == null)
                return null;
            System.Reflection.FieldInfo info = node.GetType().GetField(field);
            return info == null ? null : (string)info.GetValue(node);
        }

        public static object Make(string className, params string[] values)
        {
            foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type type = assembly.GetType("CyviVia.ManagementSuite.PatchManagement." + className);
                if (type != null)
                    return Activator.CreateInstance(type, values);
            }
            return null;
        }
    }
}

namespace CyviVia.ManagementSuite.PatchBiz
{
    /// <summary>
    /// A product as a node of the console's product lists; _data is the product.
    /// </summary>
    public class PatchProduct : TreeListNode
    {
        public ProductInfo _data;

        public PatchProduct()
            : this(new ProductInfo())
        {
        }

        public PatchProduct(ProductInfo data)
        {
            _data = data ?? new ProductInfo();
            Text = _data.Name;
            base.ID = _data.ID;
        }

        public override int ID
        {
            get { return _data.ID; }
            set { _data.ID = value; base.ID = value; }
        }

        public string Prod_ID
        {
            get { return _data.Prod_ID; }
            set { _data.Prod_ID = value; }
        }

        public string Name
        {
            get { return _data.Name; }
            set { Text = _data.Name = value; }
        }

        public string Vendor
        {
            get { return _data.Vendor; }
        }

        public string Version
        {
            get { return _data.Version; }
        }

        public bool Custom
        {
            get { return _data.Custom; }
        }

        public int Revision
        {
            get { return _data.Revision; }
            set { _data.Revision = value; }
        }

        public static void AddColumns(WinConsoleColumnHeaderCollection columns)
        {
            columns.Add("Prod_ID", PatchResources.GetString("ColumnHeader.ProductID"), 150);
            columns.Add("Name", PatchResources.GetString("ColumnHeader.Name"), 200);
            columns.Add("Vendor", PatchResources.GetString("ColumnHeader.Vendor"), 120);
            columns.Add("Version", PatchResources.GetString("ColumnHeader.Version"), 80);
        }

        public static ArrayList ConvertBizToUI(ArrayList input)
        {
            if (input == null)
                return null;
            ArrayList output = new ArrayList();
            foreach (object item in input)
                output.Add(new PatchProduct(item is PatchProductXML ? ((PatchProductXML)item)._product : (ProductInfo)item));
            return output;
        }

        /// <summary>
        /// A new custom product with a Prod_ID of its own ("CUSTOM-" and a number not used yet).
        /// </summary>
        public static PatchProduct CreateCustomProduct()
        {
            int next = DBCache.db.ExecuteScalarP("select count(*) from Product where Custom = 1", 0, new object[0]) + 1;
            while (Find("CUSTOM-" + next) != null)
                next++;
            return new PatchProduct(new ProductInfo { Prod_ID = "CUSTOM-" + next, Custom = true });
        }

        public static PatchProduct Find(string prodId)
        {
            PatchProductXML product = PatchProductXML.Find(prodId);
            return product == null ? null : new PatchProduct(product._product);
        }

        /// <summary>
        /// All products, narrowed by a SQL condition on table Product (alias p) when one is given.
        /// </summary>
        public static ArrayList GetAllPatchProducts(string filter)
        {
            ArrayList list = new ArrayList();
            string sql = "select p.* from Product p" + (string.IsNullOrEmpty(filter) ? "" : " where " + filter) + " order by p.Name";
            foreach (DataRow row in DBCache.db.ExecuteDataTable(sql).Rows)
                list.Add(new PatchProduct(ProductInfo.FromRow(row)));
            return list;
        }

        /// <summary>
        /// The products (all for ALL with no filter, else the custom ones and those the rules of definitions of the type name),
        /// the rules narrowed by the caller's condition as it writes it (" AND …" on the definition v, its rule p, the rule's
        /// platform links p2p and their platform) with its parameters; customOnly keeps the custom ones.
        /// </summary>
        public static ArrayList GetPatchProducts(VulnerabilityType type, string filter, ArrayList filterParms, bool customOnly)
        {
            List<string> named = null;
            if (type != VulnerabilityType.ALL || !string.IsNullOrEmpty(filter))
            {
                named = new List<string>();
                string rules = "select distinct p.* from Vulnerability v, Patch p" + (string.IsNullOrEmpty(filter)
                    ? " where v.Vulnerability_Idn = p.Vulnerability_Idn" : ", PatchToPlatform p2p, Platform platform where 1 = 1");
                List<object> args = new List<object>();
                if (type != VulnerabilityType.ALL)
                {
                    rules += " and v.Type = ?";
                    args.Add((int)type);
                }
                if (filterParms != null)
                    args.AddRange(filterParms.ToArray());
                foreach (DataRow row in DBCache.db.ExecuteDataTableP(rules + filter, args.ToArray()).Rows)
                {
                    Patch rule = new Patch(row);
                    rule.GetBlobDataFromRow(row);
                    foreach (string prodId in rule.AssociatedProductIDs)
                        named.Add(prodId);
                }
            }
            ArrayList list = new ArrayList();
            foreach (DataRow row in DBCache.db.ExecuteDataTable("select p.* from Product p" + (customOnly ? " where p.Custom = 1" : "") + " order by p.Name").Rows)
            {
                ProductInfo product = ProductInfo.FromRow(row);
                if (named == null || product.Custom || named.Exists(id => string.Compare(id, product.Prod_ID, true) == 0))
                    list.Add(new PatchProduct(product));
            }
            return list;
        }

        /// <summary>
        /// Whether a rule names the product.
        /// </summary>
        public bool HasAssociatedPatches()
        {
            foreach (DataRow row in DBCache.db.ExecuteDataTable("select * from Patch").Rows)
            {
                Patch rule = new Patch(row);
                rule.GetBlobDataFromRow(row);
                if (rule.AssociatedProductIDs.Contains(Prod_ID))
                    return true;
            }
            return false;
        }

        public bool RemoveFromDB()
        {
            return DBCache.db.ExecuteNonQueryP("delete from Product where Product_Idn = ?", ID) > 0;
        }

        /// <summary>
        /// Asks whether to delete the product; built-in products and products rules use are refused.
        /// </summary>
        public bool AskDeleteSingle()
        {
            if (!Custom || HasAssociatedPatches())
            {
                StyledMessageBox.Show(string.Format(PatchResources.GetString("Message.CannotDeleteProduct"), Name),
                    PatchResources.GetString("Caption.DeleteProduct"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return false;
            }
            return StyledMessageBox.Show(string.Format(PatchResources.GetString("Question.DeleteProduct"), Name),
                PatchResources.GetString("Caption.DeleteProduct"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
        }

        /// <summary>
        /// Deletes the product and takes it out of its list.
        /// </summary>
        public bool OnDelete()
        {
            if (!RemoveFromDB())
                return false;
            if (ListView != null)
                ListView.RemoveItem(this);
            return true;
        }

        public override object Clone()
        {
            return new PatchProduct(_data.Clone()) { ListView = ListView };
        }

        PatchProduct Sibling(int step, bool makeSelected)
        {
            if (ListView == null)
                return null;
            int index = ListView.ItemIndex(this) + step;
            if (index < 0 || index >= ListView.Items.Count)
                return null;
            PatchProduct product = ((WinConsoleListViewItem)ListView.Items[index]).TreeNode as PatchProduct;
            if (product != null && makeSelected)
                ListView.SelectItem(product);
            return product;
        }

        public PatchProduct GetNextProduct(bool makeSelected)
        {
            return Sibling(1, makeSelected);
        }

        public PatchProduct GetPreviousProduct(bool makeSelected)
        {
            return Sibling(-1, makeSelected);
        }
    }
}
