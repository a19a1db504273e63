/*
 * Edits the prefix and contractor-type abbreviation used in new view names, which are saved and
 * read through TheApp.WriteRegistry and TheApp.ReadRegistry. The constructor fills the combo box
 * from ContractorTypes, loads the saved pair and selects the row that matches it. OK writes both
 * values back. Other code can read the same pair through the static GetNamingConvention without
 * showing the form.
 */
using System;
using System.Windows.Forms;

namespace Talnelia.Revit.LevelUp
{
    /// <summary>
    /// Lets the user set the prefix and the contractor type that new view names carry; both are
    /// kept in the registry, so the next run starts with them.
    /// </summary>
    public class FormCustomizeViewNaming : Form
    {
        private const string PrefixKey = "ViewNamingPrefix";
        private const string ContractorTypeKey = "ViewNamingContractorType";
        private const string DefaultPrefix = "_U_";

        /// <summary>
        /// Each contractor type and the abbreviation that view names carry; the first is none.
        /// </summary>
        private static readonly string[,] ContractorTypes =
        {
            { "None", "" },
            { "Mechanical", "_M" },
            { "Electrical", "_E" },
            { "Plumbing", "_P" },
            { "Fire Protection", "_FP" },
        };

        private System.Windows.Forms.Label labelPrefix;
        private System.Windows.Forms.TextBox textBoxPrefix;
        private System.Windows.Forms.Label labelContractorType;
        private System.Windows.Forms.ComboBox comboBoxContractorType;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.ComponentModel.IContainer components = null;

        public FormCustomizeViewNaming()
        {
            InitializeComponent();

            // Row i of the combo box is row i of ContractorTypes, so SelectedIndex also works as
            // the array row in ContractorTypeSelected; sorting the combo box or adding items in
            // another order would break that link.
            for (int i = 0; i < ContractorTypes.GetLength(0); i++)
            {
                comboBoxContractorType.Items.Add(ContractorTypes[i, 0]);
            }

            string prefix = "";
            string contractorType = "";
            GetNamingConvention(ref prefix, ref contractorType);
            textBoxPrefix.Text = prefix;
            // Row 0 ("None", "") is the fallback: a saved abbreviation that matches no row leaves
            // it selected. The loop compares column 1, the abbreviation, because that is what OK
            // saves; for example, a saved "_E" selects row 2, Electrical.
            comboBoxContractorType.SelectedIndex = 0;
            for (int i = 0; i < ContractorTypes.GetLength(0); i++)
            {
                if (ContractorTypes[i, 1] == contractorType)
                {
                    comboBoxContractorType.SelectedIndex = i;
                }
            }
        }

        public string Prefix
        {
            get { return textBoxPrefix.Text; }
        }

        /// <summary>
        /// The abbreviation of the chosen contractor type, or "" for none.
        /// </summary>
        public string ContractorTypeSelected
        {
            // This relies on the constructor always selecting a row, since an index of -1 would
            // throw. The DropDownList style stops typed text from clearing the selection.
            get { return ContractorTypes[comboBoxContractorType.SelectedIndex, 1]; }
        }

        /// <summary>
        /// Reads the saved prefix and contractor type abbreviation.
        /// </summary>
        public static void GetNamingConvention(ref string prefix, ref string contractorType)
        {
            prefix = TheApp.ReadRegistry(PrefixKey, DefaultPrefix);
            contractorType = TheApp.ReadRegistry(ContractorTypeKey, "");
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // This runs before the dialog closes, because buttonOK's DialogResult is OK; Cancel
            // saves nothing. The abbreviation is stored, not the display name, and the constructor
            // matches on exactly that.
            TheApp.WriteRegistry(PrefixKey, Prefix);
            TheApp.WriteRegistry(ContractorTypeKey, ContractorTypeSelected);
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
            labelPrefix = new System.Windows.Forms.Label();
            textBoxPrefix = new System.Windows.Forms.TextBox();
            labelContractorType = new System.Windows.Forms.Label();
            comboBoxContractorType = new System.Windows.Forms.ComboBox();
            buttonOK = new System.Windows.Forms.Button();
            buttonCancel = new System.Windows.Forms.Button();
            SuspendLayout();
            // 
            // labelPrefix
            // 
            labelPrefix.AutoSize = true;
            labelPrefix.Location = new System.Drawing.Point(24, 28);
            labelPrefix.Name = "labelPrefix";
            labelPrefix.TabIndex = 0;
            labelPrefix.Text = "View name prefix:";
            // 
            // textBoxPrefix
            // 
            textBoxPrefix.Location = new System.Drawing.Point(200, 25);
            textBoxPrefix.Name = "textBoxPrefix";
            textBoxPrefix.Size = new System.Drawing.Size(200, 26);
            textBoxPrefix.TabIndex = 1;
            // 
            // labelContractorType
            // 
            labelContractorType.AutoSize = true;
            labelContractorType.Location = new System.Drawing.Point(24, 76);
            labelContractorType.Name = "labelContractorType";
            labelContractorType.TabIndex = 2;
            labelContractorType.Text = "Contractor type:";
            // 
            // comboBoxContractorType
            // 
            comboBoxContractorType.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxContractorType.Location = new System.Drawing.Point(200, 73);
            comboBoxContractorType.Name = "comboBoxContractorType";
            comboBoxContractorType.Size = new System.Drawing.Size(200, 28);
            comboBoxContractorType.TabIndex = 3;
            // 
            // buttonOK
            // 
            buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            buttonOK.Location = new System.Drawing.Point(186, 130);
            buttonOK.Name = "buttonOK";
            buttonOK.Size = new System.Drawing.Size(99, 35);
            buttonOK.TabIndex = 4;
            buttonOK.Text = "OK";
            buttonOK.UseVisualStyleBackColor = true;
            buttonOK.Click += new System.EventHandler(buttonOK_Click);
            // 
            // buttonCancel
            // 
            buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            buttonCancel.Location = new System.Drawing.Point(301, 130);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new System.Drawing.Size(99, 35);
            buttonCancel.TabIndex = 5;
            buttonCancel.Text = "Cancel";
            buttonCancel.UseVisualStyleBackColor = true;
            // 
            // FormCustomizeViewNaming
            // 
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(430, 185);
            Controls.Add(buttonCancel);
            Controls.Add(buttonOK);
            Controls.Add(comboBoxContractorType);
            Controls.Add(labelContractorType);
            Controls.Add(textBoxPrefix);
            Controls.Add(labelPrefix);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FormCustomizeViewNaming";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Customize View Naming";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
