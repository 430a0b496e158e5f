namespace Calrito.PDUAPI.ConfigMan
{
	partial class PDUAPIConfigMan
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PDUAPIConfigMan));
			this.VerticalLayoutSc = new System.Windows.Forms.SplitContainer();
			this.HorizontalLayoutSc = new System.Windows.Forms.SplitContainer();
			this.DialogInformationLbl = new System.Windows.Forms.Label();
			this.LogoPic = new System.Windows.Forms.PictureBox();
			this.ConfigManBasePan = new System.Windows.Forms.Panel();
			this.ConfigMan8BitImageLst = new System.Windows.Forms.ImageList(this.components);
			this.statusStrip1 = new System.Windows.Forms.StatusStrip();
			this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
			this.toolStripStatusLabel2 = new System.Windows.Forms.ToolStripStatusLabel();
			this.toolStripStatusLabel3 = new System.Windows.Forms.ToolStripStatusLabel();
			this.FinishBtn = new System.Windows.Forms.Button();
			this.CancelCloseBtn = new System.Windows.Forms.Button();
			this.ApplyBtn = new System.Windows.Forms.Button();
			this.ResetBtn = new System.Windows.Forms.Button();
			this.DeviceToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.VerticalLayoutSc.Panel1.SuspendLayout();
			this.VerticalLayoutSc.Panel2.SuspendLayout();
			this.VerticalLayoutSc.SuspendLayout();
			this.HorizontalLayoutSc.Panel1.SuspendLayout();
			this.HorizontalLayoutSc.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.LogoPic)).BeginInit();
			this.ConfigManBasePan.SuspendLayout();
			this.statusStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// VerticalLayoutSc
			// 
			this.VerticalLayoutSc.BackColor = System.Drawing.Color.White;
			this.VerticalLayoutSc.Dock = System.Windows.Forms.DockStyle.Fill;
			this.VerticalLayoutSc.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
			this.VerticalLayoutSc.IsSplitterFixed = true;
			this.VerticalLayoutSc.Location = new System.Drawing.Point(0, 0);
			this.VerticalLayoutSc.Margin = new System.Windows.Forms.Padding(0);
			this.VerticalLayoutSc.Name = "VerticalLayoutSc";
			// 
			// VerticalLayoutSc.Panel1
			// 
			this.VerticalLayoutSc.Panel1.BackColor = System.Drawing.Color.FromArgb(191, 207, 215);
			this.VerticalLayoutSc.Panel1.Controls.Add(this.HorizontalLayoutSc);
			this.VerticalLayoutSc.Panel1MinSize = 564;
			// 
			// VerticalLayoutSc.Panel2
			// 
			this.VerticalLayoutSc.Panel2.BackColor = System.Drawing.Color.FromArgb(122, 157, 173);
			this.VerticalLayoutSc.Panel2.Controls.Add(this.LogoPic);
			this.VerticalLayoutSc.Panel2.Paint += new System.Windows.Forms.PaintEventHandler(this.VerticalLayoutSc_Panel2_Paint);
			this.VerticalLayoutSc.Panel2MinSize = 110;
			this.VerticalLayoutSc.Size = new System.Drawing.Size(698, 470);
			this.VerticalLayoutSc.SplitterDistance = 564;
			this.VerticalLayoutSc.SplitterWidth = 10;
			this.VerticalLayoutSc.TabIndex = 4;
			this.VerticalLayoutSc.TabStop = false;
			// 
			// HorizontalLayoutSc
			// 
			this.HorizontalLayoutSc.BackColor = System.Drawing.Color.White;
			this.HorizontalLayoutSc.CausesValidation = false;
			this.HorizontalLayoutSc.Dock = System.Windows.Forms.DockStyle.Fill;
			this.HorizontalLayoutSc.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
			this.HorizontalLayoutSc.IsSplitterFixed = true;
			this.HorizontalLayoutSc.Location = new System.Drawing.Point(0, 0);
			this.HorizontalLayoutSc.Name = "HorizontalLayoutSc";
			this.HorizontalLayoutSc.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// HorizontalLayoutSc.Panel1
			// 
			this.HorizontalLayoutSc.Panel1.BackColor = System.Drawing.Color.FromArgb(227, 233, 236);
			this.HorizontalLayoutSc.Panel1.Controls.Add(this.DialogInformationLbl);
			// 
			// HorizontalLayoutSc.Panel2
			// 
			this.HorizontalLayoutSc.Panel2.BackColor = System.Drawing.Color.FromArgb(156, 182, 194);
			this.HorizontalLayoutSc.Panel2.ForeColor = System.Drawing.Color.Black;
			this.HorizontalLayoutSc.Size = new System.Drawing.Size(564, 470);
			this.HorizontalLayoutSc.SplitterDistance = 75;
			this.HorizontalLayoutSc.SplitterWidth = 10;
			this.HorizontalLayoutSc.TabIndex = 5;
			this.HorizontalLayoutSc.TabStop = false;
			// 
			// DialogInformationLbl
			// 
			this.DialogInformationLbl.Font = new System.Drawing.Font("Arial", 20.25F, System.Drawing.FontStyle.Italic);
			this.DialogInformationLbl.ForeColor = System.Drawing.Color.Black;
			this.DialogInformationLbl.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.DialogInformationLbl.Location = new System.Drawing.Point(3, 21);
			this.DialogInformationLbl.Name = "DialogInformationLbl";
			this.DialogInformationLbl.Size = new System.Drawing.Size(558, 43);
			this.DialogInformationLbl.TabIndex = 0;
			this.DialogInformationLbl.Text = "Calrito D-PDU API Configuration Manager";
			this.DialogInformationLbl.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// LogoPic
			// 
			this.LogoPic.AccessibleDescription = "The vendor of this product is Calrito (www.calrito.example)";
			this.LogoPic.AccessibleName = "Company Name";
			this.LogoPic.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.LogoPic.Image = global::Calrito.PDUAPI.ConfigMan.Properties.Resources.SOF_AE_Logo_weiss_100x51px_transparent;
			this.LogoPic.Location = new System.Drawing.Point(22, 406);
			this.LogoPic.Name = "LogoPic";
			this.LogoPic.Size = new System.Drawing.Size(100, 56);
			this.LogoPic.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.LogoPic.TabIndex = 0;
			this.LogoPic.TabStop = false;
			// 
			// ConfigManBasePan
			// 
			this.ConfigManBasePan.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.ConfigManBasePan.AutoSize = true;
			this.ConfigManBasePan.Controls.Add(this.VerticalLayoutSc);
			this.ConfigManBasePan.Location = new System.Drawing.Point(0, 0);
			this.ConfigManBasePan.Name = "ConfigManBasePan";
			this.ConfigManBasePan.Size = new System.Drawing.Size(698, 470);
			this.ConfigManBasePan.TabIndex = 1;
			// 
			// ConfigMan8BitImageLst
			// 
			this.ConfigMan8BitImageLst.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.ConfigMan8BitImageLst.ImageSize = new System.Drawing.Size(16, 16);
			this.ConfigMan8BitImageLst.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// statusStrip1
			// 
			this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.toolStripStatusLabel1,
			this.toolStripStatusLabel2,
			this.toolStripStatusLabel3});
			this.statusStrip1.Location = new System.Drawing.Point(0, 471);
			this.statusStrip1.Name = "statusStrip1";
			this.statusStrip1.Size = new System.Drawing.Size(698, 55);
			this.statusStrip1.TabIndex = 5;
			this.statusStrip1.Text = "ConfigManSts";
			this.statusStrip1.Paint += new System.Windows.Forms.PaintEventHandler(this.statusStrip1_Paint);
			this.statusStrip1.Resize += new System.EventHandler(this.statusStrip1_Resize);
			// 
			// toolStripStatusLabel1
			// 
			this.toolStripStatusLabel1.AutoSize = false;
			this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
			this.toolStripStatusLabel1.Size = new System.Drawing.Size(10, 50);
			// 
			// toolStripStatusLabel2
			// 
			this.toolStripStatusLabel2.AutoSize = false;
			this.toolStripStatusLabel2.Name = "toolStripStatusLabel2";
			this.toolStripStatusLabel2.Size = new System.Drawing.Size(473, 50);
			this.toolStripStatusLabel2.Spring = true;
			// 
			// toolStripStatusLabel3
			// 
			this.toolStripStatusLabel3.AutoSize = false;
			this.toolStripStatusLabel3.Name = "toolStripStatusLabel3";
			this.toolStripStatusLabel3.Size = new System.Drawing.Size(200, 50);
			// 
			// FinishBtn
			// 
			this.FinishBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.FinishBtn.Font = new System.Drawing.Font("Arial", 14.25F);
			this.FinishBtn.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.FinishBtn.Location = new System.Drawing.Point(486, 476);
			this.FinishBtn.Name = "FinishBtn";
			this.FinishBtn.Size = new System.Drawing.Size(96, 40);
			this.FinishBtn.TabIndex = 1;
			this.FinishBtn.Text = "Finish";
			this.FinishBtn.UseMnemonic = false;
			this.FinishBtn.UseVisualStyleBackColor = true;
			this.FinishBtn.Click += new System.EventHandler(this.FinishBtn_Click);
			// 
			// CancelCloseBtn
			// 
			this.CancelCloseBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.CancelCloseBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.CancelCloseBtn.Font = new System.Drawing.Font("Arial", 14.25F);
			this.CancelCloseBtn.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.CancelCloseBtn.Location = new System.Drawing.Point(588, 476);
			this.CancelCloseBtn.Name = "CancelCloseBtn";
			this.CancelCloseBtn.Size = new System.Drawing.Size(96, 40);
			this.CancelCloseBtn.TabIndex = 3;
			this.CancelCloseBtn.Text = "Cancel";
			this.CancelCloseBtn.UseVisualStyleBackColor = true;
			this.CancelCloseBtn.Click += new System.EventHandler(this.CancelCloseBtn_Click);
			// 
			// ApplyBtn
			// 
			this.ApplyBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.ApplyBtn.Font = new System.Drawing.Font("Arial", 14.25F);
			this.ApplyBtn.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ApplyBtn.Location = new System.Drawing.Point(384, 476);
			this.ApplyBtn.Name = "ApplyBtn";
			this.ApplyBtn.Size = new System.Drawing.Size(96, 40);
			this.ApplyBtn.TabIndex = 1;
			this.ApplyBtn.Text = "Apply";
			this.ApplyBtn.UseVisualStyleBackColor = true;
			this.ApplyBtn.Click += new System.EventHandler(this.ApplyBtn_Click);
			// 
			// ResetBtn
			// 
			this.ResetBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.ResetBtn.Font = new System.Drawing.Font("Arial", 14.25F);
			this.ResetBtn.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ResetBtn.Location = new System.Drawing.Point(282, 476);
			this.ResetBtn.Name = "ResetBtn";
			this.ResetBtn.Size = new System.Drawing.Size(96, 40);
			this.ResetBtn.TabIndex = 1;
			this.ResetBtn.Text = "Reset";
			this.ResetBtn.UseVisualStyleBackColor = true;
			this.ResetBtn.Click += new System.EventHandler(this.ResetBtn_Click);
			// 
			// DeviceToolTip
			// 
			this.DeviceToolTip.AutoPopDelay = 5000;
			this.DeviceToolTip.InitialDelay = 1000;
			this.DeviceToolTip.IsBalloon = true;
			this.DeviceToolTip.ReshowDelay = 100;
			// 
			// PDUAPIConfigMan
			// 
			this.AcceptButton = this.ApplyBtn;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.CancelCloseBtn;
			this.ClientSize = new System.Drawing.Size(698, 526);
			this.Controls.Add(this.CancelCloseBtn);
			this.Controls.Add(this.FinishBtn);
			this.Controls.Add(this.ApplyBtn);
			this.Controls.Add(this.ResetBtn);
			this.Controls.Add(this.statusStrip1);
			this.Controls.Add(this.ConfigManBasePan);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximumSize = new System.Drawing.Size(1024, 560);
			this.MinimumSize = new System.Drawing.Size(706, 560);
			this.Name = "PDUAPIConfigMan";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Calrito D-PDU API Configuration Manager";
			this.Load += new System.EventHandler(this.ConfigManForm_Load);
			this.Shown += new System.EventHandler(this.ConfigManForm_Shown);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ConfigManForm_FormClosing);
			this.Resize += new System.EventHandler(this.ConfigManForm_Resize);
			this.VerticalLayoutSc.Panel1.ResumeLayout(false);
			this.VerticalLayoutSc.Panel2.ResumeLayout(false);
			this.VerticalLayoutSc.ResumeLayout(false);
			this.HorizontalLayoutSc.Panel1.ResumeLayout(false);
			this.HorizontalLayoutSc.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.LogoPic)).EndInit();
			this.ConfigManBasePan.ResumeLayout(false);
			this.statusStrip1.ResumeLayout(false);
			this.statusStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.SplitContainer VerticalLayoutSc;
		private System.Windows.Forms.SplitContainer HorizontalLayoutSc;
		private System.Windows.Forms.PictureBox LogoPic;
		private System.Windows.Forms.Label DialogInformationLbl;
		private System.Windows.Forms.Panel ConfigManBasePan;
		private System.Windows.Forms.ImageList ConfigMan8BitImageLst;
		private System.Windows.Forms.StatusStrip statusStrip1;
		private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
		private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel2;
		private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel3;
		private System.Windows.Forms.Button FinishBtn;
		private System.Windows.Forms.Button CancelCloseBtn;
		private System.Windows.Forms.Button ApplyBtn;
		private System.Windows.Forms.Button ResetBtn;
		private Calrito.PDUAPI.ConfigManCtls.ConfigBaseCtl ConfigCtl;
		private Calrito.PDUAPI.ConfigManCtls.PDUAPIListCtl PDUAPIListCtl;
		private System.Windows.Forms.ToolTip DeviceToolTip;
	}
}
