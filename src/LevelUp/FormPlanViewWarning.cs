/*
 * A warning dialog whose title, message, optional check box and optional link all come from the
 * constructor; OK and Cancel close it with their own DialogResult.
 */
using System;
using System.Windows.Forms;

namespace Talnelia.Revit.LevelUp
{
    /// <summary>
    /// A warning with OK and Cancel. The check box shows only with a checkboxName, the link only
    /// with a url.
    /// </summary>
    public class FormPlanViewWarning : Form
    {
        private string _url;

        private System.Windows.Forms.Label labelMessage;
        private System.Windows.Forms.CheckBox checkBoxOption;
        private System.Windows.Forms.LinkLabel linkLabelUrl;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.ComponentModel.IContainer components = null;

        public FormPlanViewWarning(string title, string message, string checkboxName, string url)
        {
            // The URL is kept apart from linkLabelUrl.Text so the click handler opens exactly the
            // string that was passed in.
            _url = url;

            InitializeComponent();

            Text = title;
            labelMessage.Text = message;
            checkBoxOption.Text = checkboxName;
            // A null or empty checkboxName hides the check box, and a null or empty url hides the
            // link the same way.
            checkBoxOption.Visible = !String.IsNullOrEmpty(checkboxName);
            linkLabelUrl.Text = url;
            linkLabelUrl.Visible = !String.IsNullOrEmpty(url);
        }

        private void linkLabelUrl_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Process.Start hands the string to the shell, so a web address opens in the default
            // browser. This can only run with a non-empty url, because the link is hidden
            // otherwise.
            System.Diagnostics.Process.Start(_url);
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
            labelMessage = new System.Windows.Forms.Label();
            checkBoxOption = new System.Windows.Forms.CheckBox();
            linkLabelUrl = new System.Windows.Forms.LinkLabel();
            buttonOK = new System.Windows.Forms.Button();
            buttonCancel = new System.Windows.Forms.Button();
            SuspendLayout();
            // 
            // labelMessage
            // 
            labelMessage.Location = new System.Drawing.Point(24, 20);
            labelMessage.Name = "labelMessage";
            labelMessage.Size = new System.Drawing.Size(460, 150);
            labelMessage.TabIndex = 0;
            // 
            // checkBoxOption
            // 
            checkBoxOption.AutoSize = true;
            checkBoxOption.Location = new System.Drawing.Point(28, 180);
            checkBoxOption.Name = "checkBoxOption";
            checkBoxOption.TabIndex = 1;
            // 
            // linkLabelUrl
            // 
            linkLabelUrl.AutoSize = true;
            linkLabelUrl.Location = new System.Drawing.Point(24, 212);
            linkLabelUrl.Name = "linkLabelUrl";
            linkLabelUrl.TabIndex = 2;
            linkLabelUrl.LinkClicked += new LinkLabelLinkClickedEventHandler(linkLabelUrl_LinkClicked);
            // 
            // buttonOK
            // 
            buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            buttonOK.Location = new System.Drawing.Point(270, 250);
            buttonOK.Name = "buttonOK";
            buttonOK.Size = new System.Drawing.Size(99, 35);
            buttonOK.TabIndex = 3;
            buttonOK.Text = "OK";
            buttonOK.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            buttonCancel.Location = new System.Drawing.Point(385, 250);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new System.Drawing.Size(99, 35);
            buttonCancel.TabIndex = 4;
            buttonCancel.Text = "Cancel";
            buttonCancel.UseVisualStyleBackColor = true;
            // 
            // FormPlanViewWarning
            // 
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(510, 305);
            Controls.Add(buttonCancel);
            Controls.Add(buttonOK);
            Controls.Add(linkLabelUrl);
            Controls.Add(checkBoxOption);
            Controls.Add(labelMessage);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FormPlanViewWarning";
            StartPosition = FormStartPosition.CenterParent;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
