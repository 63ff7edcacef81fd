/*
 * Drives the patch tool's windows as a user would, to check custom definitions and their detection
 * rules: creating a definition with a rule, picking the rule's affected products, editing,
 * deleting, and turning off rules of replaced definitions. Each test seeds the core with rows or
 * saved definitions, opens the tool, and registers a WhenShown handler before the click that shows
 * each modal form, nesting handlers as one form opens another. The tests then assert on the core's
 * tables or the tool's list. NewDefinition and NewAgentRule carry the shared path from the New
 * button through the definition editor into the rule sheet and out through OK, so each test
 * supplies only field values and rule-page steps. The replaced-rules form is still open when its
 * button's click returns, so it is fetched from Application.OpenForms and its result is polled
 * with RunUntil.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchManagement.PatchPropertyFormControls;
using Xunit;

namespace CyviVia.ManagementSuite.PatchManagement.PatchTool.Tests
{
    public class DefinitionTests : ConsoleTest
    {
        static Button ButtonOf(Control form, string textKey)
        {
            // Matches buttons by their shown text against the resource string for textKey, not by
            // field name; First takes the earliest match and throws InvalidOperationException when
            // none of the form's buttons has that text.
            return All(form).OfType<Button>().First(b => b.Text == PatchResources.GetString(textKey));
        }

        /// <summary>
        /// Makes a new custom definition with the tool's New button: the action fills it, Add opens its rule sheet, where the
        /// rule action fills the rule (on its pages), and OK saves both.
        /// </summary>
        static void NewDefinition(PatchForm tool, Action<VulnerabilityPropertyForm> fill, Action<PatchPropertyForm, Panel> fillRule)
        {
            // Each handler is registered before the click that shows its form: this one before the
            // New click at the end, and the rule sheet's handler inside it before Add is clicked.
            WhenShown<VulnerabilityPropertyForm>(definition =>
            {
                fill(definition);
                WhenShown<PatchPropertyForm>(rule =>
                {
                    // The rule's pages are the controls on its controlPanel, and the caller's
                    // action finds them there by type.
                    fillRule(rule, Field<Panel>(rule, "controlPanel"));
                    // The rule sheet's OK comes after the caller's steps, so every value they set
                    // is in place when the rule is saved.
                    Field<Button>(rule, "buttonOK").PerformClick();
                });
                // The editor is switched to its second tab first, then Add shows the rule sheet
                // and runs the handler registered above, and OK is clicked on the definition last.
                Field<TabControl>(definition, "tabControl").SelectedIndex = 1;
                ButtonOf(definition, "ButtonText.Add").PerformClick();
                ButtonOf(definition, "ButtonText.OK").PerformClick();
            });
            Select(tool);
            // The New click comes last, once both handlers are in place; all field filling happens
            // inside the handlers while the forms are shown.
            ToolItem(tool, "toolBarButtonNewVulnerability2").PerformClick();
        }

        /// <summary>
        /// A new custom definition with one rule, "Agent rule" for agent.exe; the action goes on to fill the rule's pages.
        /// </summary>
        static void NewAgentRule(PatchForm tool, string id, Action<PatchPropertyForm, Panel> fillRule)
        {
            NewDefinition(tool, definition =>
            {
                Field<TextBox>(definition, "textBoxVulID").Text = id;
                Field<TextBox>(definition, "textBoxTitle").Text = "In-house agent fix";
            }, (rule, pages) =>
            {
                // Single throws unless the panel holds exactly one page of that type.
                // RuleProductsPicker_ListsProductsUnderThePlatformFilter reads this rule back by
                // the name "Agent rule".
                Field<TextBox>(pages.Controls.OfType<GeneralInfoControl>().Single(), "textBoxName").Text = "Agent rule";
                Field<TextBox>(pages.Controls.OfType<PatchInformationControl>().Single(), "textBoxUniqueFilename").Text = "agent.exe";
                Field<TextBox>(pages.Controls.OfType<PatchInformationControl>().Single(), "textBoxHash").Text = "bm90IGEgaGFzaA==";
                // The caller's steps run after name, file and hash are set and before the rule
                // sheet's OK.
                fillRule(rule, pages);
            });
        }

        // The tool's New button edits a new custom definition; a detection rule added in the rule sheet is
        // saved with it in the core.
        [Fact]
        public void NewCustomDefinition_IsSavedWithTheDetectionRuleItsRuleSheetAdds()
        {
            PatchForm tool = OpenPatchTool();
            // The flag shows that the rule sheet's handler actually ran, separately from the row
            // check at the end.
            bool ruleSheetShown = false;
            NewDefinition(tool, definition =>
            {
                Field<TextBox>(definition, "textBoxVulID").Text = "MY-1";
                Field<TextBox>(definition, "textBoxTitle").Text = "In-house agent fix";
                Field<TextBox>(definition, "textBoxCVE").Text = "CVE-2024-1234";
            }, (rule, pages) =>
            {
                ruleSheetShown = true;
                Field<TextBox>(pages.Controls.OfType<GeneralInfoControl>().Single(), "textBoxName").Text = "Agent 1.2";
                PatchInformationControl file = pages.Controls.OfType<PatchInformationControl>().Single();
                Field<TextBox>(file, "textBoxUniqueFilename").Text = "agent12.exe";
                Field<TextBox>(file, "textBoxURL").Text = "http://127.0.0.1/agent12.exe";
                Field<TextBox>(file, "textBoxHash").Text = "bm90IGEgaGFzaA==";
            });

            Assert.True(ruleSheetShown);
            // The definition is found by the typed ID and "INTL". No type is set in the editor,
            // yet the test expects CUSTOM.
            Vulnerability saved = Vulnerability.Find("MY-1", "INTL");
            Assert.Equal("In-house agent fix", saved.Title);
            Assert.Equal(VulnerabilityType.CUSTOM, saved.Type);
            // The rule is located by the saved definition's ID together with the name typed on its
            // General page; the two values fill the ? placeholders in that order.
            Assert.Equal("agent12.exe", Core.ExecuteScalarP<string>("SELECT UniqueFilename FROM Patch WHERE Vulnerability_Idn = ? AND Name = ?", null, saved.ID, "Agent 1.2"));
        }

        // A new rule's Affected products › Configure lists the products under the picker's platform filter
        // (a custom product, and the product a downloaded update's rule names for the platform ticked on the rule's Platforms
        // page; those of other platforms or of no rule stay out), and the one associated is saved with the rule.
        [Fact]
        public void RuleProductsPicker_ListsProductsUnderThePlatformFilter_AssociatedOneIsSavedWithTheRule()
        {
            // One custom product (Custom = 1) and two downloaded ones, plus two platforms whose
            // FilePrefix values are the prefixes the rules below name.
            Core.ExecuteInsert("Product", new[] { "Prod_ID", "Name", "Custom" }, "CUSTOM-1", "In-house agent", 1);
            Core.ExecuteInsert("Product", new[] { "Prod_ID", "Name", "Custom" }, "VISIO", "Visio", 0);
            Core.ExecuteInsert("Product", new[] { "Prod_ID", "Name", "Custom" }, "PAGES", "Pages", 0);
            Core.ExecuteInsert("Platform", new[] { "Name", "FilePrefix" }, "Windows 10", "win10");
            Core.ExecuteInsert("Platform", new[] { "Name", "FilePrefix" }, "macOS", "mac");
            // Each update gets one rule tied to a platform prefix and a product: win10 to VISIO,
            // and mac to PAGES.
            foreach (string platform in new[] { "win10", "mac" })
            {
                // A downloaded update's rule for the platform names a product (saved as a download saves it).
                var update = new CyviVia.ManagementSuite.PatchBiz.XML.VulnerabilityXML(new VulnerabilityInfo("UPD-" + platform, "INTL")) { Title = platform, Type = VulnerabilityType.PATCH };
                var updateRule = new CyviVia.ManagementSuite.PatchBiz.Patch { Name = platform + " rule", UniqueFilename = platform + ".exe" };
                updateRule.AssociatedPlatformPrefixes.Add(platform);
                updateRule.AssociatedProductIDs.Add(platform == "win10" ? "VISIO" : "PAGES");
                update.AssociatedPatches = new System.Collections.ArrayList { new CyviVia.ManagementSuite.PatchBiz.XML.PatchXML(updateRule) };
                // The save must succeed, or the picker would have no downloaded rules to draw
                // products from.
                Assert.True(update.SaveToDB(-1, null));
            }
            PatchForm tool = OpenPatchTool();
            string[] offered = null;
            NewAgentRule(tool, "MY-3", (rule, pages) =>
            {
                TreeView tree = Field<TreeView>(rule, "treeView");
                // Nodes[1] is the tree's second root node; its children are matched by localized
                // text, and Single throws unless exactly one matches.
                tree.SelectedNode = tree.Nodes[1].Nodes.Cast<TreeNode>().Single(n => n.Text == PatchResources.GetString("TreeNode.AffectedPlatforms"));
                CheckedListBox platforms = Field<CheckedListBox>(pages.Controls.OfType<PlatformsControl>().Single(), "listPlatforms");
                // Only Windows 10 is ticked, so the filter admits the win10 rule's VISIO and
                // leaves the mac rule's PAGES out. FindStringExact returns -1 for a missing item,
                // and SetItemChecked rejects that index with ArgumentOutOfRangeException.
                platforms.SetItemChecked(platforms.FindStringExact("Windows 10"), true);
                WhenShown<ProductsPicker>(picker =>
                {
                    ListView products = Field<ListView>(picker, "productsList");
                    // The offered list is copied before anything changes it. Because the assertion
                    // expects CUSTOM-1 then VISIO, Items[0] below is the custom product.
                    offered = ListTexts(products);
                    products.Items[0].Selected = true;
                    // Associate, then OK: only the selected CUSTOM-1 moves to the rule's products.
                    Field<Button>(picker, "btnAssociate").PerformClick();
                    Field<Button>(picker, "btnOK").PerformClick();
                });
                // The platform is ticked on its page before Affected products is opened and
                // Configure shows the picker, so the filter sees Windows 10.
                tree.SelectedNode = tree.Nodes[1].Nodes.Cast<TreeNode>().Single(n => n.Text == PatchResources.GetString("TreeNode.AffectedProducts"));
                Field<Button>(pages.Controls.OfType<ProductsControl>().Single(), "buttonConfigure").PerformClick();
            });

            // Worked case: CUSTOM-1 is custom, and VISIO is named by the win10 rule; PAGES belongs
            // to mac, which is unticked, so it is absent.
            Assert.Equal(new[] { "CUSTOM-1", "VISIO" }, offered);
            // Rows[0] throws IndexOutOfRangeException if no rule of that name was saved.
            System.Data.DataRow row = Core.ExecuteDataTableP("SELECT * FROM Patch WHERE Name = ?", "Agent rule").Rows[0];
            CyviVia.ManagementSuite.PatchBiz.Patch saved = new CyviVia.ManagementSuite.PatchBiz.Patch(row);
            // The product IDs are read only after GetBlobDataFromRow has loaded the same row into
            // the rule.
            saved.GetBlobDataFromRow(row);
            Assert.Equal(new object[] { "CUSTOM-1" }, saved.AssociatedProductIDs.ToArray());
        }

        // A product the rule names, removed in the picker, is offered again and stays out of the
        // associated list when the platform filter is then toggled.
        [Fact]
        public void RuleProductsPicker_ARemovedProductStaysRemoved_WhenTheFilterIsToggled()
        {
            // With a single product, Items[0] is CUSTOM-1 in both pickers.
            Core.ExecuteInsert("Product", new[] { "Prod_ID", "Name", "Custom" }, "CUSTOM-1", "In-house agent", 1);
            PatchForm tool = OpenPatchTool();
            string[] offered = null, associated = null;
            NewAgentRule(tool, "MY-4", (rule, pages) =>
            {
                TreeView tree = Field<TreeView>(rule, "treeView");
                tree.SelectedNode = tree.Nodes[1].Nodes.Cast<TreeNode>().Single(n => n.Text == PatchResources.GetString("TreeNode.AffectedProducts"));
                // The Configure button is kept so it can be clicked twice, each click answered by
                // the handler registered just before it.
                Button configure = Field<Button>(pages.Controls.OfType<ProductsControl>().Single(), "buttonConfigure");
                WhenShown<ProductsPicker>(picker =>
                {
                    Field<ListView>(picker, "productsList").Items[0].Selected = true;
                    Field<Button>(picker, "btnAssociate").PerformClick();
                    Field<Button>(picker, "btnOK").PerformClick();
                });
                // First pass: CUSTOM-1 is associated and the picker closes with OK, so the second
                // pass opens with it already on the rule.
                configure.PerformClick();
                // This handler is registered after the first Configure click has returned, so it
                // answers only the second click.
                WhenShown<ProductsPicker>(picker =>
                {
                    ListView chosen = Field<ListView>(picker, "associatedProductsList");
                    chosen.Items[0].Selected = true;
                    // Removing CUSTOM-1 takes it off the associated list; the filter toggle below
                    // must not bring it back.
                    Field<Button>(picker, "btnRemove").PerformClick();
                    CheckBox filter = Field<CheckBox>(picker, "checkBoxFilterByAffectedPlatforms");
                    // The filter is flipped from whatever state it opened in, and both lists are
                    // read only after the flip.
                    filter.Checked = !filter.Checked;
                    offered = ListTexts(Field<ListView>(picker, "productsList"));
                    associated = ListTexts(chosen);
                    Field<Button>(picker, "btnOK").PerformClick();
                });
                configure.PerformClick();
            });

            // Expected: CUSTOM-1 is offered again, and the associated list stays empty after the
            // toggle.
            Assert.Equal(new[] { "CUSTOM-1" }, offered);
            Assert.Empty(associated);
        }

        // The products picker's Edit on a custom product, then Next to the following custom product: the name changed
        // there is saved on OK, which closes the dialog as OK.
        [Fact]
        public void RuleProductsPicker_EditThenNextProduct_OKSavesTheNameChangedThere()
        {
            // Two custom products; the test expects Items[0] to be CUSTOM-1 and Next to move to
            // CUSTOM-2, whose name the final assertion reads.
            Core.ExecuteInsert("Product", new[] { "Prod_ID", "Name", "Custom" }, "CUSTOM-1", "In-house agent", 1);
            Core.ExecuteInsert("Product", new[] { "Prod_ID", "Name", "Custom" }, "CUSTOM-2", "In-house tool", 1);
            PatchForm tool = OpenPatchTool();
            DialogResult edited = DialogResult.None;
            NewAgentRule(tool, "MY-5", (rule, pages) =>
            {
                TreeView tree = Field<TreeView>(rule, "treeView");
                tree.SelectedNode = tree.Nodes[1].Nodes.Cast<TreeNode>().Single(n => n.Text == PatchResources.GetString("TreeNode.AffectedProducts"));
                WhenShown<ProductsPicker>(picker =>
                {
                    ListView products = Field<ListView>(picker, "productsList");
                    products.Items[0].Selected = true;
                    // This handler for the product editor is registered before btnEdit is clicked
                    // below.
                    WhenShown<ProductPropertyForm>(product =>
                    {
                        AnswerMessageBox(DialogResult.No); // nothing to keep of the first product
                        // Next is pressed with nothing changed, and the message box answer is set
                        // up ahead of it. The rename below therefore applies to the product Next
                        // moved to.
                        Field<Button>(product, "buttonNextItem").PerformClick();
                        Panel productPages = Field<Panel>(product, "controlPanel");
                        Field<TextBox>(productPages.Controls.OfType<ProductPropertyFormControls.GeneralInfoControl>().Single(), "textBoxName").Text = "In-house tools";
                        Field<Button>(product, "buttonOK").PerformClick();
                        // The dialog result is captured right after OK, while the handler still
                        // holds the form.
                        edited = product.DialogResult;
                    });
                    // Edit opens the product editor on the selected item; the picker's OK is
                    // clicked after that click returns.
                    Field<Button>(picker, "btnEdit").PerformClick();
                    Field<Button>(picker, "btnOK").PerformClick();
                });
                Field<Button>(pages.Controls.OfType<ProductsControl>().Single(), "buttonConfigure").PerformClick();
            });

            // The product editor must close as OK, and CUSTOM-2, not CUSTOM-1, must carry the new
            // name.
            Assert.Equal(DialogResult.OK, edited);
            Assert.Equal("In-house tools", Core.ExecuteScalarP<string>("SELECT Name FROM Product WHERE Prod_ID = ?", null, "CUSTOM-2"));
        }

        // The products picker's Add: a new custom product whose ID begins another listed product's ID is listed
        // beside that product, which stays listed.
        [Fact]
        public void RuleProductsPicker_AddedProductIsListedBesideOneItsIDBegins()
        {
            // Only CUSTOM-20 exists, so the added product is expected to take CUSTOM-2, which is
            // the first part of CUSTOM-20.
            Core.ExecuteInsert("Product", new[] { "Prod_ID", "Name", "Custom" }, "CUSTOM-20", "In-house agent", 1);
            PatchForm tool = OpenPatchTool();
            string[] listed = null;
            NewAgentRule(tool, "MY-6", (rule, pages) =>
            {
                TreeView tree = Field<TreeView>(rule, "treeView");
                tree.SelectedNode = tree.Nodes[1].Nodes.Cast<TreeNode>().Single(n => n.Text == PatchResources.GetString("TreeNode.AffectedProducts"));
                WhenShown<ProductsPicker>(picker =>
                {
                    WhenShown<ProductPropertyForm>(product =>
                    {
                        Panel productPages = Field<Panel>(product, "controlPanel");
                        Field<TextBox>(productPages.Controls.OfType<ProductPropertyFormControls.GeneralInfoControl>().Single(), "textBoxName").Text = "In-house tools";
                        Field<Button>(product, "buttonOK").PerformClick();
                    });
                    // Add runs the product handler above; the list is read afterwards, while the
                    // picker is still open.
                    Field<Button>(picker, "btnAdd").PerformClick();
                    listed = ListTexts(Field<ListView>(picker, "productsList"));
                    Field<Button>(picker, "btnOK").PerformClick();
                });
                Field<Button>(pages.Controls.OfType<ProductsControl>().Single(), "buttonConfigure").PerformClick();
            });

            // Sorting takes the list's order out of the check, and CUSTOM-2 sorts before CUSTOM-20
            // because it is a prefix of it. Both must appear, so adding CUSTOM-2 did not drop
            // CUSTOM-20.
            Assert.Equal(new[] { "CUSTOM-2", "CUSTOM-20" }, listed.OrderBy(t => t));
        }

        // The tool's Delete button removes a selected custom definition from the core once the user
        // confirms; a downloaded (not custom) definition offers no delete.
        [Fact]
        public void Delete_RemovesTheSelectedCustomDefinition_OnceConfirmed()
        {
            // One custom and one downloaded definition; only the custom one should allow Delete.
            int custom = AddDefinition("MY-2", VulnerabilityType.CUSTOM, Vulnerability.SeverityEnum.Low, Vulnerability.Statuses.Enabled);
            AddDefinition("CVE-5", VulnerabilityType.VULNERABILITY, Vulnerability.SeverityEnum.Low, Vulnerability.Statuses.Enabled);
            PatchForm tool = OpenPatchTool();
            Select(tool, PatchResources.GetString("VulnerabilityGroup.All"), PatchResources.GetString("VulnerabilityGroup.Enabled"));
            // customRow is 0 or 1 in the two-row list, so 1 - customRow is the downloaded
            // definition: with MY-2 at row 1, row 0 is selected first.
            int customRow = Array.IndexOf(ListTexts(tool), "MY-2 title");
            tool.ListView.Items[1 - customRow].Selected = true;
            // DoEvents lets queued window messages run before the button's Enabled state is read.
            Application.DoEvents();
            Assert.False(ToolItem(tool, "toolBarDelete2").Enabled);

            // ListView allows several selected items by default, so the downloaded row is
            // deselected first; Delete then acts on MY-2 alone.
            tool.ListView.Items[1 - customRow].Selected = false;
            tool.ListView.Items[customRow].Selected = true;
            Application.DoEvents();
            // The confirmation is answered Yes ahead of the click that asks for it.
            AnswerMessageBox(DialogResult.Yes);
            ToolItem(tool, "toolBarDelete2").PerformClick();

            // The definition must be gone from the core, and the list must be refreshed to show
            // only CVE-5.
            Assert.Null(Vulnerability.Find(custom));
            Assert.Equal(new[] { "CVE-5 title" }, ListTexts(tool));
        }
    
        // Properties on a selected custom definition opens its editor; OK saves the changed title, which
        // the list shows.
        [Fact]
        public void CustomDefinition_PropertiesOpensItsEditor_OKSavesTheChange()
        {
            int id = AddDefinition("MY-3", VulnerabilityType.CUSTOM, Vulnerability.SeverityEnum.Low, Vulnerability.Statuses.Enabled);
            PatchForm tool = OpenPatchTool();
            Select(tool, PatchResources.GetString("VulnerabilityGroup.All"), PatchResources.GetString("VulnerabilityGroup.Enabled"));
            // MY-3 is the only definition, so Items[0] is it.
            tool.ListView.Items[0].Selected = true;
            Application.DoEvents();
            // Properties must be enabled for a selected custom definition before it is clicked.
            Assert.True(ToolItem(tool, "toolBarButtonProperties").Enabled);
            WhenShown<VulnerabilityPropertyForm>(editor =>
            {
                Field<TextBox>(editor, "textBoxTitle").Text = "Renamed";
                ButtonOf(editor, "ButtonText.OK").PerformClick();
            });
            ToolItem(tool, "toolBarButtonProperties").PerformClick();

            // Both the stored title and the list text must show the change after OK.
            Assert.Equal("Renamed", Vulnerability.Find(id).Title);
            Assert.Equal(new[] { "Renamed" }, ListTexts(tool));
        }

        // Disable replaced rules, for all definitions, turns off the rules whose definition
        // another definition replaces and leaves the others on.
        [Fact]
        public void DisableReplacedRules_TurnsOffTheRulesOfReplacedDefinitions()
        {
            // NEW-1 is the definition that OLD-1's rule names as its replacement.
            AddDefinition("NEW-1", VulnerabilityType.VULNERABILITY, Vulnerability.SeverityEnum.High, Vulnerability.Statuses.Enabled);
            foreach (string vulId in new[] { "OLD-1", "KEEP-1" })
            {
                CyviVia.ManagementSuite.PatchBiz.XML.VulnerabilityXML definition = new CyviVia.ManagementSuite.PatchBiz.XML.VulnerabilityXML(new VulnerabilityInfo(vulId, "INTL"));
                definition.Title = vulId;
                definition.Type = VulnerabilityType.VULNERABILITY;
                definition.Status = Vulnerability.Statuses.Enabled;
                CyviVia.ManagementSuite.PatchBiz.Patch rule = new CyviVia.ManagementSuite.PatchBiz.Patch { Name = vulId + " rule", UniqueFilename = vulId + ".exe" };
                // Only OLD-1's rule lists NEW-1 in SupercededBy; KEEP-1's rule names no
                // replacement and serves as the control.
                if (vulId == "OLD-1")
                    rule.SupercededBy.Vulnerabilities.Add("NEW-1");
                definition.AssociatedPatches = new System.Collections.ArrayList { new CyviVia.ManagementSuite.PatchBiz.XML.PatchXML(rule) };
                Assert.True(definition.SaveToDB(-1, null));
            }
            PatchForm tool = OpenPatchTool();

            ToolItem(tool, "btnDisableReplaced2").PerformClick();
            // The form is in Application.OpenForms once the click returns, so it is found there
            // rather than through a WhenShown handler.
            DisableReplacedRulesForm form = Application.OpenForms.OfType<DisableReplacedRulesForm>().Single();
            Field<RadioButton>(form, "radioButtonAllDefinitions").Checked = true;
            Field<Button>(form, "buttonStart").PerformClick();
            // Reads a rule's State by name as text, so it can be compared with an enum value
            // converted to its integer string.
            string State(string name) => Convert.ToString(Core.ExecuteScalarP<object>("SELECT State FROM Patch WHERE Name = ?", null, name));
            // The run does not finish inside Start's click, so the test polls until OLD-1's rule
            // reads as Disabled.
            RunUntil(() => State("OLD-1 rule") == ((int)CyviVia.ManagementSuite.PatchBiz.Patch.States.Disabled).ToString(), "the replaced rule turned off");
            form.Close();

            // KEEP-1's rule, which names no replacement, must not be Disabled.
            Assert.NotEqual(((int)CyviVia.ManagementSuite.PatchBiz.Patch.States.Disabled).ToString(), State("KEEP-1 rule"));
        }

        // Disable replaced rules, for the selected definitions: with neither the replaced nor the replacements box
        // ticked, no rule is turned off.
        [Fact]
        public void DisableReplacedRules_ForSelectedDefinitionsWithNeitherBoxTicked_TurnsOffNoRule()
        {
            // OLD-1's rule is replaced by NEW-1, as in the test above, so an all-definitions run
            // would turn it off.
            AddDefinition("NEW-1", VulnerabilityType.VULNERABILITY, Vulnerability.SeverityEnum.High, Vulnerability.Statuses.Enabled);
            CyviVia.ManagementSuite.PatchBiz.XML.VulnerabilityXML definition = new CyviVia.ManagementSuite.PatchBiz.XML.VulnerabilityXML(new VulnerabilityInfo("OLD-1", "INTL"));
            definition.Title = "OLD-1";
            definition.Type = VulnerabilityType.VULNERABILITY;
            definition.Status = Vulnerability.Statuses.Enabled;
            CyviVia.ManagementSuite.PatchBiz.Patch rule = new CyviVia.ManagementSuite.PatchBiz.Patch { Name = "OLD-1 rule", UniqueFilename = "OLD-1.exe" };
            rule.SupercededBy.Vulnerabilities.Add("NEW-1");
            definition.AssociatedPatches = new System.Collections.ArrayList { new CyviVia.ManagementSuite.PatchBiz.XML.PatchXML(rule) };
            Assert.True(definition.SaveToDB(-1, null));
            PatchForm tool = OpenPatchTool();
            Select(tool, PatchResources.GetString("VulnerabilityGroup.All"), PatchResources.GetString("VulnerabilityGroup.Enabled"));

            ToolItem(tool, "btnDisableReplaced2").PerformClick();
            DisableReplacedRulesForm form = Application.OpenForms.OfType<DisableReplacedRulesForm>().Single();
            // Selected definitions is expected to be the default choice; the test only unticks
            // both boxes.
            Assert.True(Field<RadioButton>(form, "radioButtonSelectedDefinitions").Checked);
            Field<CheckBox>(form, "checkBoxReplacedAreSelected").Checked = false;
            Field<CheckBox>(form, "checkBoxReplacementsAreSelected").Checked = false;
            Field<Button>(form, "buttonStart").PerformClick();
            // Start becoming enabled again is taken as the end of the run, since no state change
            // is expected to wait for.
            RunUntil(() => Field<Button>(form, "buttonStart").Enabled, "the run done");
            form.Close();

            // With neither box ticked, OLD-1's rule must keep a state other than Disabled.
            Assert.NotEqual(((int)CyviVia.ManagementSuite.PatchBiz.Patch.States.Disabled).ToString(),
                Convert.ToString(Core.ExecuteScalarP<object>("SELECT State FROM Patch WHERE Name = ?", null, "OLD-1 rule")));
        }
    }
}
