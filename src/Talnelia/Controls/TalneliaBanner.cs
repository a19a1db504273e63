/*
 * Draws a branded header strip: a panel docked to the top fills its background with a horizontal
 * gradient and holds a logo picture at the left and a name picture that the banner's resize
 * handler keeps near the right edge. Clicking the panel starts a fixed web address with
 * Process.Start.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Talnelia.Controls
{
    public class TalneliaBanner : UserControl
    {
        private TalneliaBannerPanel InnerPanel;
        private ToolTip TalneliaToolTip;
        private PictureBox pbTalneliaLogo;
        private PictureBox pbTalneliaName;
        private IContainer components = null;

        public TalneliaBanner()
        {
            this.ResizeRedraw = true;
            this.InitializeComponent();
        }

        protected override void OnResize(EventArgs e)
        {
            int width = this.ClientRectangle.Width;
            int left = 0;
            // Keeps the name picture 6 pixels from the right edge, or at 0 when too narrow; at
            // width 362 with a 76-wide picture it lands at 280.
            if (width > pbTalneliaName.Width + 6)
            {
                left = width - pbTalneliaName.Width - 6;
            }
            pbTalneliaName.Location = new Point(left, 3);

            base.OnResize(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TalneliaBanner));
            this.TalneliaToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.InnerPanel = new TalneliaBannerPanel();
            this.pbTalneliaLogo = new System.Windows.Forms.PictureBox();
            this.pbTalneliaName = new System.Windows.Forms.PictureBox();
            this.InnerPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbTalneliaLogo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbTalneliaName)).BeginInit();
            this.SuspendLayout();
            // 
            // InnerPanel
            // 
            this.InnerPanel.Controls.Add(this.pbTalneliaName);
            this.InnerPanel.Controls.Add(this.pbTalneliaLogo);
            this.InnerPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.InnerPanel.Location = new System.Drawing.Point(0, 0);
            this.InnerPanel.Name = "InnerPanel";
            this.InnerPanel.Size = new System.Drawing.Size(362, 39);
            this.InnerPanel.TabIndex = 0;
            this.TalneliaToolTip.SetToolTip(this.InnerPanel, "Click to go to http://www.vendor.example");
            // 
            // pbTalneliaLogo
            // 
            this.pbTalneliaLogo.BackColor = System.Drawing.Color.Transparent;
            this.pbTalneliaLogo.Image = ((System.Drawing.Image)(resources.GetObject("pbTalneliaLogo.Image")));
            this.pbTalneliaLogo.Location = new System.Drawing.Point(3, 3);
            this.pbTalneliaLogo.Name = "pbTalneliaLogo";
            this.pbTalneliaLogo.Size = new System.Drawing.Size(27, 33);
            this.pbTalneliaLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pbTalneliaLogo.TabIndex = 0;
            this.pbTalneliaLogo.TabStop = false;
            // 
            // pbTalneliaName
            // 
            this.pbTalneliaName.BackColor = System.Drawing.Color.Transparent;
            this.pbTalneliaName.Image = ((System.Drawing.Image)(resources.GetObject("pbTalneliaName.Image")));
            this.pbTalneliaName.Location = new System.Drawing.Point(283, 3);
            this.pbTalneliaName.Name = "pbTalneliaName";
            this.pbTalneliaName.Size = new System.Drawing.Size(76, 33);
            this.pbTalneliaName.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pbTalneliaName.TabIndex = 1;
            this.pbTalneliaName.TabStop = false;
            // 
            // TalneliaBanner
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(this.InnerPanel);
            this.Name = "TalneliaBanner";
            this.Size = new System.Drawing.Size(362, 39);
            this.InnerPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbTalneliaLogo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbTalneliaName)).EndInit();
            this.ResumeLayout(false);

        }
    }

    public class TalneliaBannerPanel : Panel
    {
        /// <summary>
        /// Left-end colour; the brush fades from it to white at the right.
        /// </summary>
        private Color _rightGradientColor = Color.FromArgb(221, 88, 38);

        public TalneliaBannerPanel()
        {
            this.ResizeRedraw = true;
            this.MouseClick += TalneliaBanner_MouseClick;
        }

        private void TalneliaBanner_MouseClick(object sender, MouseEventArgs e)
        {
            System.Diagnostics.Process.Start(@"http://www.vendor.example");
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // A gradient brush cannot be built from an empty rectangle, so painting is skipped at
            // zero width or height; the base background is never drawn.
            if ((((this.ClientRectangle.Width > 0) && (this.ClientRectangle.Height > 0))))
            {
                using (var brush = new System.Drawing.Drawing2D.LinearGradientBrush(this.ClientRectangle, _rightGradientColor, Color.White, System.Drawing.Drawing2D.LinearGradientMode.Horizontal))
                {
                    e.Graphics.FillRectangle(brush, this.ClientRectangle);
                }
            }
        }
    }
}
