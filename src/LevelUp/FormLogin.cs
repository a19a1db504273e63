/*
 * Signs in through GlueApiCall.LoginCall, starting with the company and user IDs that the passed
 * GlueApiCall already holds. The Log in button has no DialogResult of its own, so the form closes
 * only after a successful call, which sets OK and keeps the user ID that the call returned. A
 * failed call shows LoginCall's message in the red status label and leaves the form open for
 * another try.
 */
using System;
using System.Windows.Forms;

namespace Talnelia.Revit.LevelUp
{
    /// <summary>
    /// Signs in to Glue with a company, a login and a password. A refused sign-in keeps the form
    /// open with the reason; an accepted one closes it with OK, and GlueApiCall stores the
    /// credentials.
    /// </summary>
    public class FormLogin : Form
    {
        private GlueApiCall myGlueApiObject;
        /// <summary>
        /// This stays empty unless a login succeeds; it holds LoginCall's output, which need not
        /// equal the text typed in textBoxLogin.
        /// </summary>
        private string myUserId = "";

        private System.Windows.Forms.Label labelCompany;
        private System.Windows.Forms.TextBox textBoxCompany;
        private System.Windows.Forms.Label labelLogin;
        private System.Windows.Forms.TextBox textBoxLogin;
        private System.Windows.Forms.Label labelPassword;
        private System.Windows.Forms.TextBox textBoxPassword;
        private System.Windows.Forms.Label labelStatus;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.ComponentModel.IContainer components = null;

        public FormLogin(GlueApiCall glueApiObject)
        {
            myGlueApiObject = glueApiObject;

            InitializeComponent();

            textBoxCompany.Text = glueApiObject.CompanyId;
            textBoxLogin.Text = glueApiObject.UserId;
        }

        /// <summary>
        /// The login name that Glue gave back.
        /// </summary>
        public string UserId
        {
            get { return myUserId; }
        }

        public string CompanyId
        {
            // This is read from the text box, so it is what was typed, not a value returned by
            // LoginCall.
            get { return textBoxCompany.Text; }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            string userId = "";
            string verbose = "";

            if (myGlueApiObject.LoginCall(textBoxCompany.Text, textBoxLogin.Text, textBoxPassword.Text, "", "", ref userId, ref verbose))
            {
                myUserId = userId;
                // DialogResult has to be set by hand here; if buttonOK had a DialogResult, the
                // dialog would also close after a failed call.
                DialogResult = DialogResult.OK;
                Close();
            }
            else
            {
                // verbose carries the reason LoginCall reported. The typed password is not
                // cleared, so the user can correct a field and retry.
                labelStatus.Text = verbose;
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
            labelCompany = new System.Windows.Forms.Label();
            textBoxCompany = new System.Windows.Forms.TextBox();
            labelLogin = new System.Windows.Forms.Label();
            textBoxLogin = new System.Windows.Forms.TextBox();
            labelPassword = new System.Windows.Forms.Label();
            textBoxPassword = new System.Windows.Forms.TextBox();
            labelStatus = new System.Windows.Forms.Label();
            buttonOK = new System.Windows.Forms.Button();
            buttonCancel = new System.Windows.Forms.Button();
            SuspendLayout();
            // 
            // labelCompany
            // 
            labelCompany.AutoSize = true;
            labelCompany.Location = new System.Drawing.Point(24, 28);
            labelCompany.Name = "labelCompany";
            labelCompany.TabIndex = 0;
            labelCompany.Text = "Company ID:";
            // 
            // textBoxCompany
            // 
            textBoxCompany.Location = new System.Drawing.Point(160, 25);
            textBoxCompany.Name = "textBoxCompany";
            textBoxCompany.Size = new System.Drawing.Size(260, 26);
            textBoxCompany.TabIndex = 1;
            // 
            // labelLogin
            // 
            labelLogin.AutoSize = true;
            labelLogin.Location = new System.Drawing.Point(24, 72);
            labelLogin.Name = "labelLogin";
            labelLogin.TabIndex = 2;
            labelLogin.Text = "Login:";
            // 
            // textBoxLogin
            // 
            textBoxLogin.Location = new System.Drawing.Point(160, 69);
            textBoxLogin.Name = "textBoxLogin";
            textBoxLogin.Size = new System.Drawing.Size(260, 26);
            textBoxLogin.TabIndex = 3;
            // 
            // labelPassword
            // 
            labelPassword.AutoSize = true;
            labelPassword.Location = new System.Drawing.Point(24, 116);
            labelPassword.Name = "labelPassword";
            labelPassword.TabIndex = 4;
            labelPassword.Text = "Password:";
            // 
            // textBoxPassword
            // 
            textBoxPassword.Location = new System.Drawing.Point(160, 113);
            textBoxPassword.Name = "textBoxPassword";
            textBoxPassword.Size = new System.Drawing.Size(260, 26);
            textBoxPassword.TabIndex = 5;
            textBoxPassword.UseSystemPasswordChar = true;
            // 
            // labelStatus
            // 
            labelStatus.ForeColor = System.Drawing.Color.Red;
            labelStatus.Location = new System.Drawing.Point(24, 155);
            labelStatus.Name = "labelStatus";
            labelStatus.Size = new System.Drawing.Size(396, 80);
            labelStatus.TabIndex = 6;
            // 
            // buttonOK
            // 
            buttonOK.Location = new System.Drawing.Point(206, 245);
            buttonOK.Name = "buttonOK";
            buttonOK.Size = new System.Drawing.Size(99, 35);
            buttonOK.TabIndex = 7;
            buttonOK.Text = "Log in";
            buttonOK.UseVisualStyleBackColor = true;
            buttonOK.Click += new System.EventHandler(buttonOK_Click);
            // 
            // buttonCancel
            // 
            buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            buttonCancel.Location = new System.Drawing.Point(321, 245);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new System.Drawing.Size(99, 35);
            buttonCancel.TabIndex = 8;
            buttonCancel.Text = "Cancel";
            buttonCancel.UseVisualStyleBackColor = true;
            // 
            // FormLogin
            // 
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(450, 300);
            Controls.Add(buttonCancel);
            Controls.Add(buttonOK);
            Controls.Add(labelStatus);
            Controls.Add(textBoxPassword);
            Controls.Add(labelPassword);
            Controls.Add(textBoxLogin);
            Controls.Add(labelLogin);
            Controls.Add(textBoxCompany);
            Controls.Add(labelCompany);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FormLogin";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Glue Login";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
