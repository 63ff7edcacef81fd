// Stand-in for the data layer's custom variables: named values agents substitute in their settings (rows of
// Variable), which a custom-variables agent behavior may override (its pairs "var:<name>").
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CyviVia.ManagementSuite.Database;

namespace CyviVia.ManagementSuite.Data.Variables
{
    public enum VariableType
    {
        Static = 0, Sensitive = 1, PolicyBNF = 2,
    }

    public class Variable
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        /// <summary>The value (encrypted with the core's key for a sensitive variable).</summary>
        public string DefaultValue { get; set; }
        /// <summary>The value a behavior gives it instead, when one does.</summary>
        public string OverrideValue { get; set; }
        public VariableType Type { get; set; }
        public bool IsReadOnly { get; set; }
    }

    public class Variables
    {
        const string OverridePrefix = "var:";
        /// <summary>The custom variables settings kind, whose behaviors override variables.</summary>
        public const int VariablesBehaviorType = 56;

        static Variable FromRow(DataRow row)
        {
            return new Variable
            {
                ID = RowHelper.GetInt(row, "Variable_Idn"),
                Name = RowHelper.GetString(row, "Name"),
                Description = RowHelper.GetString(row, "Description"),
                DefaultValue = RowHelper.GetString(row, "DefaultValue"),
                Type = (VariableType)RowHelper.GetInt(row, "Type"),
                IsReadOnly = RowHelper.GetInt(row, "IsReadOnly") != 0,
            };
        }

        public List<Variable> GetAllVariables()
        {
            return DBCache.db.ExecuteDataTable("select * from Variable order by Name").Rows.Cast<DataRow>().Select(FromRow).ToList();
        }

        /// <summary>The variable with the name (case aside), or null.</summary>
        public Variable GetVariable(string name)
        {
            DataRow row = DBCache.db.ExecuteRowP("select * from Variable where Name = ?", name ?? "");
            return row == null ? null : FromRow(row);
        }

        /// <summary>Adds the variable; its id (-1 when its name is taken).</summary>
        public int AddVariable(Variable variable)
        {
            if (GetVariable(variable.Name) != null)
                return -1;
            return DBCache.db.ExecuteInsert("Variable", new[] { "Name", "Description", "DefaultValue", "Type", "IsReadOnly" },
                variable.Name, variable.Description, variable.DefaultValue, (int)variable.Type, variable.IsReadOnly ? 1 : 0);
        }

        public bool UpdateVariable(Variable variable)
        {
            return DBCache.db.ExecuteNonQueryP("update Variable set Name = ?, Description = ?, DefaultValue = ?, Type = ?, IsReadOnly = ? where Variable_Idn = ? and IsReadOnly = 0",
                variable.Name, variable.Description, variable.DefaultValue, (int)variable.Type, variable.IsReadOnly ? 1 : 0, variable.ID) == 1;
        }

        public bool DeleteVariable(Variable variable)
        {
            return DBCache.db.ExecuteNonQueryP("delete from Variable where Variable_Idn = ? and IsReadOnly = 0", variable.ID) == 1;
        }

        /// <summary>
        /// For each variable other custom-variables behaviors override: the overriding behaviors' names and ids (all but
        /// the behavior with the Guid).
        /// </summary>
        public Dictionary<string, Dictionary<string, int>> GetAllOverrides(string behaviorGuid)
        {
            Dictionary<string, Dictionary<string, int>> overrides = new Dictionary<string, Dictionary<string, int>>();
            foreach (AgentBehavior behavior in AgentBehavior.GetBehaviors(VariablesBehaviorType))
            {
                if (behavior.Guid == behaviorGuid)
                    continue;
                foreach (string name in GetOverridesFromAgentBehavior(behavior).Keys)
                {
                    if (!overrides.ContainsKey(name))
                        overrides[name] = new Dictionary<string, int>();
                    overrides[name][behavior.Name ?? behavior.Guid] = behavior.ID;
                }
            }
            return overrides;
        }

        /// <summary>The variables the behavior overrides, with its values.</summary>
        public static Dictionary<string, string> GetOverridesFromAgentBehavior(AgentBehavior behavior)
        {
            return behavior.values.Where(p => p.Name != null && p.Name.StartsWith(OverridePrefix))
                .GroupBy(p => p.Name.Substring(OverridePrefix.Length)).ToDictionary(g => g.Key, g => g.Last().Val);
        }

        /// <summary>Makes the variables' override values the behavior's overrides (and only those).</summary>
        public static void SerializeOverrides(IEnumerable<Variable> variables, AgentBehavior behavior)
        {
            behavior.values.RemoveAll(p => p.Name != null && p.Name.StartsWith(OverridePrefix));
            foreach (Variable variable in variables)
                behavior.AddPair(OverridePrefix + variable.Name, variable.OverrideValue);
        }
    }
}

namespace CyviVia.ManagementSuite.Data
{
    /// <summary>The check of the custom variables agent settings use, run when the security tools open.</summary>
    public static class VariableAgentSettingsChecker
    {
        /// <summary>
        /// Logs each variable a custom-variables behavior overrides that the core does not have (the override is not
        /// given to agents).
        /// </summary>
        public static void CheckCannedVariables()
        {
            Variables.Variables variables = new Variables.Variables();
            foreach (AgentBehavior behavior in AgentBehavior.GetBehaviors(Variables.Variables.VariablesBehaviorType))
                foreach (string name in Variables.Variables.GetOverridesFromAgentBehavior(behavior).Keys)
                    if (variables.GetVariable(name) == null)
                        Database.RollingLog.Log("Custom variables {0} override the variable {1}, which does not exist", behavior.Name, name);
        }
    }
}
