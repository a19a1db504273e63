/*
 * A dialog that opens another project file and lists its floor plan, ceiling plan and 3D view
 * templates. Picking a template in one of those lists puts it into the "Templates to Import" list,
 * which keeps at most one entry per view type. The import button gathers the element ids of those
 * entries into ElementIds, closes the source document and returns OK. CopyTheTemplates copies such
 * ids from the source document into the active one inside a transaction.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
namespace Talnelia.Revit.LevelUp
{
	public class FormImportTemplates : Form
	{
		private Document _Document;
		private ListBox lstTemplates3D;
		private Label lblTemplates3D;
		private ListBox lstTemplatesCeilingPlans;
		private Label lblTemplatesCeilingPlans;
		private ListBox lstTemplatesFloorPlans;
		private Label lblTemplatesFloorPlans;
		private ListBox lstViewsWithTemplates;
		private Button cmdImport;
		private Label lblViewsWithTemplates;
		private Button cmdRemove;
		private List<ElementId> _IdsToCopy = new List<ElementId>();
		private Document _CurrentDoc = null;
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// The active document is captured first. InitializeComponent must run before
		/// InitializeNonUIAttributes, because filling the lists needs the ListBox controls to
		/// exist.
		/// </summary>
		public FormImportTemplates(ClassMain RevitObject, ExternalCommandData commandData, string fileName)
		{
			_CurrentDoc = commandData.GetActiveDocument();
			InitializeComponent();
			this.InitializeNonUIAttributes(RevitObject, commandData, fileName);
			this.Icon = new System.Drawing.Icon(TheApp.GetEmbeddedStream("app.ico"));
		}
		private void InitializeNonUIAttributes(ClassMain RevitObject, ExternalCommandData commandData, string fileName)
		{
			// The source project stays open in _Document until cmdImport_Click closes it.
			_Document = commandData.Application.Application.OpenDocumentFile(fileName);
			FillTheList<ViewPlan>(RevitObject, _Document, lstTemplatesFloorPlans);
			// Uses the same ViewPlan type as the floor plan list; only the true isCeilingPlan flag
			// passed to GetViewTemplates differs.
			FillTheList<ViewPlan>(RevitObject, _Document, lstTemplatesCeilingPlans, true);
			FillTheList<View3D>(RevitObject, _Document, lstTemplates3D);
		}
		private void FillTheList<T>(ClassMain RevitObject, Document theDocument, ListBox theList, bool isCeilingPlan=false) where T : Autodesk.Revit.DB.View
		{
			List<T> theTemplates = RevitObject.GetViewTemplates<T>(theDocument, isCeilingPlan);
			NameAndIdForList theItem = null;
			// The list is cleared first, so a null template list leaves it empty. Templates for
			// which ViewForList returns null are skipped.
			theList.Items.Clear();
			if (theTemplates != null)
			{
				foreach (T ThisView in theTemplates)
				{
					theItem = ClassUtility.ViewForList<T>(ThisView);
					if (theItem != null) theList.Items.Add(theItem);
				}
			}
		}
		/// <summary>
		/// Only NameAndIdForList_Extended entries add ids, so the caller gets one id per view type
		/// that was picked.
		/// </summary>
		private void cmdImport_Click(object sender, EventArgs e)
		{
			NameAndIdForList theItem = null;
			_IdsToCopy.Clear();
			foreach (object theObj in lstViewsWithTemplates.Items)
			{
				if ((theObj != null) && (theObj is NameAndIdForList_Extended))
				{
					theItem = theObj as NameAndIdForList_Extended;
					_IdsToCopy.Add(theItem.Id);
				}
			}
			_Document.Close();
			DialogResult = DialogResult.OK;
			Close();
		}
		/// <summary>
		/// Returns false if the transaction does not start or the copy throws. On an exception the
		/// transaction is rolled back and the message is shown.
		/// </summary>
		private bool CopyTheTemplates()
		{
			bool Success = false;
			using (Transaction trans = new Transaction(_CurrentDoc, "Copy Templates from Another Project"))
			{
				if (trans.Start()==TransactionStatus.Started)
				{
					try
					{
						ElementTransformUtils.CopyElements(
							_Document, _IdsToCopy, _CurrentDoc,
							null, new CopyPasteOptions());
						trans.Commit();
						Success = true;
					}
					catch (Exception ex)
					{
						trans.RollBack();
						TaskDialog.Show("Error Copying Templates", ex.Message);
					}
				}
			}
			return Success;
		}
		public List<ElementId> ElementIds
		{
			get
			{
				return _IdsToCopy;
			}
		}
		public Document Document
		{
			get
			{
				return _Document;
			}
		}
		private void lstTemplatesFloorPlans_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.AddSelectionsToViewList(lstTemplatesFloorPlans.SelectedItem,ViewType.FloorPlan);
		}

		private void lstTemplatesCeilingPlans_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.AddSelectionsToViewList(lstTemplatesCeilingPlans.SelectedItem, ViewType.CeilingPlan);
		}

		private void lstTemplates3d_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.AddSelectionsToViewList(lstTemplates3D.SelectedItem, ViewType.ThreeD);
		}
		/// <summary>
		/// Replaces an existing entry of the same view type in place, or else appends. For example,
		/// picking floor template A and then B leaves only B, at A's old index. A null or unwrapped
		/// selection changes nothing, but the import button state is still refreshed.
		/// </summary>
		private void AddSelectionsToViewList(object selectedItem, ViewType type)
		{
			bool Found = false;
			int i = 0;
			// When the loop ends, i is either the matching index or equal to Count.
			while ((i < lstViewsWithTemplates.Items.Count) && !Found)
			{
				Found = this.CheckItemInList(type, lstViewsWithTemplates.Items[i]);
				if (!Found) i++;
			}
			NameAndIdForList selected = NameAndIdForList_WrapAnObject(selectedItem);
			if (selected != null)
			{
				if (Found)
				{
					lstViewsWithTemplates.Items[i] = new NameAndIdForList_Extended(selected, type);
				}
				else
				{
					lstViewsWithTemplates.Items.Add(new NameAndIdForList_Extended(selected, type));
				}
			}
			cmdImport.Enabled = (lstViewsWithTemplates.Items.Count > 0);
		}

		private NameAndIdForList NameAndIdForList_WrapAnObject(object selectedItem)
		{
			if ((selectedItem != null) && (selectedItem is NameAndIdForList))
			{
				return selectedItem as NameAndIdForList;
			}
			else return null;
		}

		/// <summary>
		/// True only for extended entries whose view type equals type.
		/// </summary>
		private bool CheckItemInList(ViewType type, object possibleMatch)
		{
			if ((possibleMatch != null) && (possibleMatch is NameAndIdForList_Extended))
			{
				NameAndIdForList_Extended TheConverted = possibleMatch as NameAndIdForList_Extended;
				return ((TheConverted != null) && (TheConverted.TypeOfView == type));
			}
			else return false;
		}

		private void cmdRemove_Click(object sender, EventArgs e)
		{
			// SelectedIndex is -1 when nothing is selected, so nothing is removed.
			if ((lstViewsWithTemplates.SelectedIndex >= 0) && 
				(lstViewsWithTemplates.Items!=null) && 
				(lstViewsWithTemplates.Items.Count>lstViewsWithTemplates.SelectedIndex))
			{
				lstViewsWithTemplates.Items.RemoveAt(lstViewsWithTemplates.SelectedIndex);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormImportTemplates));
			this.lstTemplates3D = new System.Windows.Forms.ListBox();
			this.lblTemplates3D = new System.Windows.Forms.Label();
			this.lstTemplatesCeilingPlans = new System.Windows.Forms.ListBox();
			this.lblTemplatesCeilingPlans = new System.Windows.Forms.Label();
			this.lstTemplatesFloorPlans = new System.Windows.Forms.ListBox();
			this.lblTemplatesFloorPlans = new System.Windows.Forms.Label();
			this.lstViewsWithTemplates = new System.Windows.Forms.ListBox();
			this.cmdImport = new System.Windows.Forms.Button();
			this.lblViewsWithTemplates = new System.Windows.Forms.Label();
			this.cmdRemove = new System.Windows.Forms.Button();
			this.SuspendLayout();

			this.lstTemplates3D.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lstTemplates3D.FormattingEnabled = true;
			this.lstTemplates3D.ItemHeight = 20;
			this.lstTemplates3D.Location = new System.Drawing.Point(15, 370);
			this.lstTemplates3D.Name = "lstTemplates3D";
			this.lstTemplates3D.Size = new System.Drawing.Size(358, 104);
			this.lstTemplates3D.TabIndex = 18;
			this.lstTemplates3D.SelectedIndexChanged += new System.EventHandler(this.lstTemplates3d_SelectedIndexChanged);

			this.lblTemplates3D.AutoSize = true;
			this.lblTemplates3D.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblTemplates3D.Location = new System.Drawing.Point(11, 342);
			this.lblTemplates3D.Name = "lblTemplates3D";
			this.lblTemplates3D.Size = new System.Drawing.Size(202, 20);
			this.lblTemplates3D.TabIndex = 17;
			this.lblTemplates3D.Text = "3D View Templates";

			this.lstTemplatesCeilingPlans.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lstTemplatesCeilingPlans.FormattingEnabled = true;
			this.lstTemplatesCeilingPlans.ItemHeight = 20;
			this.lstTemplatesCeilingPlans.Location = new System.Drawing.Point(15, 211);
			this.lstTemplatesCeilingPlans.Name = "lstTemplatesCeilingPlans";
			this.lstTemplatesCeilingPlans.Size = new System.Drawing.Size(358, 104);
			this.lstTemplatesCeilingPlans.TabIndex = 16;
			this.lstTemplatesCeilingPlans.SelectedIndexChanged += new System.EventHandler(this.lstTemplatesCeilingPlans_SelectedIndexChanged);

			this.lblTemplatesCeilingPlans.AutoSize = true;
			this.lblTemplatesCeilingPlans.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblTemplatesCeilingPlans.Location = new System.Drawing.Point(11, 183);
			this.lblTemplatesCeilingPlans.Name = "lblTemplatesCeilingPlans";
			this.lblTemplatesCeilingPlans.Size = new System.Drawing.Size(230, 20);
			this.lblTemplatesCeilingPlans.TabIndex = 15;
			this.lblTemplatesCeilingPlans.Text = "Ceiling Plan View Templates";

			this.lstTemplatesFloorPlans.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lstTemplatesFloorPlans.FormattingEnabled = true;
			this.lstTemplatesFloorPlans.ItemHeight = 20;
			this.lstTemplatesFloorPlans.Location = new System.Drawing.Point(15, 49);
			this.lstTemplatesFloorPlans.Name = "lstTemplatesFloorPlans";
			this.lstTemplatesFloorPlans.Size = new System.Drawing.Size(358, 104);
			this.lstTemplatesFloorPlans.TabIndex = 14;
			this.lstTemplatesFloorPlans.SelectedIndexChanged += new System.EventHandler(this.lstTemplatesFloorPlans_SelectedIndexChanged);

			this.lblTemplatesFloorPlans.AutoSize = true;
			this.lblTemplatesFloorPlans.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblTemplatesFloorPlans.Location = new System.Drawing.Point(11, 21);
			this.lblTemplatesFloorPlans.Name = "lblTemplatesFloorPlans";
			this.lblTemplatesFloorPlans.Size = new System.Drawing.Size(254, 20);
			this.lblTemplatesFloorPlans.TabIndex = 13;
			this.lblTemplatesFloorPlans.Text = "Floor Plan View Templates";

			this.lstViewsWithTemplates.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lstViewsWithTemplates.FormattingEnabled = true;
			this.lstViewsWithTemplates.ItemHeight = 20;
			this.lstViewsWithTemplates.Location = new System.Drawing.Point(500, 199);
			this.lstViewsWithTemplates.Name = "lstViewsWithTemplates";
			this.lstViewsWithTemplates.Size = new System.Drawing.Size(358, 144);
			this.lstViewsWithTemplates.TabIndex = 19;

			this.cmdImport.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdImport.Location = new System.Drawing.Point(504, 428);
			this.cmdImport.Name = "cmdImport";
			this.cmdImport.Size = new System.Drawing.Size(128, 62);
			this.cmdImport.TabIndex = 20;
			this.cmdImport.Text = "Copy Templates from Another Project";
			this.cmdImport.UseVisualStyleBackColor = true;
			this.cmdImport.Click += new System.EventHandler(this.cmdImport_Click);

			this.lblViewsWithTemplates.AutoSize = true;
			this.lblViewsWithTemplates.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblViewsWithTemplates.Location = new System.Drawing.Point(500, 156);
			this.lblViewsWithTemplates.Name = "lblViewsWithTemplates";
			this.lblViewsWithTemplates.Size = new System.Drawing.Size(208, 20);
			this.lblViewsWithTemplates.TabIndex = 21;
			this.lblViewsWithTemplates.Text = "Templates to Import";

			this.cmdRemove.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdRemove.Location = new System.Drawing.Point(398, 241);
			this.cmdRemove.Name = "cmdRemove";
			this.cmdRemove.Size = new System.Drawing.Size(75, 41);
			this.cmdRemove.TabIndex = 22;
			this.cmdRemove.Text = "Remove";
			this.cmdRemove.UseVisualStyleBackColor = true;
			this.cmdRemove.Click += new System.EventHandler(this.cmdRemove_Click);

			this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(884, 511);
			this.Controls.Add(this.cmdRemove);
			this.Controls.Add(this.lblViewsWithTemplates);
			this.Controls.Add(this.cmdImport);
			this.Controls.Add(this.lstViewsWithTemplates);
			this.Controls.Add(this.lstTemplates3D);
			this.Controls.Add(this.lblTemplates3D);
			this.Controls.Add(this.lstTemplatesCeilingPlans);
			this.Controls.Add(this.lblTemplatesCeilingPlans);
			this.Controls.Add(this.lstTemplatesFloorPlans);
			this.Controls.Add(this.lblTemplatesFloorPlans);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "FormImportTemplates";
			this.Text = "Import View Templates";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}

	/// <summary>
	/// A list entry that copies the Id and Name of a picked template and adds the view type it was
	/// picked for. AddSelectionsToViewList uses that view type to find the entry it should replace.
	/// </summary>
	class NameAndIdForList_Extended : NameAndIdForList
	{
		private ViewType _TypeOfView;
		public NameAndIdForList_Extended(NameAndIdForList original, ViewType type) : base(original.Id, original.Name)
		{
			_TypeOfView = type;
		}
		public ViewType TypeOfView
		{
			get
			{
				return _TypeOfView;
			}
		}
	}
}
