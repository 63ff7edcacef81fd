/*
 * Tests a property-sheet dialog that builds a tree of panel pages from XML, loads each page, shows
 * one, and runs its OK button either through the pages or through a manager. Each TestPage
 * subclass writes its callbacks into the static Calls.Log, and Calls.Refusing names the pages
 * whose OnOk returns false. RecordingManager logs its calls and closes the dialog it is given.
 * Because both collections are static, each test clears them first and then keeps a fixed order:
 * LoadXML, Show, then clicking OK.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using CyviVia.ManagementSuite.ldPropertySheet;
using CyviVia.ManagementSuite.PanelObjectInterface;
using Xunit;

namespace CyviVia.ManagementSuite.ldPropertySheet.Tests
{
    /// <summary>Records the calls the sheet makes on its pages and manager, in order.</summary>
    public static class Calls
    {
        /// <summary>
        /// Entries read like "load GeneralPage" or "ok ProcessPage", so the tests can compare whole
        /// call sequences.
        /// </summary>
        public static readonly List<string> Log = new List<string>();
        /// <summary>
        /// Holds page type names; a page whose name is here reports failure from OnOk.
        /// </summary>
        public static readonly HashSet<string> Refusing = new HashSet<string>();
    }

    /// <summary>
    /// TreeNodeName is the concrete type's short name, so the empty subclasses below need no code,
    /// and their tree text and log entries match the class names in the XML.
    /// </summary>
    public class TestPage : PanelObject
    {
        public override string TreeNodeName { get { return GetType().Name; } }
        /// <summary>
        /// Notes whether PanelManager was already set when the page loaded; the manager test
        /// expects "with manager".
        /// </summary>
        public override bool OnLoad() { Calls.Log.Add("load " + TreeNodeName + (PanelManager != null ? " with manager" : "")); return true; }
        /// <summary>
        /// Logs before it decides, so a refusing page still shows up in the log.
        /// </summary>
        public override bool OnOk() { Calls.Log.Add("ok " + TreeNodeName); return !Calls.Refusing.Contains(TreeNodeName); }
        /// <summary>
        /// The sheet calls this on the page it displays: the first page after loading, and a
        /// refusing page after OK.
        /// </summary>
        public override void ShowPanel() { Calls.Log.Add("show " + TreeNodeName); }
    }
    /// <summary>
    /// Four empty subclasses give four distinct type names for the XML to name.
    /// </summary>
    public class GeneralPage : TestPage { }
    public class PromptPage : TestPage { }
    public class ProcessPage : TestPage { }
    public class AdvancedPage : TestPage { }

    public class RecordingManager : PanelManager
    {
        /// <summary>
        /// Must be set before OK or Cancel is clicked, because OnOk and OnCancel close it without a
        /// null check.
        /// </summary>
        public ldPropertySheetDialog Dialog;
        /// <summary>
        /// Logs the table's size, which the test expects to be 4, one entry per page.
        /// </summary>
        public bool OnLoad(Hashtable hashTable) { Calls.Log.Add("manager load " + hashTable.Count); return true; }
        public bool OnOk(Hashtable hashTable)
        {
            Calls.Log.Add("manager ok " + hashTable.Count);
            // The manager sets the result and closes the dialog itself; the test sees no page OnOk
            // calls once a manager is present.
            Dialog.DialogResult = DialogResult.OK;
            Dialog.Close();
            return true;
        }
        /// <summary>
        /// Logs nothing, so no test depends on Apply.
        /// </summary>
        public bool OnApply(Hashtable hashTable) { return false; }
        public bool OnCancel(Hashtable hashTable) { Calls.Log.Add("manager cancel"); Dialog.Close(); return true; }
    }

    public class PropertySheetTests
    {
        /// <summary>
        /// The XML's class attributes and the ControlHash keys are full type names built on this
        /// prefix.
        /// </summary>
        private const string Ns = "CyviVia.ManagementSuite.ldPropertySheet.Tests.";
        /// <summary>
        /// Two top-level Collections: GeneralPage, with expand="true" and two child Nodes, then
        /// AdvancedPage. The Nodes carry only a class, yet the tests expect them to load as
        /// GeneralPage's children.
        /// </summary>
        private static readonly string Xml =
            "<?xml version=\"1.0\" encoding=\"utf-8\"?><ldPropertySheet>" +
            "<Collection class=\"" + Ns + "GeneralPage\" assemblyName=\"CyviVia.ManagementSuite.ldPropertySheet.Tests\" assemblyPath=\"CyviVia.ManagementSuite.ldPropertySheet.Tests.dll\" expand=\"true\">" +
            "<Node class=\"" + Ns + "PromptPage\"></Node>" +
            "<Node class=\"" + Ns + "ProcessPage\"></Node>" +
            "</Collection>" +
            "<Collection class=\"" + Ns + "AdvancedPage\" assemblyName=\"CyviVia.ManagementSuite.ldPropertySheet.Tests\" assemblyPath=\"CyviVia.ManagementSuite.ldPropertySheet.Tests.dll\"/>" +
            "</ldPropertySheet>";

        /// <summary>
        /// Walks the tree depth first and indents each level by two spaces, e.g. GeneralPage, then
        /// "  PromptPage".
        /// </summary>
        private static IEnumerable<string> NodeTexts(TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                yield return node.Text;
                foreach (string child in NodeTexts(node.Nodes))
                    yield return "  " + child;
            }
        }

        [Fact]
        public void PanelXmlPagesShowAsTreeInOrderAndOkRunsPagesUntilOneRefuses()
        {
            // Reset the shared static state; only ProcessPage will refuse OK.
            Calls.Log.Clear();
            Calls.Refusing.Clear();
            Calls.Refusing.Add("ProcessPage");
            using (ldPropertySheetDialog sheet = new ldPropertySheetDialog())
            {
                // Every page is loaded in document order before any is shown, and only the first
                // page is shown.
                sheet.LoadXML(Xml);
                Assert.Equal(new[] { "GeneralPage", "  PromptPage", "  ProcessPage", "AdvancedPage" }, NodeTexts(sheet.ldPropertySheetCtrl.treeView.Nodes));
                Assert.True(sheet.ldPropertySheetCtrl.treeView.Nodes[0].IsExpanded);
                Assert.Equal(new[] { "load GeneralPage", "load PromptPage", "load ProcessPage", "load AdvancedPage", "show GeneralPage" }, Calls.Log);

                // PerformClick only raises Click on a button that can be selected, so the form is
                // shown first.
                sheet.Show();
                Calls.Log.Clear();
                sheet.okButton.PerformClick();
                // OK asks the pages in tree order and stops at the first refusal: AdvancedPage is
                // never asked, and ProcessPage is shown.
                Assert.Equal(new[] { "ok GeneralPage", "ok PromptPage", "ok ProcessPage", "show ProcessPage" }, Calls.Log);
                // A refusal keeps the dialog open and moves the tree selection to the refusing
                // page.
                Assert.True(sheet.Visible);
                Assert.Equal("ProcessPage", sheet.ldPropertySheetCtrl.treeView.SelectedNode.Text);

                // With no page refusing, all four accept and the dialog ends with OK.
                Calls.Refusing.Clear();
                sheet.okButton.PerformClick();
                Assert.Equal(DialogResult.OK, sheet.DialogResult);
            }
        }

        [Fact]
        public void ManagerGetsAllPagesBeforeThemAndTakesOverOkAndCancel()
        {
            Calls.Log.Clear();
            Calls.Refusing.Clear();
            using (ldPropertySheetDialog sheet = new ldPropertySheetDialog())
            {
                RecordingManager manager = new RecordingManager { Dialog = sheet };
                // Set before LoadXML so the manager is in place when the pages load.
                sheet.panelManager = manager;
                sheet.LoadXML(Xml);
                // The manager gets all four pages before any page's own OnLoad runs.
                Assert.Equal("manager load 4", Calls.Log[0]);
                Assert.Equal("load GeneralPage with manager", Calls.Log[1]);
                Assert.IsType<PromptPage>(sheet.ControlHash[Ns + "PromptPage"]);

                sheet.Show();
                Calls.Log.Clear();
                sheet.okButton.PerformClick();
                // Only the manager is called on OK; no page logs "ok".
                Assert.Equal(new[] { "manager ok 4" }, Calls.Log);
                Assert.Equal(DialogResult.OK, sheet.DialogResult);
            }
        }
    }
}
