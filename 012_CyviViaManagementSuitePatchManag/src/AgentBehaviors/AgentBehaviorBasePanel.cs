/*
 * Provides the common base for agent behavior settings panels and a static factory that maps
 * behavior type numbers to IAgentSettingsProvider instances. LoadProviders builds the provider
 * table once and keeps it in DBCache user data under "AgentSettingsProviders". To build it, it
 * creates each behavior type's provider class from its listed assembly and appends the provider's
 * two images to PatchForm.viewImageList. The getters read that cached table, and RefreshProviders
 * drops it so that the next getter rebuilds it. GetSelectableTypes filters the behavior types
 * using either the provider's deploy rights or per-type licensing and rights checks.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using CyviVia.ManagementSuite.PanelObjectInterface;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.WinConsole.Help;
using CyviVia.ManagementSuite.Data;

namespace CyviVia.ManagementSuite.PatchManagement.AgentBehaviors
{
    /// <summary>
	/// Summary description for AgentBehaviorBasePanel.
	/// </summary>
	public class AgentBehaviorBasePanel : PanelObject
	{
        /// <summary>
        /// A cast that throws InvalidCastException when PanelManager is some other manager type; a
        /// null PanelManager yields null.
        /// </summary>
        protected AgentBehaviorPanelManager pm { get { return (AgentBehaviorPanelManager)PanelManager; } }

        /// <summary>
        /// The base accepts all input; derived panels override this to block saving.
        /// </summary>
        internal virtual bool ValidateInput()
        {
            return true;
        }

		public override string HelpUrl
        {
            get
            {
                // Uses the last two dot-separated fragments of the runtime type name: for
                // A.B.Agents.MyPanel, filePath becomes "Agents_MyPanel" and is placed into the
                // PatchResources.HelpURL format. A type with no namespace has one fragment, and
                // Math.Max keeps the start index at 0.
                string[] typeFrags = this.GetType().ToString().Split('.');
                string filePath = "";
                for (int i = Math.Max(0, typeFrags.Length - 2); i < typeFrags.Length; i++)
                {
                    if (filePath.Length > 0)
                        filePath += "_";

                    filePath += typeFrags[i];
                }
                string helpURL = string.Format(PatchResources.HelpURL, filePath);
                return helpURL;
            }            
        }

        public AgentBehaviorBasePanel()
        {
            //
            // Don't Remove this constructor! [Window Designer problem]
            //
            InitializeComponent();

        }
        /// <summary>
        /// The base reports no attention needed; derived panels override this together with
        /// DisplayAttentionRequiredInfo.
        /// </summary>
        public virtual bool AttentionRequired()
        {
            return false;
        }

        public virtual void DisplayAttentionRequiredInfo()
        {
            
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AgentBehaviorBasePanel));
            this.SuspendLayout();
            // 
            // AgentBehaviorBasePanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "AgentBehaviorBasePanel";
            this.ResumeLayout(false);
        }

        #endregion



        private System.ComponentModel.IContainer components = null;
    
    }

	/// <summary>
	/// This class handles getting the individual ASettings implementation for the
	/// required setting Type.
	/// </summary>
	public class AgentSettingsFactory
	{
		#region Provider Loading

        /// <summary>
        /// One loaded provider plus the positions of its two images in PatchForm.viewImageList; -1
        /// means no image was recorded.
        /// </summary>
        internal class ProviderInfo
        {
            internal ManagementSuite.Data.IAgentSettingsProvider provider;
            internal int imageIndex = -1;
            internal int imageDefaultIndex = -1;
        }

        static Dictionary<int, ProviderInfo> LoadProviders()
        {
            // Every getter calls this, so after the first call they all share the same cached
            // dictionary until RefreshProviders removes it.
            Dictionary<int, ProviderInfo> providers = Database.DBCache.GetUserDataItem<Dictionary<int, ProviderInfo>>("AgentSettingsProviders");
            if (providers != null)
                return providers;

            providers = new Dictionary<int, ProviderInfo>();
            // The empty dictionary is cached before the loop and filled in place, so types that
            // fail to load stay absent until RefreshProviders is called.
            Database.DBCache.UserData["AgentSettingsProviders"] = providers;

            Database.RollingLog.Log("Loading agent settings providers...");

            
            foreach (DBBehaviorType eb in DBBehaviorType.BehaviorTypes.Values)
            {
                try
                {
                    // Types with no provider assembly are skipped, and only those with type
                    // numbers above 16 are logged.
                    if (string.IsNullOrEmpty(eb.ProviderAssembly))
                    {
                        // This is an expected case for most AgentBehavior types.
                        if (eb.BehaviorType > 16)
                            Database.RollingLog.Log("No provider listed for Behavior type: {0} ({1})", eb.Name, eb.BehaviorType);

                        continue;
                    }

                    // A null handle is logged as a warning, and the type is skipped.
                    System.Runtime.Remoting.ObjectHandle handle =
                        Data.AssemblyHelper.CreateInstance(eb.ProviderAssembly, eb.ProviderClass);
                    if (handle == null)
                    {
                        Database.RollingLog.Log("Warning: Unable to create type with assembly {0} and class {1}",
                            eb.ProviderAssembly, eb.ProviderClass);
                        continue;
                    }

                    // If the created object does not implement IAgentSettingsProvider, the as-cast
                    // yields null and the type is skipped without a log entry.
                    ManagementSuite.Data.IAgentSettingsProvider prov = handle.Unwrap() as Data.IAgentSettingsProvider;
                    if (prov != null)
                    {
                        AgentSettingsFactory.ProviderInfo pi = new ProviderInfo();
                        pi.provider = prov;

                        // Each index is read as Count - 1 right after its Add, so the default
                        // image always sits at imageIndex + 1.
                        PatchForm.viewImageList.Images.Add(prov.Image);
                        pi.imageIndex = PatchForm.viewImageList.Images.Count - 1;

                        PatchForm.viewImageList.Images.Add(prov.ImageDefault);
                        pi.imageDefaultIndex = PatchForm.viewImageList.Images.Count - 1;

                        // The key is the provider's own BehaviorType, not eb.BehaviorType, so a
                        // later provider reporting the same type replaces the earlier one.
                        providers[prov.BehaviorType] = pi;
                        Database.RollingLog.Log(pi.provider.ToString());
                    }
                }
                catch (Exception exc)
                {
                    // Any exception while creating or registering one provider is logged, and the
                    // loop moves on to the next behavior type.
                    Database.RollingLog.Log("Warning: Unable to create type with assembly {0} and class {1}.  {2}",
                        eb.ProviderAssembly, eb.ProviderClass, exc.Message);
                }
            }
            
            return providers;
        }

        public static void RefreshProviders()
        {
            // Only drops the cache entry; the table is rebuilt lazily on the next LoadProviders
            // call.
            Database.DBCache.UserData.Remove("AgentSettingsProviders");
        }
	    #endregion Provider Loading

        #region Individual Provider Getters
        
        /// <summary>
        /// Returns all providers
        /// </summary>
        /// <returns></returns>
        public static List<ManagementSuite.Data.IAgentSettingsProvider> GetProviders()
        {
            // The list follows the dictionary's enumeration order, not the order of the behavior
            // types.
            Dictionary<int, ProviderInfo> providers = LoadProviders();

            List<ManagementSuite.Data.IAgentSettingsProvider> ret = new List<Data.IAgentSettingsProvider>();
            foreach (ProviderInfo v in providers.Values)
            {
                ret.Add(v.provider);
            }
            
            return ret;
        }

        /// <summary>
        /// This method will return a null IAgentSettingsProvider if the behaviorType is not recognized.
        /// Be sure handle the return value. 
        /// </summary>
        /// <param name="type">Valid values are located in ManagementSite.Data.AgentBehavior.AgentBehaviorType</param>
        /// <returns>A valid ISettings object or if the type is invalid null</returns>
        public static ManagementSuite.Data.IAgentSettingsProvider GetProvider(int type)
        {
            Dictionary<int, ProviderInfo> providers = LoadProviders();
            
            ProviderInfo pi = null;
            // An unknown type leaves pi null, so the method returns null; callers must check for
            // it.
            providers.TryGetValue(type, out pi);

            if (pi != null)
                return pi.provider;

            return null;
        }

        public static int GetImageIndex(int type)
        {
            Dictionary<int, ProviderInfo> providers = LoadProviders();

            ProviderInfo pi = null;
            providers.TryGetValue(type, out pi);

            // Returns -1 for a type with no loaded provider.
            if (pi != null)
                return pi.imageIndex;

            return -1;
        }

        public static int GetImageDefaultIndex(int type)
        {
            Dictionary<int, ProviderInfo> providers = LoadProviders();

            ProviderInfo pi = null;
            providers.TryGetValue(type, out pi);

            // Returns -1 for a type with no loaded provider.
            if (pi != null)
                return pi.imageDefaultIndex;

            return -1;
        }

        #endregion Individual Provider Getters

        /// <summary>
        /// Returns custom <see cref="DBBehaviorType"/> the user can select when associating Agent Behaviors. Any Provider without
        /// deploy rights is omitted from this list.
        /// </summary>
        /// <returns></returns>
        public static List<DBBehaviorType> GetSelectableTypes()
        {
            List<DBBehaviorType> ret = new List<DBBehaviorType>();

            foreach (DBBehaviorType w in DBBehaviorType.BehaviorTypes.Values)
            {
                // Calling GetProvider here triggers the provider load on first use.
                IAgentSettingsProvider provider = GetProvider(w.BehaviorType);
                if (provider != null)
                {
                    // When a provider exists, its HasDeployRights alone decides whether the type
                    // is listed.
                    if (!provider.HasDeployRights)
                        continue;
                }
                else
                {
                    // Check to see if we have the rights and licensing to deploy the agent (needed to hide previously)
                    switch (w.BehaviorType)
                    {
                        // Without a provider, only the built-in types below can be listed, and
                        // each needs its license and right to pass; for example, the firewall type
                        // is hidden if either WindowsFirewallIsLicensed or the create-policies
                        // right is false.
                        case (int)BehaviorTypeEnum.FWSettings:
                            if (!GlobalBiz.WindowsFirewallIsLicensed || !UserManagement.Business.ResolutionFactory.CheckRights(UserManagement.Business.DALSALORRights.RIGHTS_MODIFY_CREATE_POLICIES))
                                continue;
                            break;
                        case (int)BehaviorTypeEnum.AVSettings:
                            if (!GlobalBiz.CyviViaAVIsLicensed || !UserManagement.Business.ResolutionFactory.CheckRights(UserManagement.Business.DALSALORRights.RIGHTS_MODIFY_ANTIVIRUS))
                                continue;
                            break;
                        case (int)BehaviorTypeEnum.TrustedAccessFramework:
                            // Any one of the three licenses is enough here, but the
                            // trusted-software-tools right is still required.
                            if (!(GlobalBiz.HipsIsLicensed || GlobalBiz.DeviceControlIsLicensed || GlobalBiz.CyviViaFirewallIsLicensed)
                                || !UserManagement.Business.ResolutionFactory.CheckRights(UserManagement.Business.DALSALORRights.RIGHTS_MODIFY_TRUSTEDSOFTWARETOOLS))
                                continue;
                            break;
                        case (int)BehaviorTypeEnum.LSP:
                            // No license is checked for this type, only the right.
                            if (!UserManagement.Business.ResolutionFactory.CheckRights(UserManagement.Business.DALSALORRights.RIGHTS_MODIFY_DAS_VIRUS_SCANNING_PACKAGE))
                                continue;
                            break;
                        case (int)BehaviorTypeEnum.PatchManagement:
                            if (!GlobalBiz.PatchManagerIsLicensed || !UserManagement.Business.ResolutionFactory.CheckRights(UserManagement.Business.DALSALORRights.RIGHTS_MODIFY_PATCH_MANAGEMENT))
                                continue;
                            break;
                        case (int)BehaviorTypeEnum.PolicyContainer:
                            // Requires the view-patch-scan right rather than a modify right.
                            if (!UserManagement.Business.ResolutionFactory.CheckRights(UserManagement.Business.DALSALORRights.RIGHTS_VIEW_PATCH_SCAN))
                                continue;
                            break;
                        default:
                            // Any other type without a loaded provider is never selectable.
                            continue;
                    }
                }
                

                ret.Add(w);
            }

            return ret;
        }
	}
}
