// Stand-in for the console's tool contracts that plug-ins implement or call on other tools.
using System.Collections.Generic;
using CyviVia.ManagementSuite.Data;
using System.Collections.Specialized;
using System.Windows.Forms;

namespace CyviVia.ManagementSuite.WinConsole.Tools
{
    /// <summary>A tool that manages agent behaviors (agent settings) other tools can pick from.</summary>
    public interface IAgentBehavior
    {
        ListDictionary GetBehaviors(int type);
        string ManageBehaviors(int type);
        string ManageAgentBehaviors(bool onlyAllowScanGroupSelection);
        string FormatAgentBehaviorForCommandline(string guid, bool leaveOffAgentBehavior);
        string GetReferencedGroupGuid(string guid);
    }

    /// <summary>An alert the console may show when the user signs in.</summary>
    public interface IAlert
    {
        bool CanShow { get; }
        void Show(Form owner);
    }

    /// <summary>The task scheduler tool, as other tools drive it.</summary>
    public interface IScheduler
    {
        void SelectTask(int taskId);
        void LaunchDiagnostics(List<Computer> computers);
        /// <summary>Edits the new task in its property sheet; its id once saved, else 0.</summary>
        int NewTask(ETask eTask);
    }

    /// <summary>The task scheduler tool, when a new task is to start with targets.</summary>
    public interface ISchedulerEx
    {
        int NewTask(ETask eTask, List<int> targets);
    }
}
