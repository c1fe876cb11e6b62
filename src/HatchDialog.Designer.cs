namespace Magjector {
	partial class HatchDialog {
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private void InitializeComponent() {
			this.SuspendLayout();
			// 
			// HatchDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(660, 531);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "HatchDialog";
			this.Text = "Hatch - Magjector";
			this.TopMost = true;
			this.Load += new System.EventHandler(this.HatchDialog_Load);
			this.Shown += new System.EventHandler(this.HatchDialog_Shown);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.HatchDialog_Paint);
			this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.HatchDialog_KeyUp);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.HatchDialog_MouseUp);
			this.ResumeLayout(false);

		}

		#endregion
	}
}
