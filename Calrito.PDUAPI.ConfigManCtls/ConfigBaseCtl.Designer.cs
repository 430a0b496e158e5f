namespace Calrito.PDUAPI.ConfigManCtls
{
	partial class ConfigBaseCtl
	{
		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.ConfigFrame = new Calrito.PDUAPI.ConfigManCtls.FrameCtl();
			this.ConfigTabs = new System.Windows.Forms.TabControl();
			this.ModulesPage = new System.Windows.Forms.TabPage();
			this.ModulesLv = new System.Windows.Forms.ListView();
			this.ModuleCol = new System.Windows.Forms.ColumnHeader();
			this.StatusCol = new System.Windows.Forms.ColumnHeader();
			this.BusesCol = new System.Windows.Forms.ColumnHeader();
			this.VersionsBtn = new System.Windows.Forms.Button();
			this.VersionsLbl = new System.Windows.Forms.Label();
			this.VersionsLst = new System.Windows.Forms.ListBox();
			this.TracePage = new System.Windows.Forms.TabPage();
			this.NoneRb = new System.Windows.Forms.RadioButton();
			this.BasicRb = new System.Windows.Forms.RadioButton();
			this.AdvancedRb = new System.Windows.Forms.RadioButton();
			this.FullRb = new System.Windows.Forms.RadioButton();
			this.FirmwareCb = new System.Windows.Forms.CheckBox();
			this.MonitorPage = new System.Windows.Forms.TabPage();
			this.TracePathLbl = new System.Windows.Forms.Label();
			this.TracePathTb = new System.Windows.Forms.TextBox();
			this.MaxSizeLbl = new System.Windows.Forms.Label();
			this.MaxSizeTb = new System.Windows.Forms.TextBox();
			this.FileNameLbl = new System.Windows.Forms.Label();
			this.FileNameTb = new System.Windows.Forms.TextBox();
			this.ModuleLbl = new System.Windows.Forms.Label();
			this.ModuleCb = new System.Windows.Forms.ComboBox();
			this.BusLbl = new System.Windows.Forms.Label();
			this.BusCb = new System.Windows.Forms.ComboBox();
			this.ActivateCb = new System.Windows.Forms.CheckBox();
			this.ConfigFrame.SuspendLayout();
			this.ConfigTabs.SuspendLayout();
			this.ModulesPage.SuspendLayout();
			this.TracePage.SuspendLayout();
			this.MonitorPage.SuspendLayout();
			this.SuspendLayout();
			// 
			// ConfigFrame
			// 
			this.ConfigFrame.Controls.Add(this.ConfigTabs);
			this.ConfigFrame.Location = new System.Drawing.Point(15, 15);
			this.ConfigFrame.Name = "ConfigFrame";
			this.ConfigFrame.Size = new System.Drawing.Size(505, 368);
			this.ConfigFrame.TabIndex = 0;
			// 
			// ConfigTabs
			// 
			this.ConfigTabs.Controls.Add(this.ModulesPage);
			this.ConfigTabs.Controls.Add(this.TracePage);
			this.ConfigTabs.Controls.Add(this.MonitorPage);
			this.ConfigTabs.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ConfigTabs.Name = "ConfigTabs";
			this.ConfigTabs.SelectedIndex = 0;
			this.ConfigTabs.TabIndex = 0;
			// 
			// ModulesPage
			// 
			this.ModulesPage.Controls.Add(this.ModulesLv);
			this.ModulesPage.Controls.Add(this.VersionsBtn);
			this.ModulesPage.Controls.Add(this.VersionsLbl);
			this.ModulesPage.Controls.Add(this.VersionsLst);
			this.ModulesPage.Name = "ModulesPage";
			this.ModulesPage.Padding = new System.Windows.Forms.Padding(3);
			this.ModulesPage.TabIndex = 0;
			this.ModulesPage.Text = "Modules";
			// 
			// ModulesLv
			// 
			this.ModulesLv.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.ModulesLv.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.ModuleCol,
			this.StatusCol,
			this.BusesCol});
			this.ModulesLv.FullRowSelect = true;
			this.ModulesLv.HideSelection = false;
			this.ModulesLv.Location = new System.Drawing.Point(6, 6);
			this.ModulesLv.MultiSelect = false;
			this.ModulesLv.Name = "ModulesLv";
			this.ModulesLv.Size = new System.Drawing.Size(485, 120);
			this.ModulesLv.TabIndex = 0;
			this.ModulesLv.View = System.Windows.Forms.View.Details;
			// 
			// ModuleCol
			// 
			this.ModuleCol.Text = "Module";
			this.ModuleCol.Width = 170;
			// 
			// StatusCol
			// 
			this.StatusCol.Text = "Status";
			this.StatusCol.Width = 90;
			// 
			// BusesCol
			// 
			this.BusesCol.Text = "Buses";
			this.BusesCol.Width = 400;
			// 
			// VersionsBtn
			// 
			this.VersionsBtn.Location = new System.Drawing.Point(6, 132);
			this.VersionsBtn.Name = "VersionsBtn";
			this.VersionsBtn.Size = new System.Drawing.Size(120, 25);
			this.VersionsBtn.TabIndex = 1;
			this.VersionsBtn.Text = "Connect";
			this.VersionsBtn.UseVisualStyleBackColor = true;
			this.VersionsBtn.Click += new System.EventHandler(this.VersionsBtn_Click);
			// 
			// VersionsLbl
			// 
			this.VersionsLbl.Location = new System.Drawing.Point(132, 137);
			this.VersionsLbl.Name = "VersionsLbl";
			this.VersionsLbl.Size = new System.Drawing.Size(359, 20);
			this.VersionsLbl.TabIndex = 2;
			// 
			// VersionsLst
			// 
			this.VersionsLst.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.VersionsLst.Font = new System.Drawing.Font("Courier New", 8.25F);
			this.VersionsLst.Location = new System.Drawing.Point(6, 163);
			this.VersionsLst.Name = "VersionsLst";
			this.VersionsLst.Size = new System.Drawing.Size(485, 170);
			this.VersionsLst.TabIndex = 3;
			// 
			// TracePage
			// 
			this.TracePage.Controls.Add(this.NoneRb);
			this.TracePage.Controls.Add(this.BasicRb);
			this.TracePage.Controls.Add(this.AdvancedRb);
			this.TracePage.Controls.Add(this.FullRb);
			this.TracePage.Controls.Add(this.FirmwareCb);
			this.TracePage.Name = "TracePage";
			this.TracePage.Padding = new System.Windows.Forms.Padding(3);
			this.TracePage.TabIndex = 1;
			this.TracePage.Text = "Trace mode";
			// 
			// NoneRb
			// 
			this.NoneRb.Location = new System.Drawing.Point(20, 20);
			this.NoneRb.Name = "NoneRb";
			this.NoneRb.Size = new System.Drawing.Size(200, 24);
			this.NoneRb.TabIndex = 0;
			this.NoneRb.Text = "None";
			this.NoneRb.CheckedChanged += new System.EventHandler(this.Input_Changed);
			// 
			// BasicRb
			// 
			this.BasicRb.Location = new System.Drawing.Point(20, 50);
			this.BasicRb.Name = "BasicRb";
			this.BasicRb.Size = new System.Drawing.Size(200, 24);
			this.BasicRb.TabIndex = 1;
			this.BasicRb.Text = "Basic";
			this.BasicRb.CheckedChanged += new System.EventHandler(this.Input_Changed);
			// 
			// AdvancedRb
			// 
			this.AdvancedRb.Location = new System.Drawing.Point(20, 80);
			this.AdvancedRb.Name = "AdvancedRb";
			this.AdvancedRb.Size = new System.Drawing.Size(200, 24);
			this.AdvancedRb.TabIndex = 2;
			this.AdvancedRb.Text = "Advanced";
			this.AdvancedRb.CheckedChanged += new System.EventHandler(this.Input_Changed);
			// 
			// FullRb
			// 
			this.FullRb.Location = new System.Drawing.Point(20, 110);
			this.FullRb.Name = "FullRb";
			this.FullRb.Size = new System.Drawing.Size(200, 24);
			this.FullRb.TabIndex = 3;
			this.FullRb.Text = "Full";
			this.FullRb.CheckedChanged += new System.EventHandler(this.Input_Changed);
			// 
			// FirmwareCb
			// 
			this.FirmwareCb.Location = new System.Drawing.Point(20, 150);
			this.FirmwareCb.Name = "FirmwareCb";
			this.FirmwareCb.Size = new System.Drawing.Size(200, 24);
			this.FirmwareCb.TabIndex = 4;
			this.FirmwareCb.Text = "Firmware trace";
			this.FirmwareCb.CheckedChanged += new System.EventHandler(this.Input_Changed);
			// 
			// MonitorPage
			// 
			this.MonitorPage.Controls.Add(this.TracePathLbl);
			this.MonitorPage.Controls.Add(this.TracePathTb);
			this.MonitorPage.Controls.Add(this.MaxSizeLbl);
			this.MonitorPage.Controls.Add(this.MaxSizeTb);
			this.MonitorPage.Controls.Add(this.FileNameLbl);
			this.MonitorPage.Controls.Add(this.FileNameTb);
			this.MonitorPage.Controls.Add(this.ModuleLbl);
			this.MonitorPage.Controls.Add(this.ModuleCb);
			this.MonitorPage.Controls.Add(this.BusLbl);
			this.MonitorPage.Controls.Add(this.BusCb);
			this.MonitorPage.Controls.Add(this.ActivateCb);
			this.MonitorPage.Name = "MonitorPage";
			this.MonitorPage.Padding = new System.Windows.Forms.Padding(3);
			this.MonitorPage.TabIndex = 2;
			this.MonitorPage.Text = "Bus monitoring";
			// 
			// TracePathLbl
			// 
			this.TracePathLbl.Location = new System.Drawing.Point(6, 15);
			this.TracePathLbl.Name = "TracePathLbl";
			this.TracePathLbl.Size = new System.Drawing.Size(130, 20);
			this.TracePathLbl.Text = "Trace path";
			// 
			// TracePathTb
			// 
			this.TracePathTb.Location = new System.Drawing.Point(140, 12);
			this.TracePathTb.Name = "TracePathTb";
			this.TracePathTb.Size = new System.Drawing.Size(340, 20);
			this.TracePathTb.TabIndex = 0;
			this.TracePathTb.TextChanged += new System.EventHandler(this.Input_Changed);
			// 
			// MaxSizeLbl
			// 
			this.MaxSizeLbl.Location = new System.Drawing.Point(6, 45);
			this.MaxSizeLbl.Name = "MaxSizeLbl";
			this.MaxSizeLbl.Size = new System.Drawing.Size(130, 20);
			this.MaxSizeLbl.Text = "Maximum size";
			// 
			// MaxSizeTb
			// 
			this.MaxSizeTb.Location = new System.Drawing.Point(140, 42);
			this.MaxSizeTb.Name = "MaxSizeTb";
			this.MaxSizeTb.Size = new System.Drawing.Size(120, 20);
			this.MaxSizeTb.TabIndex = 1;
			this.MaxSizeTb.TextChanged += new System.EventHandler(this.Input_Changed);
			// 
			// FileNameLbl
			// 
			this.FileNameLbl.Location = new System.Drawing.Point(6, 75);
			this.FileNameLbl.Name = "FileNameLbl";
			this.FileNameLbl.Size = new System.Drawing.Size(130, 20);
			this.FileNameLbl.Text = "File name";
			// 
			// FileNameTb
			// 
			this.FileNameTb.Location = new System.Drawing.Point(140, 72);
			this.FileNameTb.Name = "FileNameTb";
			this.FileNameTb.Size = new System.Drawing.Size(340, 20);
			this.FileNameTb.TabIndex = 2;
			this.FileNameTb.TextChanged += new System.EventHandler(this.Input_Changed);
			// 
			// ModuleLbl
			// 
			this.ModuleLbl.Location = new System.Drawing.Point(6, 105);
			this.ModuleLbl.Name = "ModuleLbl";
			this.ModuleLbl.Size = new System.Drawing.Size(130, 20);
			this.ModuleLbl.Text = "Module";
			// 
			// ModuleCb
			// 
			this.ModuleCb.DisplayMember = "EDICName";
			this.ModuleCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ModuleCb.Location = new System.Drawing.Point(140, 102);
			this.ModuleCb.Name = "ModuleCb";
			this.ModuleCb.Size = new System.Drawing.Size(340, 21);
			this.ModuleCb.TabIndex = 3;
			this.ModuleCb.SelectedIndexChanged += new System.EventHandler(this.ModuleCb_SelectedIndexChanged);
			// 
			// BusLbl
			// 
			this.BusLbl.Location = new System.Drawing.Point(6, 135);
			this.BusLbl.Name = "BusLbl";
			this.BusLbl.Size = new System.Drawing.Size(130, 20);
			this.BusLbl.Text = "Bus and pins";
			// 
			// BusCb
			// 
			this.BusCb.DisplayMember = "BusDescription";
			this.BusCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.BusCb.Location = new System.Drawing.Point(140, 132);
			this.BusCb.Name = "BusCb";
			this.BusCb.Size = new System.Drawing.Size(340, 21);
			this.BusCb.TabIndex = 4;
			this.BusCb.SelectedIndexChanged += new System.EventHandler(this.Input_Changed);
			// 
			// ActivateCb
			// 
			this.ActivateCb.Location = new System.Drawing.Point(140, 165);
			this.ActivateCb.Name = "ActivateCb";
			this.ActivateCb.Size = new System.Drawing.Size(200, 24);
			this.ActivateCb.TabIndex = 5;
			this.ActivateCb.Text = "Monitoring on";
			this.ActivateCb.CheckedChanged += new System.EventHandler(this.Input_Changed);
			// 
			// ConfigBaseCtl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.ConfigFrame);
			this.Name = "ConfigBaseCtl";
			this.ConfigFrame.ResumeLayout(false);
			this.ConfigTabs.ResumeLayout(false);
			this.ModulesPage.ResumeLayout(false);
			this.TracePage.ResumeLayout(false);
			this.MonitorPage.ResumeLayout(false);
			this.MonitorPage.PerformLayout();
			this.ResumeLayout(false);

		}

		#endregion

		private Calrito.PDUAPI.ConfigManCtls.FrameCtl ConfigFrame;
		private System.Windows.Forms.TabControl ConfigTabs;
		private System.Windows.Forms.TabPage ModulesPage;
		private System.Windows.Forms.ListView ModulesLv;
		private System.Windows.Forms.ColumnHeader ModuleCol;
		private System.Windows.Forms.ColumnHeader StatusCol;
		private System.Windows.Forms.ColumnHeader BusesCol;
		private System.Windows.Forms.Button VersionsBtn;
		private System.Windows.Forms.Label VersionsLbl;
		private System.Windows.Forms.ListBox VersionsLst;
		private System.Windows.Forms.TabPage TracePage;
		private System.Windows.Forms.RadioButton NoneRb;
		private System.Windows.Forms.RadioButton BasicRb;
		private System.Windows.Forms.RadioButton AdvancedRb;
		private System.Windows.Forms.RadioButton FullRb;
		private System.Windows.Forms.CheckBox FirmwareCb;
		private System.Windows.Forms.TabPage MonitorPage;
		private System.Windows.Forms.Label TracePathLbl;
		private System.Windows.Forms.TextBox TracePathTb;
		private System.Windows.Forms.Label MaxSizeLbl;
		private System.Windows.Forms.TextBox MaxSizeTb;
		private System.Windows.Forms.Label FileNameLbl;
		private System.Windows.Forms.TextBox FileNameTb;
		private System.Windows.Forms.Label ModuleLbl;
		private System.Windows.Forms.ComboBox ModuleCb;
		private System.Windows.Forms.Label BusLbl;
		private System.Windows.Forms.ComboBox BusCb;
		private System.Windows.Forms.CheckBox ActivateCb;
	}
}
