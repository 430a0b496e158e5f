using System;

namespace Calrito.PDUAPI.ConfigManCtls
{
	partial class BaseCtl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// BaseCtl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.LightGray;
			this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.Name = "BaseCtl";
			this.Size = new System.Drawing.Size(535, 398);
			this.Load += new System.EventHandler(this.BaseCtl_Load);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.BaseCtl_Paint);
			this.Resize += new System.EventHandler(this.BaseCtl_Resize);
			this.ResumeLayout(false);

		}

		#endregion
	}
}
