/*
 * Exercises the Glue integration against a local GlueServer built from glue.txt. Each test first
 * writes that server's address and blank credentials to the registry, and sends every task dialog
 * text into _told instead of showing it. Tests then drive the forms through their private
 * handlers, or call GlueApiCall directly. Helpers sign in, walk the server's folder tree to an id,
 * assign the project folders through the settings dialog and fill the merge grid. Assertions read
 * back what the server holds in each project folder, so a merge test must sign in, set folders and
 * choose views before it merges.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web.Script.Serialization;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using GlueService;
using Talnelia.Revit;
using Talnelia.Revit.LevelUp;
using Xunit;

namespace LevelUp.Tests
{
    /// <summary>
    /// xUnit builds a new instance for every test, so the constructor and Dispose bracket each test
    /// with its own server, registry values and dialog hook.
    /// </summary>
    public class GlueTests : IDisposable
    {
        private readonly GlueServer _server = new GlueServer(Model.Path("glue.txt"));
        /// <summary>
        /// Texts of every task dialog raised during the current test, in the order they appeared;
        /// tests assert that it is empty or check its count and last entry.
        /// </summary>
        private readonly List<string> _told = new List<string>();

        public GlueTests()
        {
            Utility.ModifyRegistry.ModifyRegistry registry = new Utility.ModifyRegistry.ModifyRegistry();
            // Start returns the address the client reads from the registry, so this must run
            // before any GlueApiCall or form is created.
            registry.Write("HostUrl", _server.Start());
            // Blank credentials mean nothing from an earlier login carries over; the login test
            // checks that a successful login writes them back.
            registry.Write("CompanyId", "");
            registry.Write("UserId", "");
            registry.Write("Password", "");
            // Each dialog is answered with Close after its text is recorded, so no test blocks
            // waiting for a user.
            TaskDialog.Answer = (title, text) => { _told.Add(text); return TaskDialogResult.Close; };
        }

        public void Dispose()
        {
            // The hook is cleared before the server stops, so a later test does not append to this
            // disposed instance's list.
            TaskDialog.Answer = null;
            _server.Dispose();
        }

        /// <summary>
        /// Signs in with the fixture's account and fails the test on refusal; form tests ignore the
        /// returned client and call this only to sign in before building the form.
        /// </summary>
        private static GlueApiCall SignedIn()
        {
            GlueApiCall glue = new GlueApiCall();
            string loginName = "", verbose = "";
            // verbose is the assertion message, so a refused login reports the reason the client
            // got.
            Assert.True(glue.LoginCall("TALNELIA", "jdoe", "secret", "", "", ref loginName, ref verbose), verbose);
            return glue;
        }

        /// <summary>
        /// Finds the project by exact name, makes it current on the client, then descends one
        /// folder name per level and returns the last folder's object_id. path must hold at least
        /// one name, or folder is still null at the return.
        /// </summary>
        private static string FolderId(GlueApiCall glue, string project, params string[] path)
        {
            // The page size is 25, yet all pages are read, as TheProjectListIsReadPageByPage shows
            // with a page size of 2.
            Assert.True(glue.GetProjectList("", 25, out List<project_info_response_v1> projects));
            string projectId = projects.Single(p => p.project_name == project).project_id;
            glue.SetProjectId(projectId);
            glue_folder_node[] level = glue.ReadOneProject(projectId);
            glue_folder_node folder = null;
            foreach (string name in path)
            {
                // Single fails the lookup on a missing or repeated name rather than picking one of
                // several.
                folder = level.Single(n => n.name == name);
                level = folder.folder_contents;
            }
            return folder.object_id;
        }

        /// <summary>Sets the project and folders in FormGlue's settings dialog, signed in before.</summary>
        private static void SetFolders(FormGlue form)
        {
            // The handler is registered before the settings button is clicked, because the dialog
            // opens inside that click handler.
            Model.WhenShown<FormProjectAndFolder>(settings =>
            {
                // The first listed project is chosen; the merge tests then read the Tower
                // project's folders, so the fixture must list Tower first.
                Model.Field<ListView>(settings, "listView_Project_List").Items[0].Selected = true;
                TreeNodeCollection tree = Model.Field<TreeView>(settings, "treeView").Nodes;
                SetFolder(settings, tree, "Project Files/Merged", "mergeToolStripMenuItem");
                SetFolder(settings, tree, "Models/2D", "set2DToolStripMenuItem");
                SetFolder(settings, tree, "Models/3D", "set3DToolStripMenuItem");
                // OK closes the dialog with all three folders assigned, which lets the settings
                // click handler return.
                Model.Field<Button>(settings, "button_ok").PerformClick();
            });
            Model.Call(form, "btnSettings_Click", null, EventArgs.Empty);
        }

        /// <summary>Right-clicks the folder and chooses the menu item, as the user does.</summary>
        private static void SetFolder(FormProjectAndFolder settings, TreeNodeCollection tree, string path, string menuItem)
        {
            // Resolves path one segment at a time, from the root nodes down into each child
            // collection.
            TreeNode node = null;
            foreach (string folder in path.Split('/'))
            {
                node = tree.Cast<TreeNode>().Single(n => n.Text == folder);
                tree = node.Nodes;
            }
            // The right click makes this node the target of the menu item's handler; both handlers
            // are private and are invoked by name.
            Model.Call(settings, "treeView_NodeMouseClick", null, new TreeNodeMouseClickEventArgs(node, MouseButtons.Right, 1, 0, 0));
            Model.Call(settings, menuItem + "_Click", null, EventArgs.Empty);
        }

        /// <summary>
        /// Column 3 holds the 3D view combo, column 4 the plan combo and column 5 the merged model
        /// name; column 1 shows the level and column 6 the status. A null plan leaves column 4
        /// unchanged.
        /// </summary>
        private static void ChooseViews(DataGridView grid, int row, string view3D, string plan, string mergedName)
        {
            Model.Pick((DataGridViewComboBoxCell)grid.Rows[row].Cells[3], view3D);
            if (plan != null) Model.Pick((DataGridViewComboBoxCell)grid.Rows[row].Cells[4], plan);
            grid.Rows[row].Cells[5].Value = mergedName;
        }

        [Fact]
        public void MergePutsTheMergedModelIntoTheMergedFolder()
        {
            // Levels are listed top down, so row 1 is Level 2.
            ExternalCommandData commandData = Model.Open("three-levels.txt");
            SignedIn();
            FormGlue form = new FormGlue(commandData);
            DataGridView grid = Model.Field<DataGridView>(form, "dgViews");
            Assert.Equal(new object[] { "Roof", "Level 2", "Level 1" }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[1].Value));
            // ShowDialog blocks, so the settings, view choices and merge run from this handler
            // once the form is up.
            Model.WhenShown<FormGlue>(shown =>
            {
                SetFolders(shown);
                ChooseViews(grid, 1, "{3D}", "Level 2", "Tower L2");
                Model.Call(shown, "btnMergeModels_Click", null, EventArgs.Empty);
            });

            // Closing the plan view warning lets the merge go on here.
            using (Model.WhenShown<FormPlanViewWarning>(question => question.Close()))
            {
                // Returns only after the merge has closed the form, which happens when every row
                // succeeds.
                form.ShowDialog();
            }

            // A full success raises no task dialog.
            Assert.Empty(_told);
            Assert.Equal("done", grid.Rows[1].Cells[6].Value);
            // The merged model takes the name typed in column 5, while the exported plan and 3D
            // view are named after their views.
            GlueServer.Node merged = _server.FolderContents("Tower", "Project Files/Merged").Single();
            Assert.Equal("Tower L2", merged.Name);
            Assert.Equal("Level 2.dwg", _server.FolderContents("Tower", "Models/2D").Single().Name);
            Assert.Equal("{3D}.nwc", _server.FolderContents("Tower", "Models/3D").Single().Name);
            Assert.Equal("Survey Point", commandData.Application.ActiveUIDocument.Document.ActiveProjectLocation.Name);
            Assert.False(form.Visible);
        }

        /// <summary>
        /// The form is shown modelessly here, so the merge handler is called directly and the form
        /// stays open between runs.
        /// </summary>
        [Fact]
        public void ARowThatFailsIsMarkedWhileTheOthersGoOn()
        {
            SignedIn();
            FormGlue form = new FormGlue(Model.Open("three-levels.txt"));
            form.Show();
            DataGridView grid = Model.Field<DataGridView>(form, "dgViews");
            SetFolders(form);

            // Picking a 3D view whose name holds no drawing number keeps the level's plans on offer.
            grid.CurrentCell = grid.Rows[1].Cells[3];
            grid.BeginEdit(false);
            ((ComboBox)grid.EditingControl).SelectedIndex = 1;
            grid.EndEdit();
            // Level 2's floor plan and ceiling plan are both offered for row 1.
            Assert.Equal(new[] { "Level 2", "Level 2 Ceiling" }, ((DataGridViewComboBoxCell)grid.Rows[1].Cells[4]).Items.Cast<object>().Select(i => i.ToString()));

            ChooseViews(grid, 1, "{3D}", "Level 2", "Tower L2");
            // Row 2 has a 3D view but no plan, so its 2D export fails and its tooltip reads "2d"
            // followed by the export failure label, while row 1 still completes.
            ChooseViews(grid, 2, "Coordination", null, "Tower L1");

            // The warning appears on every merge run, so it is handled again for each one.
            using (Model.WhenShown<FormPlanViewWarning>(question => question.Close()))
            {
                Model.Call(form, "btnMergeModels_Click", null, EventArgs.Empty);
            }

            Assert.Equal("done", grid.Rows[1].Cells[6].Value);
            Assert.Equal("failed", grid.Rows[2].Cells[6].Value);
            Assert.Equal("2d" + Labels.xportFailed, grid.Rows[2].Cells[6].ToolTipText);
            Assert.Equal(new[] { "Tower L2" }, _server.FolderContents("Tower", "Project Files/Merged").Select(n => n.Name));
            // A partial success shows its own step text and leaves the form open, whereas a full
            // success closes it.
            Assert.Equal(Labels.partiallyCompleted, Model.Field<Label>(form, "lblCurrentStep").Text);
            Assert.True(form.Visible);

            // Without a merged model name the row is exported but not merged, so it fails.
            grid.Rows[1].Cells[5].Value = "";
            using (Model.WhenShown<FormPlanViewWarning>(question => question.Close()))
            {
                Model.Call(form, "btnMergeModels_Click", null, EventArgs.Empty);
            }
            Assert.Equal("failed", grid.Rows[1].Cells[6].Value);
            // The second run adds nothing, so the merged model from the first run is still the
            // only one.
            Assert.Single(_server.FolderContents("Tower", "Project Files/Merged"));
            form.Close();
        }

        [Fact]
        public void MergeStopsWhenASetupOrAFolderIsMissing()
        {
            // bare.txt lacks what the merge checks for first, so resource vl0003 is the only text
            // shown and the merge stops there.
            FormGlue bare = new FormGlue(Model.Open("bare.txt"));
            Model.Call(bare, "btnMergeModels_Click", null, EventArgs.Empty);
            Assert.Equal(new[] { Talnelia.Revit.LevelUp.Properties.Resources.vl0003 }, _told);

            FormGlue form = new FormGlue(Model.Open("three-levels.txt"));
            // Cancelling the plan view warning stops the merge without a dialog, so _told still
            // holds only the earlier text.
            Model.WhenShown<FormPlanViewWarning>(question => question.DialogResult = DialogResult.Cancel);
            Model.Call(form, "btnMergeModels_Click", null, EventArgs.Empty);
            Assert.Single(_told);

            // With OK the merge goes on to the Glue settings; none were set in this test, so the
            // last text asks for them.
            Model.WhenShown<FormPlanViewWarning>(question => question.DialogResult = DialogResult.OK);
            Model.Call(form, "btnMergeModels_Click", null, EventArgs.Empty);
            Assert.StartsWith("Set the Glue project and its folders first.", _told.Last());
        }

        [Fact]
        public void LoginIsRefusedWithItsReasonAndAcceptedCredentialsAreStored()
        {
            FormLogin login = new FormLogin(new GlueApiCall());
            login.Show();
            Model.Field<TextBox>(login, "textBoxCompany").Text = "TALNELIA";
            Model.Field<TextBox>(login, "textBoxLogin").Text = "jdoe";
            Model.Field<TextBox>(login, "textBoxPassword").Text = "wrong";
            Model.Field<Button>(login, "buttonOK").PerformClick();
            // A refused login keeps the form open and shows the reason in labelStatus.
            Assert.True(login.Visible);
            Assert.Contains("Unknown company, login or password.", Model.Field<Label>(login, "labelStatus").Text);

            Model.Field<TextBox>(login, "textBoxPassword").Text = "secret";
            Model.Field<Button>(login, "buttonOK").PerformClick();
            // On success the dialog result is OK, and UserId holds the name the server reported
            // rather than the login typed.
            Assert.Equal(DialogResult.OK, login.DialogResult);
            Assert.Equal("Jane Doe", login.UserId);

            // A fresh client returns the credentials the accepted login stored, and TryLogin
            // succeeds with them.
            GlueApiCall stored = new GlueApiCall();
            Assert.Equal(new[] { "TALNELIA", "jdoe", "secret" }, new[] { stored.CompanyId, stored.UserId, stored.Password });
            string loginName = "", companyId = "";
            Assert.True(stored.TryLogin(ref loginName, ref companyId));
        }

        [Fact]
        public void TheProjectListIsReadPageByPage()
        {
            // A page size of 2 over three projects forces a second page; both pages are joined in
            // the server's order.
            Assert.True(SignedIn().GetProjectList("", 2, out List<project_info_response_v1> projects));
            Assert.Equal(new[] { "Tower", "Parking", "Annex" }, projects.Select(p => p.project_name));
        }

        [Fact]
        public void AnUploadOfSeveralChunksArrivesWhole()
        {
            GlueApiCall glue = SignedIn();
            string folderId = FolderId(glue, "Tower", "Models", "3D");
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // The test's later comment puts one chunk at 2,000,000 bytes, so 4,500,000 bytes go up
            // as three chunks: 2,000,000, 2,000,000 and 500,000.
            byte[] model = new byte[4500000];
            // A fixed seed gives the same content on every run; random bytes mean chunks joined in
            // the wrong order would change the stored content.
            new Random(7).NextBytes(model);
            File.WriteAllBytes(Path.Combine(folder, "big.nwc"), model);

            Assert.True(glue.GlueFile(folder, "big.nwc", folderId, out string modelId, out string versionId));

            GlueServer.Node uploaded = _server.FolderContents("Tower", "Models/3D").Single();
            // The ids GlueFile returns are the ones the server stored for the new node.
            Assert.Equal(new[] { modelId, versionId }, new[] { uploaded.Id, uploaded.VersionId });
            Assert.Equal(model, uploaded.Content);

            // A file of exactly one chunk is sent as one chunk of one.
            File.WriteAllBytes(Path.Combine(folder, "one.nwc"), model.Take(2000000).ToArray());
            Assert.True(glue.GlueFile(folder, "one.nwc", folderId, out modelId, out versionId));
            Assert.Equal(model.Take(2000000), _server.FolderContents("Tower", "Models/3D").Single(n => n.Id == modelId).Content);

            // A file that another program holds open is reported as a failed upload.
            using (new FileStream(Path.Combine(folder, "one.nwc"), FileMode.Open, FileAccess.ReadWrite, FileShare.None))
            {
                Assert.False(glue.GlueFile(folder, "one.nwc", folderId, out modelId, out versionId));
            }
            // The lock has been released by this point, so the folder can be deleted.
            Directory.Delete(folder, true);
        }

        [Fact]
        public void TheMergeGivesThePlanItsElevationInTheSetupUnit()
        {
            GlueApiCall glue = SignedIn();
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "plan.dwg"), "plan");
            File.WriteAllText(Path.Combine(folder, "model.nwc"), "model");
            // The plan is uploaded first and the model second, which is the order of parts checked
            // in the transformations below.
            Assert.True(glue.GlueFile(folder, "plan.dwg", FolderId(glue, "Tower", "Models", "2D"), out string planId, out string planVersion));
            Assert.True(glue.GlueFile(folder, "model.nwc", FolderId(glue, "Tower", "Models", "3D"), out string modelId, out string modelVersion));

            string mergedId = "";
            // The response is the assertion message; mergedId receives the new model's id.
            Assert.True(glue.DoMergeCall("Merged", planVersion, modelVersion, ExportUnit.Millimeter, 12.0, out string response, ref mergedId), response);

            GlueServer.Node merged = _server.FolderContents("Tower", "").Single(n => n.Id == mergedId);
            List<model_units_and_transformation> parts = new JavaScriptSerializer().Deserialize<List<model_units_and_transformation>>(merged.Transformations);
            Assert.Equal(new[] { planVersion, modelVersion }, parts.Select(p => p.Media));
            Assert.Equal("Millimeter", parts[0].Units);
            // The elevation is in feet, Revit's internal unit, and comes out in the setup's
            // millimetres: 12 × 304.8 = 3657.6 on Z for the plan part only.
            Assert.Equal(12.0 * 304.8, parts[0].Transform.Translation[2], 6);
            Assert.Equal(0.0, parts[1].Transform.Translation[2]);
            Directory.Delete(folder, true);
        }

        [Fact]
        public void ImportProjectBringsTheTickedDwgSetupsUnderTheirNewNames()
        {
            ExternalCommandData commandData = Model.Open("three-levels.txt");
            FormGlue form = new FormGlue(commandData);
            // The file dialog answers with templates.txt as the source model.
            Model.WhenFileDialogShown(Model.Path("templates.txt"));
            DialogResult afterClash = DialogResult.OK;
            string message = "";
            Model.WhenShown<FormImportDwgOptions>(import =>
            {
                DataGridView setups = Model.Field<DataGridView>(import, "dataGridView1");
                // The first setup is renamed to a name the model already has, and the second is
                // unticked.
                setups.Rows[0].Cells[2].Value = "Standard DWG";
                setups.Rows[1].Cells[0].Value = false;
                Model.Field<Button>(import, "buttonConfirm").PerformClick();
                // A name the model already has is refused, and the dialog stays open to change it.
                afterClash = import.DialogResult;
                message = Model.Field<Label>(import, "lbMessage").Text;
                setups.Rows[0].Cells[2].Value = "Site DWG";
                Model.Field<Button>(import, "buttonConfirm").PerformClick();
            });

            Model.Call(form, "btnImportGLUEProject_Click", null, EventArgs.Empty);

            // None means the first confirm did not close the dialog, so the second confirm ran
            // with the corrected name.
            Assert.Equal(DialogResult.None, afterClash);
            Assert.Contains("already exists", message);

            ComboBox setupList = Model.Field<ComboBox>(form, "cbPredefExpOptions");
            // Only the ticked setup is appended after the existing ones, under its new name.
            Assert.Equal(new[] { "Standard DWG", "Metric DWG", "Site DWG" }, setupList.Items.Cast<string>());
            // The imported setup keeps its source's Meter target unit.
            Assert.Equal(ExportUnit.Meter, DWGExportOptions.GetPredefinedOptions(commandData.Application.ActiveUIDocument.Document, "Site DWG").TargetUnit);
        }
    }
}
