namespace Magjector
{
    partial class OrderDialog
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.OrderListBox = new System.Windows.Forms.ListBox();
            this.FirstButton = new System.Windows.Forms.Button();
            this.BackButton = new System.Windows.Forms.Button();
            this.ForwardButton = new System.Windows.Forms.Button();
            this.LastButton = new System.Windows.Forms.Button();
            this.ExchangeButton = new System.Windows.Forms.Button();
            this.DoneButton = new System.Windows.Forms.Button();
            this.CloseButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // OrderListBox
            // 
            this.OrderListBox.FormattingEnabled = true;
            this.OrderListBox.HorizontalScrollbar = true;
            this.OrderListBox.IntegralHeight = false;
            this.OrderListBox.ItemHeight = 12;
            this.OrderListBox.Location = new System.Drawing.Point(12, 12);
            this.OrderListBox.Name = "OrderListBox";
            this.OrderListBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.OrderListBox.Size = new System.Drawing.Size(360, 238);
            this.OrderListBox.TabIndex = 0;
            this.OrderListBox.SelectedIndexChanged += new System.EventHandler(this.OrderListBox_SelectedIndexChanged);
            // 
            // FirstButton
            // 
            this.FirstButton.Image = global::Magjector.Properties.Resources.First;
            this.FirstButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.FirstButton.Location = new System.Drawing.Point(382, 12);
            this.FirstButton.Name = "FirstButton";
            this.FirstButton.Size = new System.Drawing.Size(90, 28);
            this.FirstButton.TabIndex = 1;
            this.FirstButton.Text = "First";
            this.FirstButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.FirstButton.UseVisualStyleBackColor = true;
            this.FirstButton.Click += new System.EventHandler(this.FirstButton_Click);
            // 
            // BackButton
            // 
            this.BackButton.Image = global::Magjector.Properties.Resources.Back;
            this.BackButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.BackButton.Location = new System.Drawing.Point(382, 46);
            this.BackButton.Name = "BackButton";
            this.BackButton.Size = new System.Drawing.Size(90, 28);
            this.BackButton.TabIndex = 2;
            this.BackButton.Text = "Back";
            this.BackButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.BackButton.UseVisualStyleBackColor = true;
            this.BackButton.Click += new System.EventHandler(this.BackButton_Click);
            // 
            // ForwardButton
            // 
            this.ForwardButton.Image = global::Magjector.Properties.Resources.Forward;
            this.ForwardButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.ForwardButton.Location = new System.Drawing.Point(382, 80);
            this.ForwardButton.Name = "ForwardButton";
            this.ForwardButton.Size = new System.Drawing.Size(90, 28);
            this.ForwardButton.TabIndex = 3;
            this.ForwardButton.Text = "Forward";
            this.ForwardButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.ForwardButton.UseVisualStyleBackColor = true;
            this.ForwardButton.Click += new System.EventHandler(this.ForwardButton_Click);
            // 
            // LastButton
            // 
            this.LastButton.Image = global::Magjector.Properties.Resources.Last;
            this.LastButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.LastButton.Location = new System.Drawing.Point(382, 114);
            this.LastButton.Name = "LastButton";
            this.LastButton.Size = new System.Drawing.Size(90, 28);
            this.LastButton.TabIndex = 4;
            this.LastButton.Text = "Last";
            this.LastButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.LastButton.UseVisualStyleBackColor = true;
            this.LastButton.Click += new System.EventHandler(this.LastButton_Click);
            // 
            // ExchangeButton
            // 
            this.ExchangeButton.Image = global::Magjector.Properties.Resources.ExchangeButton;
            this.ExchangeButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.ExchangeButton.Location = new System.Drawing.Point(382, 148);
            this.ExchangeButton.Name = "ExchangeButton";
            this.ExchangeButton.Size = new System.Drawing.Size(90, 28);
            this.ExchangeButton.TabIndex = 5;
            this.ExchangeButton.Text = "Exchange";
            this.ExchangeButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.ExchangeButton.UseVisualStyleBackColor = true;
            this.ExchangeButton.Click += new System.EventHandler(this.ExchangeButton_Click);
            // 
            // DoneButton
            // 
            this.DoneButton.Location = new System.Drawing.Point(382, 188);
            this.DoneButton.Name = "DoneButton";
            this.DoneButton.Size = new System.Drawing.Size(90, 28);
            this.DoneButton.TabIndex = 6;
            this.DoneButton.Text = "Done";
            this.DoneButton.UseVisualStyleBackColor = true;
            this.DoneButton.Click += new System.EventHandler(this.DoneButton_Click);
            // 
            // CloseButton
            // 
            this.CloseButton.Location = new System.Drawing.Point(382, 222);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Size = new System.Drawing.Size(90, 28);
            this.CloseButton.TabIndex = 7;
            this.CloseButton.Text = "Cancel";
            this.CloseButton.UseVisualStyleBackColor = true;
            this.CloseButton.Click += new System.EventHandler(this.CloseButton_Click);
            // 
            // OrderDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(484, 262);
            this.Controls.Add(this.CloseButton);
            this.Controls.Add(this.DoneButton);
            this.Controls.Add(this.ExchangeButton);
            this.Controls.Add(this.LastButton);
            this.Controls.Add(this.ForwardButton);
            this.Controls.Add(this.BackButton);
            this.Controls.Add(this.FirstButton);
            this.Controls.Add(this.OrderListBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OrderDialog";
            this.Text = "Display Order - Magjector";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.OrderDialog_Load);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.ListBox OrderListBox;
        private System.Windows.Forms.Button FirstButton;
        private System.Windows.Forms.Button BackButton;
        private System.Windows.Forms.Button ForwardButton;
        private System.Windows.Forms.Button LastButton;
        private System.Windows.Forms.Button ExchangeButton;
        private System.Windows.Forms.Button DoneButton;
        private System.Windows.Forms.Button CloseButton;
    }
}
