/*
 * A dialog that opens a second Revit file, lists its predefined DWG export setups in a grid, and
 * on OK copies each checked setup into the active document under the name typed in the third
 * column. The file is opened when the form is first shown and closed when the form closes, so
 * _externalDocument holds a document only between those two events. All copies run in one
 * transaction that either commits or rolls back as a whole. If a copy fails, the dialog stays open
 * and shows the error in the message label.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Talnelia.Revit.LevelUp
{
    public class FormImportDwgOptions : Form
    {
        private ExternalCommandData _commandData;
        private string _externalFile;

        private Label lbTitle;
        private DataGridView dataGridView1;
        private DataGridViewCheckBoxColumn Import;
        private DataGridViewTextBoxColumn PredefinedSetupName;
        private DataGridViewTextBoxColumn NewSetupName;
        private Label lbMessage;
        private Button buttonConfirm;
        private Button buttonCancel;
        private Document _externalDocument;

        private IContainer components = null;
        /// <summary>
        /// Stores only the command data and the path; the Shown handler opens the file after the
        /// window appears.
        /// </summary>
        public FormImportDwgOptions(ExternalCommandData commandData, string externalFile)
        {
            _commandData = commandData;
            _externalFile = externalFile;

            this.ShowIcon = false;

            InitializeComponent();

            this.Shown += FormImportDwgOptions_Shown;
            this.FormClosed += FormImportDwgOptions_FormClosed;
            this.StartPosition = FormStartPosition.CenterParent;
        }

        private void FormImportDwgOptions_Shown(object sender, EventArgs e)
        {
            GetClosedRevitFile(_commandData, _externalFile);

            // Clears the designer placeholder text "label1" once loading has finished.
            lbMessage.Text = "";
        }

        private void FormImportDwgOptions_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The external file is read only while the dialog is open.
            if (_externalDocument != null) _externalDocument.Close();
        }

        private void GetClosedRevitFile(ExternalCommandData commandData, string externalFilename)
        {

            var newDocOpened = false;

            // If the open fails, the error is shown and the grid stays empty.
            try
            {
                _externalDocument = commandData.Application.Application.OpenDocumentFile(externalFilename);

                newDocOpened = true;
            }
            catch (Exception ex)
            {
                TaskDialog.Show("LevelUp", ex.Message);
            }

            // Setup names are read only after a successful open; after a failed open
            // _externalDocument stays null.
            if (newDocOpened)
            {
                IList<string> predefinedSetupNames =
                     DWGExportOptions.GetPredefinedSetupNames(_externalDocument);


                LoadDWGPredefinedSetupNames(predefinedSetupNames);
            }
        }

        /// <summary>
        /// Adds one row per setup name: a check box set to true so that every setup is imported by
        /// default, the read-only original name, and an editable copy of that name as the proposed
        /// new name. The cells are added in the same order as the Import, PredefinedSetupName and
        /// NewSetupName columns, which buttonConfirm_Click reads by index.
        /// </summary>
        private void LoadDWGPredefinedSetupNames(IList<string> predefinedSetupNames)
        {


            foreach (var setupName in predefinedSetupNames)
            {
                DataGridViewRow row = new DataGridViewRow();

                var cell = new DataGridViewCheckBoxCell();

                cell.Value = true;

                row.Cells.Add(cell);


                var cell1 = new DataGridViewTextBoxCell();

                cell1.Value = setupName;

                row.Cells.Add(cell1);


                var cell2 = new DataGridViewTextBoxCell();

                cell2.Value = setupName;

                row.Cells.Add(cell2);


                dataGridView1.Rows.Add(row);


            }


        }



        private void buttonConfirm_Click(object sender, EventArgs e)
        {

            string predefinedSetupName, newSetupName;

            // The setups are written to the active document; the field _externalDocument holds the
            // external source file.
            var doc = _commandData.GetActiveDocument();


            // Revit changes must be made inside an open transaction, and one transaction for all
            // rows makes the whole batch commit or roll back together.
            Transaction trans1 = new Transaction(doc, "Export dwg option");

            trans1.Start();

            try
            {

                foreach(DataGridViewRow row in dataGridView1.Rows)
                {
                    // Unchecked rows are skipped, so only the setups marked for import are
                    // created.
                    if (ClassUtility.GetGridViewCellBool(row.Cells[0]))
                    {
                        predefinedSetupName = ClassUtility.GetGridViewCellText(row.Cells[1]);
                        newSetupName = ClassUtility.GetGridViewCellText(row.Cells[2]);

                        CreateDwgExportOption(predefinedSetupName, newSetupName, doc);
                    }
                }


                trans1.Commit();

            }
            catch(Exception ex)
            {
                // The error text goes to the message label, and the dialog stays open.
                trans1.RollBack();

                lbMessage.Text = ex.Message;
                // Setting DialogResult to None cancels the close that the button's OK DialogResult
                // would otherwise cause, so the user can correct a name and try again.
                DialogResult = DialogResult.None;

            }
        }

        /// <summary>
        /// Reads the options from the external file in _externalDocument and writes the new setting
        /// into the doc parameter.
        /// </summary>
        private void CreateDwgExportOption(string predefinedSetupName, string newSetupName, Document doc)
        {
            // Load default DWG export options
            DWGExportOptions dwgExportOptions =
                DWGExportOptions.GetPredefinedOptions(_externalDocument,
                    predefinedSetupName);


            // Use predefined export settings above to create a new setting
            ExportDWGSettings.Create(
                doc, newSetupName, dwgExportOptions);
        }

        protected override void Dispose(bool disposing)
        {


            if (disposing && (components != null))

            {

                components.Dispose();

            }

            base.Dispose(disposing);
        }




        /// <summary>
        /// Creates the controls in designer style; the order passed to AddRange fixes the column
        /// indices 0 to 2 that the row code depends on.
        /// </summary>
        private void InitializeComponent()
        {
            this.lbTitle = new Label();
            this.dataGridView1 = new DataGridView();
            this.Import = new DataGridViewCheckBoxColumn();
            this.PredefinedSetupName = new DataGridViewTextBoxColumn();
            this.NewSetupName = new DataGridViewTextBoxColumn();
            this.lbMessage = new Label();
            this.buttonConfirm = new Button();
            this.buttonCancel = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // lbTitle
            // 
            this.lbTitle.AutoSize = true;
            this.lbTitle.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lbTitle.Location = new Point(46, 63);
            this.lbTitle.Name = "lbTitle";
            this.lbTitle.Size = new Size(305, 20);
            this.lbTitle.TabIndex = 1;
            this.lbTitle.Text = "Make sure dwg export options are imported.";
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Columns.AddRange(new DataGridViewColumn[] {
            this.Import,
            this.PredefinedSetupName,
            this.NewSetupName});
            this.dataGridView1.Location = new Point(50, 111);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.RowTemplate.Height = 28;
            this.dataGridView1.Size = new Size(511, 217);
            this.dataGridView1.TabIndex = 2;
            // 
            // Import
            // 
            this.Import.HeaderText = "Import";
            this.Import.Name = "Import";
            // 
            // PredefinedSetupName
            // 
            this.PredefinedSetupName.HeaderText = "Predefined Setup Name";
            this.PredefinedSetupName.Name = "PredefinedSetupName";
            this.PredefinedSetupName.ReadOnly = true;
            this.PredefinedSetupName.Width = 200;
            // 
            // NewSetupName
            // 
            this.NewSetupName.HeaderText = "New Setup Name";
            this.NewSetupName.Name = "NewSetupName";
            this.NewSetupName.Width = 200;
            // 
            // lbMessage
            // 
            this.lbMessage.AutoSize = true;
            this.lbMessage.Location = new Point(27, 431);
            this.lbMessage.Name = "lbMessage";
            this.lbMessage.Size = new Size(51, 20);
            this.lbMessage.TabIndex = 3;
            this.lbMessage.Text = "label1";
            // 
            // buttonConfirm
            // 
            this.buttonConfirm.DialogResult = DialogResult.OK;
            this.buttonConfirm.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.buttonConfirm.Location = new Point(203, 370);
            this.buttonConfirm.Name = "buttonConfirm";
            this.buttonConfirm.Size = new Size(75, 37);
            this.buttonConfirm.TabIndex = 4;
            this.buttonConfirm.Text = "OK";
            this.buttonConfirm.UseVisualStyleBackColor = true;
            this.buttonConfirm.Click += new EventHandler(this.buttonConfirm_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.buttonCancel.Location = new Point(373, 370);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(75, 37);
            this.buttonCancel.TabIndex = 5;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // FormImportDwgOptions
            // 
            this.AutoScaleDimensions = new SizeF(9F, 20F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(596, 475);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonConfirm);
            this.Controls.Add(this.lbMessage);
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.lbTitle);
            this.Name = "FormImportDwgOptions";
            this.Text = "Dwg Options";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
