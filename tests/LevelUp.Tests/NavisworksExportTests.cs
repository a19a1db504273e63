/*
 * Drives Form3DNavisworkExport over the three-levels model, exporting into a fresh temporary
 * folder for each test. The constructor shows the form, points its destination at that folder and
 * takes the main grid. Each test ticks rows in column 0, calls the private _export handler, then
 * checks the files written and the status in column 3. Dispose clears the TaskDialog hook, closes
 * the form and deletes the folder with its files.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.UI;
using Talnelia.Revit.LevelUp;
using Xunit;

namespace LevelUp.Tests
{
    public class NavisworksExportTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        private readonly Form3DNavisworkExport _form;
        private readonly DataGridView _grid;

        public NavisworksExportTests()
        {
            Directory.CreateDirectory(_folder);
            _form = new Form3DNavisworkExport(Model.Open("three-levels.txt"));
            _form.Show();
            // The destination is a Label, set directly rather than through a folder browser.
            Model.Field<Label>(_form, "textBoxDestinationFolder").Text = _folder;
            _grid = Model.Field<DataGridView>(_form, "dataGridViewMainTable");
        }

        public void Dispose()
        {
            TaskDialog.Answer = null;
            _form.Close();
            Directory.Delete(_folder, true);
        }

        [Fact]
        public void ExportWritesOneFileForEachTickedView()
        {
            // The grid lists the model's 3D views in this order.
            Assert.Equal(new[] { "{3D}", "Coordination", "Level 2 3D" }, new[] { 0, 1, 2 }.Select(i => _grid.Rows[i].Cells[1].Value));
            _grid.Rows[0].Cells[0].Value = true;
            _grid.Rows[2].Cells[0].Value = true;

            Model.Call(_form, "_export", null, EventArgs.Empty);

            // Ordinal order puts "L" (0x4C) before "{" (0x7B), so "Level 2 3D.nwc" sorts first.
            Assert.Equal(new[] { "Level 2 3D.nwc", "{3D}.nwc" }, Directory.GetFiles(_folder).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal));
            Assert.Equal("Navisworks export of {3D}", File.ReadAllText(Path.Combine(_folder, "{3D}.nwc")).Trim());
            // An unticked row keeps an empty status.
            Assert.Equal(new object[] { "Completed", "", "Completed" }, new[] { 0, 1, 2 }.Select(i => _grid.Rows[i].Cells[3].Value));
        }

        [Fact]
        public void CancelledOverwriteListsTheExistingFileAndWritesNothing()
        {
            string existing = Path.Combine(_folder, "Coordination.nwc");
            File.WriteAllText(existing, "earlier export");
            _grid.Rows[0].Cells[0].Value = true;
            _grid.Rows[1].Cells[0].Value = true;
            string asked = null;
            // Cancel is the answer to the overwrite prompt.
            TaskDialog.Answer = (title, text) => { asked = text; return TaskDialogResult.Cancel; };

            Model.Call(_form, "_export", null, EventArgs.Empty);

            // The prompt names only the ticked files that already exist.
            Assert.Contains("Coordination.nwc", asked);
            Assert.DoesNotContain("{3D}.nwc", asked);
            // Cancelling stops the whole export, so {3D}.nwc, which had no clash, is not written
            // either.
            Assert.Equal(new[] { existing }, Directory.GetFiles(_folder));
            Assert.Equal("earlier export", File.ReadAllText(existing));
        }
    }
}
