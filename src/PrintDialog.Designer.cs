namespace Magjector
{
	partial class PrintDialog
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
			this.PrinterComboBox = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.PaperComboBox = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.PreviewButton = new System.Windows.Forms.Button();
			this.PrintButton = new System.Windows.Forms.Button();
			this.CloseButton = new System.Windows.Forms.Button();
			this.label3 = new System.Windows.Forms.Label();
			this.LandscapeRadioButton = new System.Windows.Forms.RadioButton();
			this.PortraitRadioButton = new System.Windows.Forms.RadioButton();
			this.label4 = new System.Windows.Forms.Label();
			this.LeftMarginUpDown = new System.Windows.Forms.NumericUpDown();
			this.RightMarginUpDown = new System.Windows.Forms.NumericUpDown();
			this.TopMarginUpDown = new System.Windows.Forms.NumericUpDown();
			this.BottomMarginUpDown = new System.Windows.Forms.NumericUpDown();
			this.OrientationGroupBox = new System.Windows.Forms.GroupBox();
			this.MarginUnitLabel = new System.Windows.Forms.Label();
			this.MarginPanel = new System.Windows.Forms.Panel();
			this.ActualPanel = new System.Windows.Forms.Panel();
			this.PageFromUpDown = new System.Windows.Forms.NumericUpDown();
			this.PagesLabel = new System.Windows.Forms.Label();
			this.Pages2Label = new System.Windows.Forms.Label();
			this.PageToUpDown = new System.Windows.Forms.NumericUpDown();
			this.PaperPanel = new System.Windows.Forms.Panel();
			this.CopiesUpDown = new System.Windows.Forms.NumericUpDown();
			this.CopiesLabel = new System.Windows.Forms.Label();
			this.ColorCheckBox = new System.Windows.Forms.CheckBox();
			this.label5 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.label10 = new System.Windows.Forms.Label();
			this.FontLabel = new System.Windows.Forms.Label();
			this.FontSizeUpDown = new System.Windows.Forms.NumericUpDown();
			this.FontUnitLabel = new System.Windows.Forms.Label();
			( (System.ComponentModel.ISupportInitialize)( this.LeftMarginUpDown ) ).BeginInit();
			( (System.ComponentModel.ISupportInitialize)( this.RightMarginUpDown ) ).BeginInit();
			( (System.ComponentModel.ISupportInitialize)( this.TopMarginUpDown ) ).BeginInit();
			( (System.ComponentModel.ISupportInitialize)( this.BottomMarginUpDown ) ).BeginInit();
			this.OrientationGroupBox.SuspendLayout();
			this.MarginPanel.SuspendLayout();
			( (System.ComponentModel.ISupportInitialize)( this.PageFromUpDown ) ).BeginInit();
			( (System.ComponentModel.ISupportInitialize)( this.PageToUpDown ) ).BeginInit();
			this.PaperPanel.SuspendLayout();
			( (System.ComponentModel.ISupportInitialize)( this.CopiesUpDown ) ).BeginInit();
			( (System.ComponentModel.ISupportInitialize)( this.FontSizeUpDown ) ).BeginInit();
			this.SuspendLayout();
			// 
			// PrinterComboBox
			// 
			this.PrinterComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.PrinterComboBox.FormattingEnabled = true;
			this.PrinterComboBox.Location = new System.Drawing.Point( 86, 12 );
			this.PrinterComboBox.Name = "PrinterComboBox";
			this.PrinterComboBox.Size = new System.Drawing.Size( 240, 20 );
			this.PrinterComboBox.TabIndex = 0;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point( 41, 15 );
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size( 39, 12 );
			this.label1.TabIndex = 1;
			this.label1.Text = "Printer";
			// 
			// PaperComboBox
			// 
			this.PaperComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.PaperComboBox.FormattingEnabled = true;
			this.PaperComboBox.Location = new System.Drawing.Point( 86, 38 );
			this.PaperComboBox.Name = "PaperComboBox";
			this.PaperComboBox.Size = new System.Drawing.Size( 104, 20 );
			this.PaperComboBox.TabIndex = 1;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point( 21, 41 );
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size( 59, 12 );
			this.label2.TabIndex = 1;
			this.label2.Text = "Paper Size";
			// 
			// PreviewButton
			// 
			this.PreviewButton.Location = new System.Drawing.Point( 86, 326 );
			this.PreviewButton.Name = "PreviewButton";
			this.PreviewButton.Size = new System.Drawing.Size( 76, 31 );
			this.PreviewButton.TabIndex = 8;
			this.PreviewButton.Text = "Preview";
			this.PreviewButton.UseVisualStyleBackColor = true;
			this.PreviewButton.Click += new System.EventHandler( this.PreviewButton_Click );
			// 
			// PrintButton
			// 
			this.PrintButton.Location = new System.Drawing.Point( 168, 326 );
			this.PrintButton.Name = "PrintButton";
			this.PrintButton.Size = new System.Drawing.Size( 76, 31 );
			this.PrintButton.TabIndex = 9;
			this.PrintButton.Text = "Print";
			this.PrintButton.UseVisualStyleBackColor = true;
			this.PrintButton.Click += new System.EventHandler( this.PrintButton_Click );
			// 
			// CloseButton
			// 
			this.CloseButton.Location = new System.Drawing.Point( 250, 326 );
			this.CloseButton.Name = "CloseButton";
			this.CloseButton.Size = new System.Drawing.Size( 76, 31 );
			this.CloseButton.TabIndex = 10;
			this.CloseButton.Text = "Cancel";
			this.CloseButton.UseVisualStyleBackColor = true;
			this.CloseButton.Click += new System.EventHandler( this.CloseButton_Click );
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point( 19, 75 );
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size( 61, 12 );
			this.label3.TabIndex = 1;
			this.label3.Text = "Orientation";
			// 
			// LandscapeRadioButton
			// 
			this.LandscapeRadioButton.AutoSize = true;
			this.LandscapeRadioButton.Location = new System.Drawing.Point( 9, 11 );
			this.LandscapeRadioButton.Name = "LandscapeRadioButton";
			this.LandscapeRadioButton.Size = new System.Drawing.Size( 77, 16 );
			this.LandscapeRadioButton.TabIndex = 0;
			this.LandscapeRadioButton.TabStop = true;
			this.LandscapeRadioButton.Text = "Landscape";
			this.LandscapeRadioButton.UseVisualStyleBackColor = true;
			// 
			// PortraitRadioButton
			// 
			this.PortraitRadioButton.AutoSize = true;
			this.PortraitRadioButton.Location = new System.Drawing.Point( 94, 11 );
			this.PortraitRadioButton.Name = "PortraitRadioButton";
			this.PortraitRadioButton.Size = new System.Drawing.Size( 61, 16 );
			this.PortraitRadioButton.TabIndex = 1;
			this.PortraitRadioButton.TabStop = true;
			this.PortraitRadioButton.Text = "Portrait";
			this.PortraitRadioButton.UseVisualStyleBackColor = true;
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point( 24, 104 );
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size( 56, 24 );
			this.label4.TabIndex = 1;
			this.label4.Text = "Alignment\r\n/Margin";
			this.label4.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// LeftMarginUpDown
			// 
			this.LeftMarginUpDown.Location = new System.Drawing.Point( 4, 80 );
			this.LeftMarginUpDown.Maximum = new decimal( new int[] { 99, 0, 0, 0 } );
			this.LeftMarginUpDown.Name = "LeftMarginUpDown";
			this.LeftMarginUpDown.Size = new System.Drawing.Size( 34, 19 );
			this.LeftMarginUpDown.TabIndex = 0;
			this.LeftMarginUpDown.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.LeftMarginUpDown.Value = new decimal( new int[] { 10, 0, 0, 0 } );
			// 
			// RightMarginUpDown
			// 
			this.RightMarginUpDown.Location = new System.Drawing.Point( 202, 80 );
			this.RightMarginUpDown.Maximum = new decimal( new int[] { 99, 0, 0, 0 } );
			this.RightMarginUpDown.Name = "RightMarginUpDown";
			this.RightMarginUpDown.Size = new System.Drawing.Size( 34, 19 );
			this.RightMarginUpDown.TabIndex = 1;
			this.RightMarginUpDown.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.RightMarginUpDown.Value = new decimal( new int[] { 10, 0, 0, 0 } );
			// 
			// TopMarginUpDown
			// 
			this.TopMarginUpDown.Location = new System.Drawing.Point( 103, 6 );
			this.TopMarginUpDown.Maximum = new decimal( new int[] { 99, 0, 0, 0 } );
			this.TopMarginUpDown.Name = "TopMarginUpDown";
			this.TopMarginUpDown.Size = new System.Drawing.Size( 34, 19 );
			this.TopMarginUpDown.TabIndex = 2;
			this.TopMarginUpDown.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.TopMarginUpDown.Value = new decimal( new int[] { 10, 0, 0, 0 } );
			// 
			// BottomMarginUpDown
			// 
			this.BottomMarginUpDown.Location = new System.Drawing.Point( 103, 155 );
			this.BottomMarginUpDown.Maximum = new decimal( new int[] { 99, 0, 0, 0 } );
			this.BottomMarginUpDown.Name = "BottomMarginUpDown";
			this.BottomMarginUpDown.Size = new System.Drawing.Size( 34, 19 );
			this.BottomMarginUpDown.TabIndex = 3;
			this.BottomMarginUpDown.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.BottomMarginUpDown.Value = new decimal( new int[] { 10, 0, 0, 0 } );
			// 
			// OrientationGroupBox
			// 
			this.OrientationGroupBox.Controls.Add( this.PortraitRadioButton );
			this.OrientationGroupBox.Controls.Add( this.LandscapeRadioButton );
			this.OrientationGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.OrientationGroupBox.Location = new System.Drawing.Point( 86, 62 );
			this.OrientationGroupBox.Name = "OrientationGroupBox";
			this.OrientationGroupBox.Size = new System.Drawing.Size( 162, 33 );
			this.OrientationGroupBox.TabIndex = 2;
			this.OrientationGroupBox.TabStop = false;
			// 
			// MarginUnitLabel
			// 
			this.MarginUnitLabel.AutoSize = true;
			this.MarginUnitLabel.Location = new System.Drawing.Point( 207, 162 );
			this.MarginUnitLabel.Name = "MarginUnitLabel";
			this.MarginUnitLabel.Size = new System.Drawing.Size( 31, 12 );
			this.MarginUnitLabel.TabIndex = 1;
			this.MarginUnitLabel.Text = "(mm)";
			// 
			// MarginPanel
			// 
			this.MarginPanel.BackColor = System.Drawing.Color.White;
			this.MarginPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.MarginPanel.Controls.Add( this.ActualPanel );
			this.MarginPanel.ForeColor = System.Drawing.Color.Black;
			this.MarginPanel.Location = new System.Drawing.Point( 42, 31 );
			this.MarginPanel.Name = "MarginPanel";
			this.MarginPanel.Size = new System.Drawing.Size( 156, 118 );
			this.MarginPanel.TabIndex = 19;
			this.MarginPanel.MouseClick += new System.Windows.Forms.MouseEventHandler( this.MarginPanel_MouseClick );
			// 
			// ActualPanel
			// 
			this.ActualPanel.BackColor = System.Drawing.Color.Gray;
			this.ActualPanel.Location = new System.Drawing.Point( 16, 12 );
			this.ActualPanel.Name = "ActualPanel";
			this.ActualPanel.Size = new System.Drawing.Size( 124, 94 );
			this.ActualPanel.TabIndex = 0;
			this.ActualPanel.MouseClick += new System.Windows.Forms.MouseEventHandler( this.ActualPanel_MouseClick );
			// 
			// PageFromUpDown
			// 
			this.PageFromUpDown.Location = new System.Drawing.Point( 86, 292 );
			this.PageFromUpDown.Maximum = new decimal( new int[] { 999, 0, 0, 0 } );
			this.PageFromUpDown.Minimum = new decimal( new int[] { 1, 0, 0, 0 } );
			this.PageFromUpDown.Name = "PageFromUpDown";
			this.PageFromUpDown.Size = new System.Drawing.Size( 40, 19 );
			this.PageFromUpDown.TabIndex = 5;
			this.PageFromUpDown.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.PageFromUpDown.Value = new decimal( new int[] { 1, 0, 0, 0 } );
			// 
			// PagesLabel
			// 
			this.PagesLabel.AutoSize = true;
			this.PagesLabel.Location = new System.Drawing.Point( 44, 294 );
			this.PagesLabel.Name = "PagesLabel";
			this.PagesLabel.Size = new System.Drawing.Size( 36, 12 );
			this.PagesLabel.TabIndex = 1;
			this.PagesLabel.Text = "Pages";
			// 
			// Pages2Label
			// 
			this.Pages2Label.AutoSize = true;
			this.Pages2Label.Location = new System.Drawing.Point( 129, 294 );
			this.Pages2Label.Name = "Pages2Label";
			this.Pages2Label.Size = new System.Drawing.Size( 11, 12 );
			this.Pages2Label.TabIndex = 1;
			this.Pages2Label.Text = "-";
			// 
			// PageToUpDown
			// 
			this.PageToUpDown.Location = new System.Drawing.Point( 140, 292 );
			this.PageToUpDown.Maximum = new decimal( new int[] { 999, 0, 0, 0 } );
			this.PageToUpDown.Minimum = new decimal( new int[] { 1, 0, 0, 0 } );
			this.PageToUpDown.Name = "PageToUpDown";
			this.PageToUpDown.Size = new System.Drawing.Size( 40, 19 );
			this.PageToUpDown.TabIndex = 6;
			this.PageToUpDown.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.PageToUpDown.Value = new decimal( new int[] { 999, 0, 0, 0 } );
			// 
			// PaperPanel
			// 
			this.PaperPanel.BackColor = System.Drawing.Color.White;
			this.PaperPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.PaperPanel.Controls.Add( this.MarginPanel );
			this.PaperPanel.Controls.Add( this.MarginUnitLabel );
			this.PaperPanel.Controls.Add( this.BottomMarginUpDown );
			this.PaperPanel.Controls.Add( this.TopMarginUpDown );
			this.PaperPanel.Controls.Add( this.RightMarginUpDown );
			this.PaperPanel.Controls.Add( this.LeftMarginUpDown );
			this.PaperPanel.Location = new System.Drawing.Point( 86, 103 );
			this.PaperPanel.Name = "PaperPanel";
			this.PaperPanel.Size = new System.Drawing.Size( 240, 180 );
			this.PaperPanel.TabIndex = 4;
			// 
			// CopiesUpDown
			// 
			this.CopiesUpDown.Location = new System.Drawing.Point( 286, 292 );
			this.CopiesUpDown.Maximum = new decimal( new int[] { 999, 0, 0, 0 } );
			this.CopiesUpDown.Minimum = new decimal( new int[] { 1, 0, 0, 0 } );
			this.CopiesUpDown.Name = "CopiesUpDown";
			this.CopiesUpDown.Size = new System.Drawing.Size( 40, 19 );
			this.CopiesUpDown.TabIndex = 7;
			this.CopiesUpDown.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.CopiesUpDown.Value = new decimal( new int[] { 1, 0, 0, 0 } );
			// 
			// CopiesLabel
			// 
			this.CopiesLabel.AutoSize = true;
			this.CopiesLabel.Location = new System.Drawing.Point( 240, 294 );
			this.CopiesLabel.Name = "CopiesLabel";
			this.CopiesLabel.Size = new System.Drawing.Size( 40, 12 );
			this.CopiesLabel.TabIndex = 1;
			this.CopiesLabel.Text = "Copies";
			// 
			// ColorCheckBox
			// 
			this.ColorCheckBox.AutoSize = true;
			this.ColorCheckBox.Location = new System.Drawing.Point( 268, 74 );
			this.ColorCheckBox.Name = "ColorCheckBox";
			this.ColorCheckBox.Size = new System.Drawing.Size( 15, 14 );
			this.ColorCheckBox.TabIndex = 3;
			this.ColorCheckBox.UseVisualStyleBackColor = true;
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.BackColor = System.Drawing.Color.Transparent;
			this.label5.ForeColor = System.Drawing.Color.Red;
			this.label5.Location = new System.Drawing.Point( 284, 75 );
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size( 13, 12 );
			this.label5.TabIndex = 24;
			this.label5.Text = "C";
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point( 294, 75 );
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size( 13, 12 );
			this.label6.TabIndex = 24;
			this.label6.Text = "C";
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.BackColor = System.Drawing.Color.Transparent;
			this.label7.ForeColor = System.Drawing.Color.FromArgb( 255, 128, 0 );
			this.label7.Location = new System.Drawing.Point( 292, 75 );
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size( 11, 12 );
			this.label7.TabIndex = 24;
			this.label7.Text = "o";
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.BackColor = System.Drawing.Color.Transparent;
			this.label8.ForeColor = System.Drawing.Color.Green;
			this.label8.Location = new System.Drawing.Point( 299, 75 );
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size( 8, 12 );
			this.label8.TabIndex = 24;
			this.label8.Text = "l";
			// 
			// label9
			// 
			this.label9.AutoSize = true;
			this.label9.BackColor = System.Drawing.Color.Transparent;
			this.label9.ForeColor = System.Drawing.Color.Magenta;
			this.label9.Location = new System.Drawing.Point( 304, 75 );
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size( 11, 12 );
			this.label9.TabIndex = 24;
			this.label9.Text = "o";
			// 
			// label10
			// 
			this.label10.AutoSize = true;
			this.label10.BackColor = System.Drawing.Color.Transparent;
			this.label10.ForeColor = System.Drawing.Color.Blue;
			this.label10.Location = new System.Drawing.Point( 312, 75 );
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size( 9, 12 );
			this.label10.TabIndex = 24;
			this.label10.Text = "r";
			// 
			// FontLabel
			// 
			this.FontLabel.AutoSize = true;
			this.FontLabel.Location = new System.Drawing.Point( 209, 41 );
			this.FontLabel.Name = "FontLabel";
			this.FontLabel.Size = new System.Drawing.Size( 28, 12 );
			this.FontLabel.TabIndex = 1;
			this.FontLabel.Text = "Font";
			// 
			// FontSizeUpDown
			// 
			this.FontSizeUpDown.DecimalPlaces = 1;
			this.FontSizeUpDown.Location = new System.Drawing.Point( 243, 38 );
			this.FontSizeUpDown.Maximum = new decimal( new int[] { 50, 0, 0, 0 } );
			this.FontSizeUpDown.Minimum = new decimal( new int[] { 5, 0, 0, 0 } );
			this.FontSizeUpDown.Name = "FontSizeUpDown";
			this.FontSizeUpDown.Size = new System.Drawing.Size( 42, 19 );
			this.FontSizeUpDown.TabIndex = 2;
			this.FontSizeUpDown.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.FontSizeUpDown.Value = new decimal( new int[] { 9, 0, 0, 0 } );
			// 
			// FontUnitLabel
			// 
			this.FontUnitLabel.AutoSize = true;
			this.FontUnitLabel.Location = new System.Drawing.Point( 287, 41 );
			this.FontUnitLabel.Name = "FontUnitLabel";
			this.FontUnitLabel.Size = new System.Drawing.Size( 44, 12 );
			this.FontUnitLabel.TabIndex = 1;
			this.FontUnitLabel.Text = "pt(max)";
			// 
			// PrintDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 12F );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size( 351, 369 );
			this.Controls.Add( this.FontSizeUpDown );
			this.Controls.Add( this.label10 );
			this.Controls.Add( this.label9 );
			this.Controls.Add( this.label8 );
			this.Controls.Add( this.label7 );
			this.Controls.Add( this.label6 );
			this.Controls.Add( this.label5 );
			this.Controls.Add( this.ColorCheckBox );
			this.Controls.Add( this.PaperPanel );
			this.Controls.Add( this.PageToUpDown );
			this.Controls.Add( this.Pages2Label );
			this.Controls.Add( this.CopiesLabel );
			this.Controls.Add( this.PagesLabel );
			this.Controls.Add( this.CopiesUpDown );
			this.Controls.Add( this.PageFromUpDown );
			this.Controls.Add( this.OrientationGroupBox );
			this.Controls.Add( this.label4 );
			this.Controls.Add( this.label3 );
			this.Controls.Add( this.CloseButton );
			this.Controls.Add( this.PrintButton );
			this.Controls.Add( this.PreviewButton );
			this.Controls.Add( this.FontUnitLabel );
			this.Controls.Add( this.FontLabel );
			this.Controls.Add( this.label2 );
			this.Controls.Add( this.label1 );
			this.Controls.Add( this.PaperComboBox );
			this.Controls.Add( this.PrinterComboBox );
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PrintDialog";
			this.Text = "Print - Magjector";
			this.TopMost = true;
			this.Load += new System.EventHandler( this.PrintDialog_Load );
			( (System.ComponentModel.ISupportInitialize)( this.LeftMarginUpDown ) ).EndInit();
			( (System.ComponentModel.ISupportInitialize)( this.RightMarginUpDown ) ).EndInit();
			( (System.ComponentModel.ISupportInitialize)( this.TopMarginUpDown ) ).EndInit();
			( (System.ComponentModel.ISupportInitialize)( this.BottomMarginUpDown ) ).EndInit();
			this.OrientationGroupBox.ResumeLayout( false );
			this.OrientationGroupBox.PerformLayout();
			this.MarginPanel.ResumeLayout( false );
			( (System.ComponentModel.ISupportInitialize)( this.PageFromUpDown ) ).EndInit();
			( (System.ComponentModel.ISupportInitialize)( this.PageToUpDown ) ).EndInit();
			this.PaperPanel.ResumeLayout( false );
			this.PaperPanel.PerformLayout();
			( (System.ComponentModel.ISupportInitialize)( this.CopiesUpDown ) ).EndInit();
			( (System.ComponentModel.ISupportInitialize)( this.FontSizeUpDown ) ).EndInit();
			this.ResumeLayout( false );
			this.PerformLayout();
		}

		private System.Windows.Forms.ComboBox PrinterComboBox;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox PaperComboBox;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button PreviewButton;
		private System.Windows.Forms.Button PrintButton;
		private System.Windows.Forms.Button CloseButton;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.RadioButton LandscapeRadioButton;
		private System.Windows.Forms.RadioButton PortraitRadioButton;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.NumericUpDown LeftMarginUpDown;
		private System.Windows.Forms.NumericUpDown RightMarginUpDown;
		private System.Windows.Forms.NumericUpDown TopMarginUpDown;
		private System.Windows.Forms.NumericUpDown BottomMarginUpDown;
		private System.Windows.Forms.GroupBox OrientationGroupBox;
		private System.Windows.Forms.Label MarginUnitLabel;
		private System.Windows.Forms.Panel MarginPanel;
		private System.Windows.Forms.Panel ActualPanel;
		private System.Windows.Forms.NumericUpDown PageFromUpDown;
		private System.Windows.Forms.Label PagesLabel;
		private System.Windows.Forms.Label Pages2Label;
		private System.Windows.Forms.NumericUpDown PageToUpDown;
		private System.Windows.Forms.Panel PaperPanel;
		private System.Windows.Forms.NumericUpDown CopiesUpDown;
		private System.Windows.Forms.Label CopiesLabel;
		private System.Windows.Forms.CheckBox ColorCheckBox;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.Label FontLabel;
		private System.Windows.Forms.NumericUpDown FontSizeUpDown;
		private System.Windows.Forms.Label FontUnitLabel;
	}
}
