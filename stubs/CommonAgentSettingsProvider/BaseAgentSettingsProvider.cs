// Stand-in for the suite's shared agent-settings provider bases: what the console asks of the provider of one kind of
// agent settings (its rights, images, a new behavior, the property sheet that edits one), and the defaults every kind
// keeps.
using System;
using System.Drawing;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.ldPropertySheet;
using CyviVia.ManagementSuite.UserManagement.Business;
using CyviVia.ManagementSuite.WinConsole.Help;

namespace CommonAgentSettingsProvider
{
    public abstract class BaseAgentSettingsProvider<TForm, TBehavior> : IAgentSettingsProvider
        where TForm : ldPropertySheetDialog
        where TBehavior : AgentBehavior
    {
        private readonly DALSALORRights _viewRight;
        private readonly DALSALORRights _editRight;
        private readonly DALSALORRights _deployRight;

        /// <summary>The rights to see, to change and to deploy this kind of settings.</summary>
        protected BaseAgentSettingsProvider(DALSALORRights viewRight, DALSALORRights editRight, DALSALORRights deployRight)
        {
            _viewRight = viewRight;
            _editRight = editRight;
            _deployRight = deployRight;
        }

        public abstract int BehaviorType { get; }

        public virtual Bitmap Image
        {
            get { return null; }
        }

        public virtual Bitmap ImageDefault
        {
            get { return null; }
        }

        /// <summary>The user-data key that marks the default behavior as made in this session.</summary>
        protected virtual string GetUserDataItemKey
        {
            get { return GetType().FullName + ".DefaultIsThere"; }
        }

        public virtual bool HasViewRights
        {
            get { return ResolutionFactory.CheckRights(_viewRight); }
        }

        public virtual bool HasEditRights
        {
            get { return ResolutionFactory.CheckRights(_editRight); }
        }

        public virtual bool HasDeployRights
        {
            get { return ResolutionFactory.CheckRights(_deployRight); }
        }

        public virtual bool AllowsRemoveSettings
        {
            get { return false; }
        }

        public virtual void EnsureDefaultBehaviorExists()
        {
        }

        public virtual AgentBehavior GetNewBehavior()
        {
            return AgentBehavior.GetNewBehavior(BehaviorType);
        }

        public virtual string GetManageBehaviorsTitle()
        {
            DBBehaviorType kind = DBBehaviorType.Get(BehaviorType);
            return kind == null ? GetType().Name : kind.Name;
        }

        /// <summary>Opens the kind's property sheet (made with the behavior) on the behavior; true when it was saved.</summary>
        public virtual bool EditBehavior(AgentBehavior behavior)
        {
            using (TForm form = (TForm)Activator.CreateInstance(typeof(TForm), behavior))
                return form.ShowDialog() == DialogResult.OK;
        }

        public virtual void ShowManageBehaviorsHelp()
        {
            HelpApi.Help.ShowHelp(GetType().Name);
        }

        /// <summary>Makes the kind's default behavior once a session, when the console opens its settings.</summary>
        public virtual void OnInitializeAgentSettingsForm()
        {
            if (DBCache.GetUserDataItem<bool>(GetUserDataItemKey))
                return;
            EnsureDefaultBehaviorExists();
            DBCache.UserData[GetUserDataItemKey] = true;
        }
    }

    /// <summary>New and default behaviors of one settings class.</summary>
    public static class BehaviorBase<TBehavior, TGroup> where TBehavior : AgentBehavior, new()
    {
        /// <summary>A new behavior with the class's defaults, owned by the console user.</summary>
        public static AgentBehavior GetNewBehavior()
        {
            TBehavior behavior = new TBehavior();
            behavior.LoadBehaviorDefaults();
            behavior.OwnerID = DBConsoleUser.CurrentUser.ID;
            return behavior;
        }

        /// <summary>Saves a public default behavior of the kind, named after the kind, when the kind has none.</summary>
        public static void EnsureDefaultBehaviorExists()
        {
            AgentBehavior behavior = GetNewBehavior();
            if (!string.IsNullOrEmpty(EAgentBehavior.GetDefaultBehaviorID(behavior.BehaviorType)))
                return;
            DBBehaviorType kind = DBBehaviorType.Get(behavior.BehaviorType);
            behavior.Name = kind == null ? typeof(TBehavior).Name : kind.Name;
            behavior.OwnerID = (int)UserTypeId.PUBLIC;
            if (!behavior.Save(true))
                RollingLog.Log("The default {0} could not be saved: {1}", behavior.Name, behavior.LastErrorMessage);
        }
    }
}
