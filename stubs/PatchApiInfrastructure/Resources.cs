// Stand-in for the patch API infrastructure's resources: the settings a task the API makes starts from.
using System.Resources;

namespace PatchApiInfrastructure
{
    public static class Resources
    {
        private static readonly ResourceManager manager = new ResourceManager("PatchApiInfrastructure.Resources", typeof(Resources).Assembly);

        /// <summary>
        /// The overrides, client policy, console page and kind of a new repair task (an OverridesContainer in XML).
        /// </summary>
        public static string DefaultTaskSettings
        {
            get { return manager.GetString("DefaultTaskSettings"); }
        }
    }
}
