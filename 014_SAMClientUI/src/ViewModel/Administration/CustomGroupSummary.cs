/*
 * Bundles a custom group, its query and the folder type it belongs to into one plain settable
 * record.
 */
using SAM.Client.UI.AdministrationService;
using SAM.Client.UI.Common;
using static SAM.Client.UI.Common.Constants;

namespace SAM.Client.UI.ViewModel.Administration
{
    public class CustomGroupSummary
    {
        public CustomGroup CustomGroup { get; set; }
        public Query Query { get; set; }
        public CustomGroupFolderType FolderType { get; set; }
    }
}
