/*
 * Shows a read-only preview of the views to be created for the chosen levels, so the user can
 * confirm before anything is made. The constructor adds two grid rows for each LevelSelection. The
 * first row holds the level name, the 3D view name, "3D" and the 3D template. The second row
 * leaves the first cell blank and lists either the ceiling or the floor plan view, chosen by
 * IsCeilingView. View names come from ClassMain's naming methods, and FillInTemplateCell fills
 * each template cell. The Create Views and Cancel buttons close the dialog with OK or Cancel for
 * the caller to read.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Autodesk.Revit.UI;
using Autodesk.Revit.DB;

namespace Talnelia.Revit.LevelUp
{
    public class FormCreateViewSummary : System.Windows.Forms.Form
    {
        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button buttonAccept;
        private System.Windows.Forms.Button buttonCancel;
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column1;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column2;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column3;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column4;

        //----------------------------------------------------------------------------------
        // FormCreateViewSummary - Constructor method for the form, accepting the list of selected levels
        //----------------------------------------------------------------------------------
        public FormCreateViewSummary(ClassMain revitObject, List<LevelSelection> selectedLevels,
            NameAndIdForList floorPlanTemplate, NameAndIdForList ceilingPlanTemplate,
            NameAndIdForList view3DTemplate, string viewNamePrefix, string contractorTypeCode)
        {
            // The four grid columns must exist before rows are added, because each row's cells are
            // matched to the columns by position.
            InitializeComponent();
            DataGridViewTextBoxCell _newCell;
            DataGridViewRow _newRow;

            // For level A with IsCeilingView true and level B without it, the grid reads A 3D, A
            // Ceiling, B 3D, B Floor; an empty list leaves the grid empty.
            foreach (LevelSelection oneLevel in selectedLevels)
            {
                // 3D View
                _newRow = new DataGridViewRow();
                _newCell = new DataGridViewTextBoxCell();
                _newCell.Value = oneLevel.TheLevel.Name;
                _newRow.Cells.Add(_newCell);
                _newCell = new DataGridViewTextBoxCell();
                _newCell.Value = revitObject.GetLevelView3DName(oneLevel.TheLevel.Name);
                _newRow.Cells.Add(_newCell);
                _newCell = new DataGridViewTextBoxCell();
                _newCell.Value = "3D";
                _newRow.Cells.Add(_newCell);
                _newCell = new DataGridViewTextBoxCell();
                FillInTemplateCell(ref _newCell, view3DTemplate);
                _newRow.Cells.Add(_newCell);
                dataGridView1.Rows.Add(_newRow);

                // Second Row
                _newRow = new DataGridViewRow();
                // The blank first cell keeps this row's view name, type and template in the same
                // columns as the 3D row above it.
                _newCell = new DataGridViewTextBoxCell();
                _newCell.Value = "";
                _newRow.Cells.Add(_newCell);
                // Each level gets exactly one plan view in the preview, ceiling or floor, never
                // both.
                if (oneLevel.IsCeilingView)
                {
                    _newCell = new DataGridViewTextBoxCell();
                    _newCell.Value = revitObject.GetLevelCeilingViewName(oneLevel.TheLevel.Name);
                    _newRow.Cells.Add(_newCell);
                    _newCell = new DataGridViewTextBoxCell();
                    _newCell.Value = "Ceiling";
                    _newRow.Cells.Add(_newCell);
                    _newCell = new DataGridViewTextBoxCell();
                    FillInTemplateCell(ref _newCell, ceilingPlanTemplate);
                    _newRow.Cells.Add(_newCell);
                }
                else
                {
                    _newCell = new DataGridViewTextBoxCell();
                    _newCell.Value = revitObject.GetLevelFloorPlanViewName(oneLevel.TheLevel.Name);
                    _newRow.Cells.Add(_newCell);
                    _newCell = new DataGridViewTextBoxCell();
                    _newCell.Value = "Floor";
                    _newRow.Cells.Add(_newCell);
                    _newCell = new DataGridViewTextBoxCell();
                    FillInTemplateCell(ref _newCell, floorPlanTemplate);
                    _newRow.Cells.Add(_newCell);
                }
                dataGridView1.Rows.Add(_newRow);
            }
        }

        //----------------------------------------------------------------------------------
        //  FillInTemplateCell  --  Provide warning color and text if the template
        //                              is not defined
        //----------------------------------------------------------------------------------
        private void FillInTemplateCell(ref DataGridViewTextBoxCell cell, NameAndIdForList template)
        {
            // A null template means none was chosen. The cell then shows "not specified" on orange
            // instead of the template name on white, so the gap stands out before the user
            // accepts.
            if (template != null)
            {
                cell.Value = template.Name;
                cell.Style.BackColor = System.Drawing.Color.White;
                return;
            }

            cell.Value = "not specified";
            cell.Style.BackColor = System.Drawing.Color.Orange;
            return;

        } // Private function FillInTemplateCell


        // buttonAccept_Click - Button Click Event Handler
        private void buttonAccept_Click(object sender, EventArgs e)
        {
        } // End of buttonAccept_Click

        // Method to clean up resources when the form is disposed
        protected override void Dispose(bool disposing)
        {
            // components starts as null and is disposed only once it has been assigned.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            // Base disposal also releases the grid, label and buttons held in Controls.
            base.Dispose(disposing);
        } // End of Dispose

        //----------------------------------------------------------------------------------
        // InitializeComponent - Sets the elements for the form
        //----------------------------------------------------------------------------------
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormCreateViewSummary));
            dataGridView1 = new System.Windows.Forms.DataGridView();
            label1 = new System.Windows.Forms.Label();
            buttonAccept = new System.Windows.Forms.Button();
            buttonCancel = new System.Windows.Forms.Button();
            Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            Column3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            Column4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)dataGridView1).BeginInit();
            SuspendLayout();
            // 
            // dataGridView1
            // 
            dataGridView1.AllowUserToAddRows = false;
            dataGridView1.AllowUserToDeleteRows = false;
            dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { Column1, Column2, Column3, Column4 });
            dataGridView1.Location = new System.Drawing.Point(36, 57);
            dataGridView1.Name = "dataGridView1";
            dataGridView1.ReadOnly = true;
            dataGridView1.RowHeadersVisible = false;
            dataGridView1.RowTemplate.Height = 28;
            dataGridView1.Size = new System.Drawing.Size(985, 280);
            dataGridView1.TabIndex = 0;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(66, 373);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(199, 20);
            label1.TabIndex = 1;
            label1.Text = "Create the files shown above?";
            // 
            // buttonAccept
            // 
            buttonAccept.DialogResult = System.Windows.Forms.DialogResult.OK;
            buttonAccept.Location = new System.Drawing.Point(286, 432);
            buttonAccept.Name = "buttonAccept";
            buttonAccept.Size = new System.Drawing.Size(103, 34);
            buttonAccept.TabIndex = 2;
            buttonAccept.Text = "&Create Views";
            buttonAccept.UseVisualStyleBackColor = true;
            buttonAccept.Click += new System.EventHandler(buttonAccept_Click);
            // 
            // buttonCancel
            // 
            buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            buttonCancel.Location = new System.Drawing.Point(692, 432);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new System.Drawing.Size(103, 34);
            buttonCancel.TabIndex = 3;
            buttonCancel.Text = "Cancel";
            buttonCancel.UseVisualStyleBackColor = true;
            // 
            // Column1
            // 
            Column1.HeaderText = "View 1 Name";
            Column1.Name = "Column1";
            Column1.ReadOnly = true;
            Column1.Width = 180;
            // 
            // Column2
            // 
            Column2.HeaderText = "View1 Template";
            Column2.Name = "Column2";
            Column2.ReadOnly = true;
            Column2.Width = 300;
            // 
            // Column3
            // 
            Column3.HeaderText = "View2 Type";
            Column3.Name = "Column3";
            Column3.ReadOnly = true;
            Column3.Width = 150;
            // 
            // Column4
            // 
            Column4.HeaderText = "View2 Template";
            Column4.Name = "Column4";
            Column4.ReadOnly = true;
            Column4.Width = 350;
            // 
            // FormCreateViewSummary
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(1079, 501);
            Controls.Add(buttonCancel);
            Controls.Add(buttonAccept);
            Controls.Add(label1);
            Controls.Add(dataGridView1);
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            Name = "FormCreateViewSummary";
            Text = "Summary - Levelup";
            ((System.ComponentModel.ISupportInitialize)dataGridView1).EndInit();
            ResumeLayout(false);
            PerformLayout();

        } // End of InitializeComponent

    } // class FormCreateViewSummary
} // Namespace
