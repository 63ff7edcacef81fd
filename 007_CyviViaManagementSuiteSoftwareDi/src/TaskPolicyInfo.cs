/*
 * Builds an Apm.TaskPolicy for a software-distribution task from one cached-database row, filling
 * name, package identity and delivery-method scheduling fields. A TaskQuery subclass also turns a
 * query's type and id into a single long key and uses it to name a mutex for serialising work on
 * that query.
 */
using System.Text;
using CyviVia.ManagementSuite.Data;
using Apm = CyviVia.ManagementSuite.SoftwareDistribution.Apm;
using Sql = CyviVia.ManagementSuite.SoftwareDistribution.Data;
using System.Data;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business {
    public class TaskPolicyInfo {

        /// <summary>
        /// Prefers the trimmed LegacyApmGuid; when that is blank or cannot be read, builds one from
        /// PACKAGE_IDN, e.g. PACKAGE_IDN 42 gives "{Package-42}".
        /// </summary>
        public static string GetPackageGuid(DataRow row) {
            string guid = "";
            try {
                guid = row.GetString("LegacyApmGuid").Trim();
            } catch {}

            if (guid.Length > 0) {
                return guid;
            }

            return "{Package-" + row.GetInt("PACKAGE_IDN").ToString().Trim() + "}";
        }

        public static Apm.TaskPolicy GetTaskPolicyFormSWDInfo(int taskId) {
            try {

                DataRow row = Database.DBCache.db.ExecuteRowP(Sql.SqlLibrary.Get(Database.DBCache.db, Sql.Sql.GetPolicyDefinitionType), taskId.ToString());
                // No matching task yields null, whereas an exception below yields an empty policy.
                if (row == null) {
                    return null;
                }

                Apm.TaskPolicy policy = new Apm.TaskPolicy();

                policy.taskId = row.GetInt("LD_TASK_IDN");
                policy.policyName = row.GetString("NAME");
                policy.policyDescription = row.GetString("DESCRIPTION");
                policy.guid = GetPackageGuid(row);
                policy.legacyCmdLine = row.GetString("LegacyApmCmdLine");
                policy.fullPath = row.GetString("FULL_PATH");
                policy.hash = row.GetString("HASH");

                // The delivery method is loaded by its id, and its APM type and frequency enums
                // are stored as ints.
                DeliveryMethod delmethod = new DeliveryMethod(Exportable.LoadFromDB(typeof(EDeliveryMethod), row.GetInt("DELIVERYMETHOD_IDN")) as EDeliveryMethod);
                policy.apmType = (int)delmethod.APMType;
                policy.apmFrequency = (int)delmethod.APMFrequency;
                policy.apmPeriod = delmethod.APMPeriodicPeriod;

                return policy;
            } catch (System.Exception e) {
                Database.RollingLog.Log("TaskPolicy.GetTaskPolicyFormSWDInfo: Got an exception trying to get policy task info, exception was: [{0}]", e.Message);
            }

            // Reached only after an exception has been logged.
            return new Apm.TaskPolicy();
        }

    }
    public class TaskQuery : CyviVia.ManagementSuite.Data.TaskQuery {
        protected string _name;
        protected int _type;
        protected int _id;

        public string Name { get { return _name; } }
        public int Type { get { return _type; } }
        public int Id { get { return _id; } }

        /// <summary>
        /// The values are kept in local fields as well, and the Name, Type and Id properties read
        /// these fields.
        /// </summary>
        public TaskQuery(string name, int type, int id) : base(name, type, id) {
            this._name = name;
            this._type = type;
            this._id = id;
        }

        /// <summary>
        /// Both values are widened to long before multiplying, so the product cannot overflow int;
        /// e.g. type 2, id 5 gives 2*2147483647+5 = 4294967299.
        /// </summary>
        public static long Key(int type, int id) {
            long rv = System.Convert.ToInt64(type) * System.Convert.ToInt64(System.Int32.MaxValue);
            rv += System.Convert.ToInt64(id);
            return rv;
        }

        public long Key() {
            return Key(this.Type, this.Id);
        }

        /// <summary>
        /// Blocks until the named mutex "TaskQuery-&lt;key&gt;" is acquired; the name lets separate
        /// processes share the lock. The caller owns the returned mutex and must release it on the
        /// same thread.
        /// </summary>
        public System.Threading.Mutex Lock() {
            System.Threading.Mutex obj = new System.Threading.Mutex(false, "TaskQuery-" + this.Key().ToString());
            obj.WaitOne();
            return obj;
        }
    }
}
