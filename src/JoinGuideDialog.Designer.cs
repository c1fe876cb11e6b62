namespace Magjector {
	partial class JoinGuideDialog {
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			this.CloseTimer = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// CloseTimer
			// 
			this.CloseTimer.Tick += new System.EventHandler(this.CloseTimer_Tick);
			// 
			// JoinGuideDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(800, 450);
			this.ControlBox = false;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "JoinGuideDialog";
			this.Opacity = 0.5D;
			this.TopMost = true;
			this.TransparencyKey = System.Drawing.Color.Blue;
			this.Load += new System.EventHandler(this.JoinGuideDialog_Load);
			this.Shown += new System.EventHandler(this.JoinGuideDialog_Shown);
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.Timer CloseTimer;
	}
}
