namespace Magjector
{
	partial class ZoomDialog
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose( bool disposing )
		{
			if ( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.OriginalSizeLabel = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.ZoomUpDown = new System.Windows.Forms.NumericUpDown();
			this.label3 = new System.Windows.Forms.Label();
			this.WidthUpDown = new System.Windows.Forms.NumericUpDown();
			this.label4 = new System.Windows.Forms.Label();
			this.HeightUpDown = new System.Windows.Forms.NumericUpDown();
			this.DoneButton = new System.Windows.Forms.Button();
			this.CloseButton = new System.Windows.Forms.Button();
			( (System.ComponentModel.ISupportInitialize)( this.ZoomUpDown ) ).BeginInit();
			( (System.ComponentModel.ISupportInitialize)( this.WidthUpDown ) ).BeginInit();
			( (System.ComponentModel.ISupportInitialize)( this.HeightUpDown ) ).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point( 12, 15 );
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size( 45, 12 );
			this.label1.TabIndex = 0;
			this.label1.Text = "Original";
			// 
			// OriginalSizeLabel
			// 
			this.OriginalSizeLabel.AutoSize = true;
			this.OriginalSizeLabel.Location = new System.Drawing.Point( 88, 15 );
			this.OriginalSizeLabel.Name = "OriginalSizeLabel";
			this.OriginalSizeLabel.Size = new System.Drawing.Size( 35, 12 );
			this.OriginalSizeLabel.TabIndex = 0;
			this.OriginalSizeLabel.Text = "0 x 0";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point( 12, 41 );
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size( 53, 12 );
			this.label2.TabIndex = 0;
			this.label2.Text = "Zoom (%)";
			// 
			// ZoomUpDown
			// 
			this.ZoomUpDown.Location = new System.Drawing.Point( 88, 39 );
			this.ZoomUpDown.Name = "ZoomUpDown";
			this.ZoomUpDown.Size = new System.Drawing.Size( 80, 19 );
			this.ZoomUpDown.TabIndex = 0;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point( 12, 66 );
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size( 59, 12 );
			this.label3.TabIndex = 0;
			this.label3.Text = "Width (px)";
			// 
			// WidthUpDown
			// 
			this.WidthUpDown.Location = new System.Drawing.Point( 88, 64 );
			this.WidthUpDown.Name = "WidthUpDown";
			this.WidthUpDown.Size = new System.Drawing.Size( 80, 19 );
			this.WidthUpDown.TabIndex = 1;
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point( 12, 91 );
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size( 64, 12 );
			this.label4.TabIndex = 0;
			this.label4.Text = "Height (px)";
			// 
			// HeightUpDown
			// 
			this.HeightUpDown.Location = new System.Drawing.Point( 88, 89 );
			this.HeightUpDown.Name = "HeightUpDown";
			this.HeightUpDown.Size = new System.Drawing.Size( 80, 19 );
			this.HeightUpDown.TabIndex = 2;
			// 
			// DoneButton
			// 
			this.DoneButton.Location = new System.Drawing.Point( 14, 122 );
			this.DoneButton.Name = "DoneButton";
			this.DoneButton.Size = new System.Drawing.Size( 76, 31 );
			this.DoneButton.TabIndex = 3;
			this.DoneButton.Text = "Done";
			this.DoneButton.UseVisualStyleBackColor = true;
			this.DoneButton.Click += new System.EventHandler( this.DoneButton_Click );
			// 
			// CloseButton
			// 
			this.CloseButton.Location = new System.Drawing.Point( 96, 122 );
			this.CloseButton.Name = "CloseButton";
			this.CloseButton.Size = new System.Drawing.Size( 76, 31 );
			this.CloseButton.TabIndex = 4;
			this.CloseButton.Text = "Cancel";
			this.CloseButton.UseVisualStyleBackColor = true;
			this.CloseButton.Click += new System.EventHandler( this.CloseButton_Click );
			// 
			// ZoomDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 12F );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size( 186, 165 );
			this.Controls.Add( this.CloseButton );
			this.Controls.Add( this.DoneButton );
			this.Controls.Add( this.HeightUpDown );
			this.Controls.Add( this.label4 );
			this.Controls.Add( this.WidthUpDown );
			this.Controls.Add( this.label3 );
			this.Controls.Add( this.ZoomUpDown );
			this.Controls.Add( this.label2 );
			this.Controls.Add( this.OriginalSizeLabel );
			this.Controls.Add( this.label1 );
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ZoomDialog";
			this.Text = "Zoom - Magjector";
			this.TopMost = true;
			this.Load += new System.EventHandler( this.ZoomDialog_Load );
			( (System.ComponentModel.ISupportInitialize)( this.ZoomUpDown ) ).EndInit();
			( (System.ComponentModel.ISupportInitialize)( this.WidthUpDown ) ).EndInit();
			( (System.ComponentModel.ISupportInitialize)( this.HeightUpDown ) ).EndInit();
			this.ResumeLayout( false );
			this.PerformLayout();
		}

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label OriginalSizeLabel;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.NumericUpDown ZoomUpDown;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.NumericUpDown WidthUpDown;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.NumericUpDown HeightUpDown;
		private System.Windows.Forms.Button DoneButton;
		private System.Windows.Forms.Button CloseButton;
	}
}
