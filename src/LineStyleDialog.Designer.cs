namespace Magjector {
	partial class LineStyleDialog {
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
			// LineStyleDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(284, 261);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "LineStyleDialog";
			this.Text = "Line Style - Magjector";
			this.TopMost = true;
			this.Load += new System.EventHandler(this.LineStyleDialog_Load);
			this.Shown += new System.EventHandler(this.LineStyleDialog_Shown);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.LineStyleDialog_Paint);
			this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.LineStyleDialog_KeyUp);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.LineStyleDialog_MouseUp);
			this.ResumeLayout(false);

		}

		#endregion
	}
}
