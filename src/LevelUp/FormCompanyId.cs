/*
 * Shows a small dialog that asks for a company ID. InitializeComponent builds a prompt label, a
 * text box for the ID, a longer label whose text is loaded from the form's resources, and an OK
 * button wired to buttonOK_Click. The constructor stores the GlueApiCall it is given before it
 * builds the controls.
 */
using System;
using System.Windows.Forms;

using Talnelia;

namespace Talnelia.Revit.LevelUp
{
    public class FormCompanyId : Form
    {
        /// <summary>
        /// Set once by the constructor and kept for the life of the form.
        /// </summary>
        private GlueApiCall myGlueApiObject;

        // Private fields to store references to form elements
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBoxCompanyId;
        private System.Windows.Forms.Label labelAdditionalInfo;
        private System.Windows.Forms.Button buttonOK;
        private System.ComponentModel.IContainer components = null;

        //----------------------------------------------------------------------------------
        // FormCompanyId - Constructor method for the form, accepting the API call object
        //----------------------------------------------------------------------------------
        public FormCompanyId(GlueApiCall glueApiObject)
        {
            myGlueApiObject = glueApiObject;

            // Build the form elements
            InitializeComponent();

        } // End of FormCompanyId

        //----------------------------------------------------------------------------------
        // buttonOK_Click - Button Click Event Handler
        //----------------------------------------------------------------------------------
        private void buttonOK_Click(object sender, EventArgs e)
        {
        } // End of buttonOK_Click

        // Method to clean up resources when the form is disposed
        protected override void Dispose(bool disposing)
        {
            // components starts as null, so it is only disposed once something has assigned it.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            // Base disposal also releases the controls that InitializeComponent added to Controls.
            base.Dispose(disposing);
        } // End of Dispose

        //----------------------------------------------------------------------------------
        // InitializeComponent - Sets the elements for the form
        //----------------------------------------------------------------------------------
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormCompanyId));
            label1 = new System.Windows.Forms.Label();
            textBoxCompanyId = new System.Windows.Forms.TextBox();
            labelAdditionalInfo = new System.Windows.Forms.Label();
            buttonOK = new System.Windows.Forms.Button();
            SuspendLayout();
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(33, 36);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(225, 20);
            label1.TabIndex = 0;
            label1.Text = "Please enter your company ID:";
            // 
            // textBoxCompanyId
            // 
            textBoxCompanyId.Location = new System.Drawing.Point(37, 76);
            textBoxCompanyId.Name = "textBoxCompanyId";
            textBoxCompanyId.Size = new System.Drawing.Size(221, 26);
            textBoxCompanyId.TabIndex = 1;
            // 
            // labelAdditionalInfo
            // 
            labelAdditionalInfo.Location = new System.Drawing.Point(33, 127);
            labelAdditionalInfo.Name = "labelAdditionalInfo";
            labelAdditionalInfo.Size = new System.Drawing.Size(378, 142);
            labelAdditionalInfo.TabIndex = 2;
            labelAdditionalInfo.Text = resources.GetString("labelAdditionalInfo.Text");
            // 
            // buttonOK
            // 
            buttonOK.Location = new System.Drawing.Point(183, 287);
            buttonOK.Name = "buttonOK";
            buttonOK.Size = new System.Drawing.Size(99, 35);
            buttonOK.TabIndex = 3;
            buttonOK.Text = "OK";
            buttonOK.UseVisualStyleBackColor = true;
            buttonOK.Click += new System.EventHandler(buttonOK_Click);
            // 
            // FormCompanyId
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(490, 334);
            Controls.Add(buttonOK);
            Controls.Add(labelAdditionalInfo);
            Controls.Add(textBoxCompanyId);
            Controls.Add(label1);
            Name = "FormCompanyId";
            Text = "Enter Company ID";
            ResumeLayout(false);
            PerformLayout();

        } // End of InitializeComponent
    } // class FormCompanyId
} // Namespace
