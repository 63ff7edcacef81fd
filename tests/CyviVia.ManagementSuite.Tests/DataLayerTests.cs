/*
 * Gives each test a new database file. The constructor points SECURITY_CORE_DB at a new temp path
 * before DBCache.db is read, then adds computers PC1–PC3, which the tests address as ids 1–3;
 * Dispose deletes the file. The Collection attribute keeps these tests from running in parallel
 * with others in the collection, since the environment variable and DBCache are shared. The tests
 * cover inventory SQL built by Dal, agent behaviors, task targets and cancellation, query-based
 * targets, package dependencies, default return codes, secret encryption and the key-value store.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.SoftwareDistribution.Data;
using CyviVia.SWD.Package.Data;
using Xunit;

namespace CyviVia.ManagementSuite.Tests
{
    /// <summary>
    /// The rules of the data layer that software distribution rests on, each on a new core database.
    /// </summary>
    [Collection("core database")]
    public class DataLayerTests : IDisposable
    {
        /// <summary>
        /// A new GUID in the name gives each test instance its own database file.
        /// </summary>
        readonly string file = Path.Combine(Path.GetTempPath(), "core-" + Guid.NewGuid().ToString("N") + ".db");
        readonly CyviViaDatabase db;

        public DataLayerTests()
        {
            // Set before DBCache.db is read, so the cache opens this test's file.
            Environment.SetEnvironmentVariable("SECURITY_CORE_DB", file);
            db = DBCache.db;
            foreach (string name in new[] { "PC1", "PC2", "PC3" })
                db.ExecuteInsert("Computer", new[] { "DeviceName", "DeviceID" }, name, "{" + name + "}");
        }

        public void Dispose()
        {
            File.Delete(file);
        }

        /// <summary>
        /// Returns the computer ids of the task's targets in one status, sorted so the tests can
        /// compare whole arrays.
        /// </summary>
        int[] Targets(int taskId, MACSTATUS status)
        {
            return db.ExecuteDataTableP("select COMPUTER_IDN from LD_TASK_MACHINE where LD_TASK_IDN = ? and MAC_STATUS = ? order by COMPUTER_IDN", taskId, (int)status)
                .Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r[0])).ToArray();
        }

        [Fact]
        public void InventoryConditionsAndColumnsNamedAsBnfPathsRunAsSqlWithinTheUsersScopes()
        {
            // Gives PC2 an adapter address for the MacAddr column.
            db.ExecuteInsert("BoundAdapter", new[] { "Computer_Idn", "PhysAddress" }, 2, "00AA11BB22CC");
            Dal dal = db.IDal;
            // Queries are scoped to this user; the scope added at the end of the test narrows what
            // they return.
            dal.UserID = DBConsoleUser.CurrentUser.ID;
            object columns = new[] { Bnf.Computer.ID }, names = new[] { "Id", "Name", "MacAddr" };
            object aliases = new[] { Bnf.Computer.ID, Bnf.Computer.DeviceName, Bnf.Computer.Network.NicAddress };

            // The condition matches PC2 and PC3 (Id <> 1 excludes only PC1), but the page holds a
            // single row, so only PC2 comes back.
            DataTable page = db.ExecuteDataTable(dal.GetSQLWithOffsetAndAlias(db.ConnectionString,
                "\"Computer\".\"Device Name\" = \"PC2\" OR Name LIKE 'PC3%' OR Id <> 1", ref columns, ref names, ref aliases, 0, 0, 1));
            Assert.Equal("PC2", page.Rows.Cast<DataRow>().Single()["Name"]);
            Assert.Equal("00AA11BB22CC", page.Rows[0]["MacAddr"]);

            // A condition on another table holds when any of the device's rows meets it; Exists asks for a value.
            foreach (int vulnerability in new[] { 5, 9 })
                db.ExecuteInsert("CVDetected", new[] { "Computer_Idn", "Vulnerability_Idn" }, 2, vulnerability);
            object none = new string[0], idColumn = new[] { "Computer.ID" };
            Func<string, int[]> devices = where => db.ExecuteDataTable(dal.GetSQL(db.ConnectionString, where, ref none, ref none, ref idColumn, 0))
                .Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r[0])).ToArray();
            // Device 2 has rows for vulnerabilities 5 and 9, and one matching row is enough.
            Assert.Equal(new[] { 2 }, devices("\"Computer\".\"Detected Patch and Compliance Definitions\".\"Idn\" = \"9\""));
            // Exists takes no value; only device 2 has an adapter address.
            Assert.Equal(new[] { 2 }, devices(Bnf.Computer.Network.NicAddress + " Exists"));

            // Columns of a table the device has many rows of (its actions) give a row each, kept to those the condition holds
            // for; "Endpoint Security" names the actions' table.
            foreach (int code in new[] { 10, 11, 99 })
                db.ExecuteInsert("SecurityAction", new[] { "Computer_Idn", "ActionCode", "Application" }, 1, code, code + ".exe");
            object application = new[] { "Computer.SecurityAction.Application" };
            // Codes 10, 11 and 99 all belong to device 1, and only the two rows that match come
            // back. Column 1 holds the application.
            Assert.Equal(new[] { "10.exe", "11.exe" }, db.ExecuteDataTable(dal.GetSQL(db.ConnectionString, "\"Computer\".\"Security\".\"Endpoint Security\".\"Action Code\" in (10, 11)",
                ref application, ref none, ref none, 0)).Rows.Cast<DataRow>().Select(r => (string)r[1]));

            // A user with scopes sees their devices only.
            db.ExecuteInsert("Scope", new[] { "Scope_Idn", "Name" }, 7, "Lab");
            db.ExecuteInsert("ScopeComputer", new[] { "Scope_Idn", "Computer_Idn" }, 7, 3);
            db.ExecuteInsert("ConsoleUserScope", new[] { "ConsoleUser_Idn", "Scope_Idn" }, dal.UserID, 7);
            object ids = new[] { "" }, unused = new[] { "" }, extra = new[] { "Computer.ID" };
            // The user is now scoped to Lab, which holds only device 3, so an empty condition
            // returns device 3 alone.
            Assert.Equal(new[] { 3 }, db.ExecuteDataTable(dal.GetSQL(db.ConnectionString, "", ref ids, ref unused, ref extra, 0)).Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r[0])));
        }

        /// <summary>
        /// Type 77 matches the BehaviorType row the test inserts, whose BehaviorClass names this
        /// class.
        /// </summary>
        public class ShieldBehavior : AgentBehavior
        {
            public ShieldBehavior()
            {
                BehaviorType = 77;
            }
        }

        [Fact]
        public void ABehaviorIsFoundAsItsKindsClassAndOneOfItsKindIsTheDefault()
        {
            db.ExecuteInsert("BehaviorType", new[] { "BehaviorType", "Name", "Prefix", "BehaviorClass" }, 77, "Shield", "ShieldBehavior",
                typeof(ShieldBehavior).AssemblyQualifiedName);
            // GetNewBehavior returns an instance of the class named in the row's BehaviorClass.
            AgentBehavior first = AgentBehavior.GetNewBehavior(77);
            Assert.IsType<ShieldBehavior>(first);
            first.Name = "First";
            first.SetPair("Level", 3);
            Assert.True(first.Save(true));
            AgentBehavior second = new ShieldBehavior { Name = "Second" };
            Assert.True(second.Save(true));
            AgentBehavior scan = AgentBehavior.GetNewBehavior((int)BehaviorTypeEnum.PatchScanAndRepair);
            scan.Name = "Scan";
            Assert.True(scan.Save(true));

            // Kind -1 finds the Guid whatever its kind; asked with the PatchScanAndRepair kind,
            // the same Guid is not found.
            AgentBehavior found = AgentBehavior.FindWithGuid(-1, first.Guid);
            Assert.IsType<ShieldBehavior>(found);
            Assert.Equal(3, found.GetIntValue("Level"));
            Assert.Null(AgentBehavior.FindWithGuid((int)BehaviorTypeEnum.PatchScanAndRepair, first.Guid));
            // The default for type 77 is second, the latest one saved, while first is not the
            // default.
            Assert.Equal(second.Guid, EAgentBehavior.GetDefaultBehaviorID(77));
            Assert.Equal(scan.Guid, EAgentBehavior.GetDefaultBehaviorID((int)BehaviorTypeEnum.PatchScanAndRepair));
            Assert.False(AgentBehavior.Find(first.ID).Default);
            // The command-line form is a slash, the row's Prefix, an equals sign and the Guid.
            Assert.Equal("/ShieldBehavior=" + first.Guid, found.FormatAgentBehaviorForCommandline());

            // A copy of the list taken before the change, to compare against.
            List<NameValuePair> before = new List<NameValuePair>(found.values);
            found.AddPair("Level", "4");
            // Changing Level from 3 to 4 makes the lists differ, while a MakeCopy compares equal.
            Assert.True(EAgentBehavior.BehaviorListsAreDifferent(found.values, before));
            Assert.False(EAgentBehavior.BehaviorListsAreDifferent(found.MakeCopy().values, found.values));
        }

        [Fact]
        public void AnAgentBehaviorKeepsItsSettingsAndItsNameIsMadeUniqueAmongItsKind()
        {
            EAgentBehavior method = new EAgentBehavior { Name = "Push", BehaviorType = (int)BehaviorTypeEnum.PUSH_DELVMETHOD_BEHAVIOR_TYPE, OwnerID = 1 };
            method.SetPair("AllowCancel", true);
            method.SetPair("MaxDistThreads", 61);
            method.SaveToDB();

            EAgentBehavior loaded = (EAgentBehavior)Exportable.LoadFromDB(typeof(EAgentBehavior), method.ID);
            Assert.Equal("Push", loaded.Name);
            // The lookup ignores case: "maxdistthreads" finds the value set as "MaxDistThreads".
            Assert.Equal(61, loaded.GetIntValue("maxdistthreads"));
            Assert.True(loaded.GetBool("AllowCancel", false));
            Assert.Equal(1, loaded.Revision);

            EAgentBehavior copy = new EAgentBehavior { Name = "Push", BehaviorType = method.BehaviorType, OwnerID = 1 };
            // Same name, kind and owner, so the saved method is found as a duplicate.
            Assert.Equal(method.ID, copy.FindDuplicate().ID);
            Assert.True(copy.MakeNameUnique());
            // MakeNameUnique adds " (2)" to the repeated name.
            Assert.Equal("Push (2)", copy.Name);
            // Same name but another kind, so there is no duplicate.
            Assert.Null(new EAgentBehavior { Name = "Push", BehaviorType = (int)BehaviorTypeEnum.Replication, OwnerID = 1 }.FindDuplicate());
        }

        [Fact]
        public void AStartedTaskWaitsOnEachTargetOnceAndACancelStopsThoseNotDone()
        {
            Task task = new Task(DBConsoleUser.CurrentUser.ID) { Name = "Deploy" };
            task.AddMachines(new[] { 1, 2 });
            // Machine 2 is added twice but ends up as a single target.
            task.AddMachines(new[] { 2, 3 });
            task.StartNow(db.CoreName, DBConsoleUser.CurrentUser.ID);

            ETask row = ETask.Find(task.Id);
            Assert.Equal(STATUS.ACTIVE, row.taskStatus);
            Assert.True(row.DoNow);
            Assert.Equal(new[] { 1, 2, 3 }, Targets(task.Id, MACSTATUS.WAITING));

            TaskApi.SetTaskMachineStatus(db, task.Id, 1, (int)MACSTATUS.DONE, 0, -1, 0, DateTime.Now);
            TaskApi.SetTaskMachineStatus(db, task.Id, 2, (int)MACSTATUS.FAILED, 1603, -1, 0, DateTime.Now);
            // Rescheduling for failures puts failed machine 2 and never-run machine 3 back to
            // waiting, and machine 1, which is done, stays done.
            task.SetStartTime(DateTime.Now, Task.RescheduleType.Failed, DBConsoleUser.CurrentUser.ID);
            Assert.Equal(new[] { 2, 3 }, Targets(task.Id, MACSTATUS.WAITING));
            Assert.Equal(new[] { 1 }, Targets(task.Id, MACSTATUS.DONE));

            // Cancel moves only the targets that are not done.
            Task.Cancel(db, task.Id);
            Assert.True(Task.IsTaskCanceled(db, task.Id));
            Assert.Equal(new[] { 2, 3 }, Targets(task.Id, MACSTATUS.CANCELLED));
            Assert.Equal(new[] { 1 }, Targets(task.Id, MACSTATUS.DONE));
        }

        [Fact]
        public void QueryTargetsFollowWhatTheQueriesFindAndThoseThatRanStayForTheirStatus()
        {
            // The inserted query gets id 1, which TargetDbQuery(1) uses, and it finds every name
            // starting with PC.
            db.ExecuteInsert("Query", new[] { "Name", "Filter" }, "All PCs", "DeviceName like 'PC%'");
            Task task = new Task(DBConsoleUser.CurrentUser.ID) { Name = "By query" };
            task.TargetDbQuery(1);
            ScheduledQueriesTempTable table = new ScheduledQueriesTempTable();
            Action synchronize = () =>
            {
                APMAPI.ResolveDbQueryMachines2(1, 0);
                int[] kinds = { TaskQuery.SourceMachine, TaskQuery.SourceMenu, TaskQuery.SourceApplication, TaskQuery.DbQueryType,
                    TaskQuery.DatabaseDeviceGroupQueryType, TaskQuery.DatabaseScopeQuery };
                // In this order, a machine that ran and is no longer found is kept as status-only
                // and not deleted. New targets are inserted after the old ones are cleared, and
                // source types are corrected last.
                table.MarkMachinesAsStatusOnly(task.Id, kinds[0], kinds[1], kinds[2], kinds[3], kinds[4], kinds[5]);
                table.DeletePreviouslyTargetedMachines(task.Id, kinds[0], kinds[1], kinds[2], kinds[3], kinds[4], kinds[5]);
                table.InsertNewlyTargetedMachines(task.Id, kinds[3], kinds[4], kinds[5]);
                table.UpdateSourceTypeAsNeeded(task.Id, kinds[0], kinds[1], kinds[2], kinds[3], kinds[4], kinds[5]);
            };

            synchronize();
            Assert.Equal(new[] { 1, 2, 3 }, Targets(task.Id, MACSTATUS.WAITING));

            TaskApi.SetTaskMachineStatus(db, task.Id, 1, (int)MACSTATUS.DONE, 0, -1, 0, DateTime.Now);
            // Machines 1 and 2 drop out of the query; 1 has run and 2 has not.
            db.ExecuteNonQuery("update Computer set DeviceName = 'Server' where Computer_Idn in (1, 2)");
            synchronize();
            // Machine 2 is removed, machine 3 still waits, and machine 1 stays with the
            // status-only source type.
            Assert.Equal(new[] { 3 }, Targets(task.Id, MACSTATUS.WAITING));
            Assert.Equal(TaskQuery.SourceStatusOnly, db.ExecuteScalarP("select SOURCE_TYPE from LD_TASK_MACHINE where LD_TASK_IDN = ? and COMPUTER_IDN = 1", task.Id));

            db.ExecuteNonQuery("update Computer set DeviceName = 'PC1' where Computer_Idn = 1");
            synchronize();
            // When the query finds machine 1 again, its source type goes back to the query type
            // and its DONE status is kept.
            Assert.Equal(TaskQuery.DbQueryType, db.ExecuteScalarP("select SOURCE_TYPE from LD_TASK_MACHINE where LD_TASK_IDN = ? and COMPUTER_IDN = 1", task.Id));
            Assert.Equal(new[] { 1 }, Targets(task.Id, MACSTATUS.DONE));
        }

        [Fact]
        public void ADependencyMayNotCloseALoopAndAPackageATaskUsesIsNotDeleted()
        {
            // Creates packages A, B and C of type 2, owned by 1; Add returns each new id.
            int[] ids = new[] { "A", "B", "C" }.Select(name => new Package().Add(new EPackage { Name = name, Type = 2, OwnerID = 1 })).ToArray();
            PackageDependencies dependencies = new PackageDependencies();
            dependencies.AddOneRelationship(ids[0], new PackageDependencies.DependentChild { childPkgId = ids[1] });
            // B → C is marked to reboot after this package.
            dependencies.AddOneRelationship(ids[1], new PackageDependencies.DependentChild { childPkgId = ids[2], rebootAfterThisPackage = 1 });

            // Adding C → A would close the loop A → B → C → A, while A → C does not.
            Assert.True(PackageDependencies.HasCircularReference(ids[2], ids[0]));
            Assert.False(PackageDependencies.HasCircularReference(ids[0], ids[2]));
            bool reboot = false, carryOn = true;
            // For parent B and child C, the reboot flag is set and carryOn is cleared.
            Assert.True(PackageDependencies.GetInterpackageActions(ids[1], ids[2], ref reboot, ref carryOn));
            Assert.True(reboot);
            Assert.False(carryOn);

            new ETask { Name = "Uses C", packageid = ids[2], OwnerID = 1 }.SaveToDB();
            EPackage c = (EPackage)Exportable.LoadFromDB(typeof(EPackage), ids[2]);
            // A task that refers to C blocks its deletion with TaskReferencesMe.
            Assert.Throws<EPackage.TaskReferencesMe>(() => c.DeleteFromDB());
        }

        [Fact]
        public void TheDefaultReturnCodeTemplateCountsZeroAsSuccessAndNothingElse()
        {
            int template = EReturnCodeTemplate.GetDefaultTemplate(2);
            // Asking twice returns the same template id, so the default template exists only once.
            Assert.Equal(template, EReturnCodeTemplate.GetDefaultTemplate(2));
            Assert.Equal(new[] { "0" }, DBReturnCodeMapping.LoadSuccessMappingsByTemplateId(template));
            // No default action until one is set.
            Assert.False(DBReturnCodeMapping.GetDefaultActionByTemplateId(template));

            DBReturnCodeMapping.SetDefaultActionByTemplateId(template, MACSTATUS.DONE, "Continue", "EnuDescription");
            Assert.True(DBReturnCodeMapping.GetDefaultActionByTemplateId(template));
        }

        [Fact]
        public void SecretsAreEncryptedWithTheCoresKeyAndUnreadableOnesSaySo()
        {
            string encrypted = CryptoHelper.EncryptWithCore("s3cret", 1);
            Assert.NotEqual("s3cret", encrypted);
            Assert.Equal("s3cret", CryptoHelper.Decrypt(encrypted, 1));
            // Text that is not the core's ciphertext decrypts to DecryptNotAvailable rather than
            // throwing.
            Assert.Equal(DataStrings.DecryptNotAvailable, CryptoHelper.Decrypt("not encrypted", 1));
        }

        [Fact]
        public void AMissingKeyIsAKeyValueException()
        {
            KeyValue.KeyValue store = new KeyValue.KeyValue();
            // A missing key throws; the second set below overwrites the first.
            Assert.Throws<KeyValue.KeyValueException>(() => store.GetIntValue2(DBCache.idb, "SWD", "Missing"));
            store.SetIntValue2(DBCache.idb, "SWD", "Threads", 4);
            store.SetIntValue2(DBCache.idb, "SWD", "Threads", 5);
            Assert.Equal(5, store.GetIntValue2(DBCache.idb, "SWD", "Threads"));
        }
    }
}
