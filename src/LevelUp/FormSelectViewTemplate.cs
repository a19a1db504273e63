/*
 * A modal WinForms dialog that lists the Revit view templates of one view type in a drop-down
 * list, with an empty entry added at the end. Picking an entry closes the dialog with OK, and the
 * caller then reads the choice through SelectedViewTemplate. The myIsRefresh flag stops the
 * selection handler from closing the form while the list is being filled. The flag is set during
 * construction and cleared when the form is first shown. The load button copies chosen elements
 * from another project file into the active document and then rebuilds the list.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using View = Autodesk.Revit.DB.View;

namespace Talnelia.Revit.LevelUp
{
    public class FormSelectViewTemplate : Form
    {
        #region Fields
        private System.Type myViewType = null;
        private ClassMain myRevitObject;
        private ExternalCommandData myCommandData;
        /// <summary>
        /// Passed to GetViewTemplates and used by SetName to choose between the ceiling-plan and
        /// floor-plan labels.
        /// </summary>
        private bool myIsCeilingViews = false; // chi dung cho ViewPlan
        /// <summary>
        /// While true, selection changes made by code are ignored, so only a user's pick closes the
        /// dialog.
        /// </summary>
        private bool myIsRefresh = false;

        /// <summary>
        /// Id of the template to preselect. InvalidElementId selects the trailing empty entry, and
        /// null leaves nothing selected.
        /// </summary>
        private ElementId myPreviousSelected;

        private System.ComponentModel.IContainer components = null;
        private Label lblName;
        private Button buttonLoad;
        private ComboBox cboViewTemplate;
        private Button buttonCancel;
        private Label lblMessage;
        #endregion Fields

        #region Constructor
        public FormSelectViewTemplate(System.Type viewType,
            ClassMain revitObject,
            ExternalCommandData commandData,
            ElementId previousSelected,
            bool isCeilingView = false)
        {
            myPreviousSelected = previousSelected;

            myViewType = viewType;
            // The flag is raised before InitializeComponent and RefreshList so that binding and
            // preselection do not fire the closing handler. It stays raised until Shown.
            myIsRefresh = true;
            myIsCeilingViews = isCeilingView;
            myRevitObject = revitObject;
            myCommandData = commandData;
            InitializeComponent();

            RefreshList();

            SetName();

            Shown += FormSelectViewTemplate_Shown;
        }

        private void FormSelectViewTemplate_Shown(object sender, EventArgs e)
        {
            // From this point on, every change of selection closes the form.
            myIsRefresh = false;

            Icon = new Icon(TheApp.GetEmbeddedStream(Const.REDSTAR_ICON));
        }
        #endregion Constructor

        #region Public Method

        /// <summary>
        /// Trả về view template đang chọn, nếu không có trả null
        /// </summary>
        public View SelectedViewTemplate()
        {
            // ValueMember is bound to TheView, so the trailing empty entry yields null here as
            // well.
            return cboViewTemplate.SelectedValue as View;
        }
        #endregion Public Method

        #region Private Method
        private void SetName()
        {
            // Any type other than ViewPlan or View3D falls through to the section label.
            if (myViewType == typeof(ViewPlan))
            {
                if (myIsCeilingViews)
                {
                    lblName.Text = Const.CEILING_PLAN_NAME;
                }
                else
                {
                    lblName.Text = Const.PLAN_NAME;
                }
            }
            else if (myViewType == typeof(View3D))
            {
                lblName.Text = Const.VIEW_3D;
            }
            else
            {
                lblName.Text = Const.VIEW_SECTION;
            }

            lblMessage.Text = "";
        }

        private void RefreshWithType<T>() where T : View
        {

            List<ViewWrapper> viewWra = new List<ViewWrapper>();

            List<T> availViews = myRevitObject.GetViewTemplates<T>(myIsCeilingViews);

            foreach (var item in availViews)
            {

                object t = item;

                if (t is View)
                {

                    View theView = t as View;

                    viewWra.Add(new ViewWrapper(theView));
                }
            }
            // The list always ends with an empty wrapper, so it holds at least one item even when
            // the project has no templates.
            viewWra.Add(new ViewWrapper(null));

            // Setting DataSource and SelectedIndex can raise SelectedIndexChanged. The flag must
            // be up first, and the caller is responsible for lowering it again.
            myIsRefresh = true;

            cboViewTemplate.DataSource = viewWra;
            cboViewTemplate.DisplayMember = "Display";
            cboViewTemplate.ValueMember = "TheView";

            cboViewTemplate.SelectedIndex = FindPreviousIndex(viewWra);
        }

        private int FindPreviousIndex(List<ViewWrapper> viewWrappers)
        {
            if (viewWrappers == null) return -1;

            if (myPreviousSelected == null) return -1;

            // For example, with three templates and a previous id of InvalidElementId, this
            // returns 3, the empty entry. An id that matches nothing returns -1, which clears the
            // selection.
            return viewWrappers.FindIndex(vw => vw.TheView == null
                                           ? myPreviousSelected == ElementId.InvalidElementId
                                           : vw.TheView.Id == myPreviousSelected);
        }

        /// <summary>
        ///  Làm mới hiển thị view template trong combo-box theo tên kiểu
        ///  kiểu (type)  view là: ViewPlan, View3D
        /// </summary>
        private void RefreshList()
        {
            // Only View3D and ViewPlan load a list. Any other type leaves the combo box without a
            // data source.
            switch (myViewType.Name)
            {
                case nameof(View3D):

                    RefreshWithType<View3D>();

                    break;
                case nameof(ViewPlan):

                    RefreshWithType<ViewPlan>();

                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Khôi phục trạng thái của form khi có phát sinh thay đổi các
        /// thông số cần xử lý
        /// </summary>
        private void RefreshFormStatus()
        {
            myIsRefresh = true;

            // The old binding is cleared before RefreshList binds the new wrapper list.
            cboViewTemplate.DataSource = null;

            RefreshList();

            // The flag is lowered after the rebuild so that later picks by the user still close
            // the dialog.
            myIsRefresh = false;
        }

        /// <summary>
        /// Load các view từ project
        /// </summary>
        void ButtonLoad_Click(Object sender, EventArgs e)
        {
            string projectPath = ClassUtility.SelectProject();

            // An empty path skips the whole import.
            if (projectPath != "")
            {

                FormImportTemplates theDlg = new FormImportTemplates(myRevitObject,
                                                    myCommandData,
                                                    projectPath);

                theDlg.StartPosition = FormStartPosition.CenterParent; //xuất hiện ở giữa form cha

                if (theDlg.ShowDialog() == DialogResult.OK)
                {
                    // The source project is opened only after the user confirms the import dialog.
                    // It is closed below whether or not the copy succeeds.
                    Document sourceDoc = myCommandData.Application.Application.OpenDocumentFile(projectPath);

                    Document doc = this.myCommandData.GetActiveDocument();

                    bool isSucceeded = false;
                    Transaction setTransaction = new Transaction(doc, "download templates");

                    if (setTransaction.Start() == TransactionStatus.Started)
                    {
                        try
                        {

                            // Copies the element ids chosen in the import dialog with no
                            // transform. Any exception rolls the transaction back and is reported
                            // to the user.
                            ElementTransformUtils.CopyElements(sourceDoc,
                                theDlg.ElementIds,
                                doc,
                                null, //transform
                                new CopyPasteOptions()
                            );

                            setTransaction.Commit();
                            isSucceeded = true;
                        }
                        catch (Exception ex)
                        {
                            setTransaction.RollBack();

                            TaskDialog.Show("Error occurred", ex.Message);
                        }
                    }

                    setTransaction.Dispose();
                    sourceDoc.Close();

                    // isSucceeded is also false when the transaction failed to start, so that case
                    // shows the error message too.
                    if (isSucceeded)
                    {
                        RefreshFormStatus();
                        lblMessage.Text = "Download successfully, ready to close.";
                    }
                    else
                    {
                        lblMessage.Text = "There was an error while downloading";

                    }
                }
                // The import dialog is disposed whether the user confirmed it or not.
                theDlg.Dispose();
            }
        }

        private void RadioType_CheckedChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Xử lý sự kiện khi thay đổi lựa chọn trong combo box 
        /// </summary>
        private void combViewTemplate_SelectedIndexChanged(Object sender, EventArgs e)
        {
            if (myIsRefresh) return;

            // The modal loop ends with OK, and the caller reads the pick through
            // SelectedViewTemplate.
            DialogResult = DialogResult.OK;

            Close();
        }


        /// <summary>
        /// The designer sets DialogResult.Cancel on this button, so a click closes the modal form
        /// without any code here.
        /// </summary>
        private void ButtonCancel_Click(Object sender, EventArgs e)
        {

        }
        #endregion Private Method

        #region Designer
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The icon loaded here from resources is replaced in the Shown handler by the embedded
        /// icon stream.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormSelectViewTemplate));
            this.lblName = new Label();
            this.buttonLoad = new Button();
            this.cboViewTemplate = new ComboBox();
            this.buttonCancel = new Button();
            this.lblMessage = new Label();
            this.SuspendLayout();
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblName.Location = new System.Drawing.Point(50, 42);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(57, 20);
            this.lblName.TabIndex = 1;
            this.lblName.Text = "label";
            // 
            // buttonLoad
            // 
            this.buttonLoad.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.buttonLoad.Location = new System.Drawing.Point(50, 179);
            this.buttonLoad.Name = "buttonLoad";
            this.buttonLoad.Size = new System.Drawing.Size(148, 59);
            this.buttonLoad.TabIndex = 2;
            this.buttonLoad.Text = "Load from project...";
            this.buttonLoad.UseVisualStyleBackColor = true;
            this.buttonLoad.Click += new EventHandler(this.ButtonLoad_Click);
            // 
            // cboViewTemplate
            // 
            this.cboViewTemplate.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboViewTemplate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.cboViewTemplate.FormattingEnabled = true;
            this.cboViewTemplate.Location = new System.Drawing.Point(50, 93);
            this.cboViewTemplate.Name = "cboViewTemplate";
            this.cboViewTemplate.Size = new System.Drawing.Size(382, 28);
            this.cboViewTemplate.TabIndex = 3;
            this.cboViewTemplate.SelectedIndexChanged += new EventHandler(this.combViewTemplate_SelectedIndexChanged);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.buttonCancel.Location = new System.Drawing.Point(284, 179);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(148, 59);
            this.buttonCancel.TabIndex = 4;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new EventHandler(this.ButtonCancel_Click);
            // 
            // lblMessage
            // 
            this.lblMessage.AutoSize = true;
            this.lblMessage.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblMessage.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(64)))), ((int)(((byte)(0)))));
            this.lblMessage.Location = new System.Drawing.Point(50, 261);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(57, 20);
            this.lblMessage.TabIndex = 5;
            this.lblMessage.Text = "label";
            // 
            // FormSelectViewTemplate
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(486, 299);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.cboViewTemplate);
            this.Controls.Add(this.buttonLoad);
            this.Controls.Add(this.lblName);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormSelectViewTemplate";
            this.Text = "Select View Template";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion Designer

    }
}
