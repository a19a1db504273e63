/*
 * An empty Glue Summary dialog that sets only its font scaling and client size, and disposes its
 * component container when disposed.
 */
using System.Windows.Forms;
namespace Talnelia.Revit.LevelUp
{
	public class FormGlueSummary : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components = null;

		public FormGlueSummary()
		{
			InitializeComponent();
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
			this.SuspendLayout();

			this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;

			this.ClientSize = new System.Drawing.Size(620, 346);

			this.Name = "Glue Summary";
			this.Text = "Glue Summary";
			this.ResumeLayout(false);
		}
	}
}
