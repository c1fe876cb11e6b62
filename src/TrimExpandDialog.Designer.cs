namespace Magjector
{
	partial class TrimExpandDialog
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
			this.TopUpDown = new System.Windows.Forms.NumericUpDown();
			this.LeftUpDown = new System.Windows.Forms.NumericUpDown();
			this.ResultSizeLabel = new System.Windows.Forms.Label();
			this.RightUpDown = new System.Windows.Forms.NumericUpDown();
			this.BottomUpDown = new System.Windows.Forms.NumericUpDown();
			this.label1 = new System.Windows.Forms.Label();
			this.DoneButton = new System.Windows.Forms.Button();
			this.CloseButton = new System.Windows.Forms.Button();
			( (System.ComponentModel.ISupportInitialize)( this.TopUpDown ) ).BeginInit();
			( (System.ComponentModel.ISupportInitialize)( this.LeftUpDown ) ).BeginInit();
			( (System.ComponentModel.ISupportInitialize)( this.RightUpDown ) ).BeginInit();
			( (System.ComponentModel.ISupportInitialize)( this.BottomUpDown ) ).BeginInit();
			this.SuspendLayout();
			// 
			// TopUpDown
			// 
			this.TopUpDown.Location = new System.Drawing.Point( 96, 12 );
			this.TopUpDown.Name = "TopUpDown";
			this.TopUpDown.Size = new System.Drawing.Size( 64, 19 );
			this.TopUpDown.TabIndex = 0;
			this.TopUpDown.ValueChanged += new System.EventHandler( this.EdgeUpDown_ValueChanged );
			// 
			// LeftUpDown
			// 
			this.LeftUpDown.Location = new System.Drawing.Point( 12, 61 );
			this.LeftUpDown.Name = "LeftUpDown";
			this.LeftUpDown.Size = new System.Drawing.Size( 64, 19 );
			this.LeftUpDown.TabIndex = 1;
			this.LeftUpDown.ValueChanged += new System.EventHandler( this.EdgeUpDown_ValueChanged );
			// 
			// ResultSizeLabel
			// 
			this.ResultSizeLabel.BackColor = System.Drawing.Color.White;
			this.ResultSizeLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.ResultSizeLabel.Location = new System.Drawing.Point( 82, 37 );
			this.ResultSizeLabel.Name = "ResultSizeLabel";
			this.ResultSizeLabel.Size = new System.Drawing.Size( 92, 66 );
			this.ResultSizeLabel.TabIndex = 0;
			this.ResultSizeLabel.Text = "0 x 0";
			this.ResultSizeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// RightUpDown
			// 
			this.RightUpDown.Location = new System.Drawing.Point( 180, 61 );
			this.RightUpDown.Name = "RightUpDown";
			this.RightUpDown.Size = new System.Drawing.Size( 64, 19 );
			this.RightUpDown.TabIndex = 2;
			this.RightUpDown.ValueChanged += new System.EventHandler( this.EdgeUpDown_ValueChanged );
			// 
			// BottomUpDown
			// 
			this.BottomUpDown.Location = new System.Drawing.Point( 96, 109 );
			this.BottomUpDown.Name = "BottomUpDown";
			this.BottomUpDown.Size = new System.Drawing.Size( 64, 19 );
			this.BottomUpDown.TabIndex = 3;
			this.BottomUpDown.ValueChanged += new System.EventHandler( this.EdgeUpDown_ValueChanged );
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point( 40, 139 );
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size( 176, 12 );
			this.label1.TabIndex = 0;
			this.label1.Text = "(px)  + : Expand   - : Trim";
			// 
			// DoneButton
			// 
			this.DoneButton.Location = new System.Drawing.Point( 50, 162 );
			this.DoneButton.Name = "DoneButton";
			this.DoneButton.Size = new System.Drawing.Size( 76, 31 );
			this.DoneButton.TabIndex = 4;
			this.DoneButton.Text = "Done";
			this.DoneButton.UseVisualStyleBackColor = true;
			this.DoneButton.Click += new System.EventHandler( this.DoneButton_Click );
			// 
			// CloseButton
			// 
			this.CloseButton.Location = new System.Drawing.Point( 132, 162 );
			this.CloseButton.Name = "CloseButton";
			this.CloseButton.Size = new System.Drawing.Size( 76, 31 );
			this.CloseButton.TabIndex = 5;
			this.CloseButton.Text = "Cancel";
			this.CloseButton.UseVisualStyleBackColor = true;
			this.CloseButton.Click += new System.EventHandler( this.CloseButton_Click );
			// 
			// TrimExpandDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 12F );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size( 256, 205 );
			this.Controls.Add( this.CloseButton );
			this.Controls.Add( this.DoneButton );
			this.Controls.Add( this.label1 );
			this.Controls.Add( this.BottomUpDown );
			this.Controls.Add( this.RightUpDown );
			this.Controls.Add( this.ResultSizeLabel );
			this.Controls.Add( this.LeftUpDown );
			this.Controls.Add( this.TopUpDown );
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "TrimExpandDialog";
			this.Text = "Trim / Expand - Magjector";
			this.TopMost = true;
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler( this.TrimExpandDialog_FormClosed );
			this.Load += new System.EventHandler( this.TrimExpandDialog_Load );
			( (System.ComponentModel.ISupportInitialize)( this.TopUpDown ) ).EndInit();
			( (System.ComponentModel.ISupportInitialize)( this.LeftUpDown ) ).EndInit();
			( (System.ComponentModel.ISupportInitialize)( this.RightUpDown ) ).EndInit();
			( (System.ComponentModel.ISupportInitialize)( this.BottomUpDown ) ).EndInit();
			this.ResumeLayout( false );
			this.PerformLayout();
		}

		private System.Windows.Forms.NumericUpDown TopUpDown;
		private System.Windows.Forms.NumericUpDown LeftUpDown;
		private System.Windows.Forms.Label ResultSizeLabel;
		private System.Windows.Forms.NumericUpDown RightUpDown;
		private System.Windows.Forms.NumericUpDown BottomUpDown;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button DoneButton;
		private System.Windows.Forms.Button CloseButton;
	}
}
