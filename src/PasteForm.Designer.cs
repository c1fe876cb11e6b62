namespace Magjector {
    partial class PasteForm {
        private System.ComponentModel.IContainer components=null;

        protected override void Dispose(bool disposing) {
            if(disposing&&(components!=null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.PastePictureBox=new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.PastePictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // PastePictureBox
            // 
            this.PastePictureBox.Location=new System.Drawing.Point(0,0);
            this.PastePictureBox.Name="PastePictureBox";
            this.PastePictureBox.Size=new System.Drawing.Size(100,100);
            this.PastePictureBox.TabIndex=0;
            this.PastePictureBox.TabStop=false;
            // 
            // PasteForm
            // 
            this.AutoScaleDimensions=new System.Drawing.SizeF(6F,12F);
            this.AutoScaleMode=System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize=new System.Drawing.Size(292,266);
            this.ControlBox=false;
            this.Controls.Add(this.PastePictureBox);
            this.FormBorderStyle=System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox=false;
            this.MinimizeBox=false;
            this.Name="PasteForm";
            this.Text="PasteForm";
            this.TopMost=true;
            this.Load+=new System.EventHandler(this.PasteForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.PastePictureBox)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.PictureBox PastePictureBox;
    }
}
