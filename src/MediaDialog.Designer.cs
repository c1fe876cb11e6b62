namespace Magjector {
    partial class MediaDialog {
        private System.ComponentModel.IContainer components=null;

        protected override void Dispose(bool disposing) {
            if(disposing&&(components!=null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            System.Windows.Forms.DataGridViewCellStyle noCellStyle=new System.Windows.Forms.DataGridViewCellStyle();
            this.MediaGrid=new System.Windows.Forms.DataGridView();
            this.AddButton=new System.Windows.Forms.Button();
            this.AddCurrentButton=new System.Windows.Forms.Button();
            this.DeleteButton=new System.Windows.Forms.Button();
            this.DeleteAllButton=new System.Windows.Forms.Button();
            this.Done=new System.Windows.Forms.Button();
            this.FolderPathTextBox=new System.Windows.Forms.TextBox();
            this.FolderBrowseButton=new System.Windows.Forms.Button();
            this.RenameButton=new System.Windows.Forms.Button();
            this.NoColumn=new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MediaColumn=new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.NameColumn=new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.MediaGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // MediaGrid
            // 
            this.MediaGrid.AllowUserToAddRows=false;
            this.MediaGrid.AllowUserToDeleteRows=false;
            this.MediaGrid.AllowUserToResizeColumns=false;
            this.MediaGrid.AllowUserToResizeRows=false;
            this.MediaGrid.ColumnHeadersHeightSizeMode=System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.MediaGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.NoColumn,
            this.MediaColumn,
            this.NameColumn});
            this.MediaGrid.Location=new System.Drawing.Point(12,50);
            this.MediaGrid.Name="MediaGrid";
            this.MediaGrid.ReadOnly=true;
            this.MediaGrid.RowHeadersVisible=false;
            this.MediaGrid.RowTemplate.Height=21;
            this.MediaGrid.ScrollBars=System.Windows.Forms.ScrollBars.Vertical;
            this.MediaGrid.SelectionMode=System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.MediaGrid.Size=new System.Drawing.Size(271,211);
            this.MediaGrid.TabIndex=2;
            this.MediaGrid.CellPainting+=new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.MediaGrid_CellPainting);
            this.MediaGrid.SelectionChanged+=new System.EventHandler(this.MediaGrid_SelectionChanged);
            // 
            // AddButton
            // 
            this.AddButton.Location=new System.Drawing.Point(12,268);
            this.AddButton.Name="AddButton";
            this.AddButton.Size=new System.Drawing.Size(50,28);
            this.AddButton.TabIndex=3;
            this.AddButton.Text="Add";
            this.AddButton.UseVisualStyleBackColor=true;
            this.AddButton.Click+=new System.EventHandler(this.AddButton_Click);
            // 
            // AddCurrentButton
            // 
            this.AddCurrentButton.BackgroundImageLayout=System.Windows.Forms.ImageLayout.Zoom;
            this.AddCurrentButton.Location=new System.Drawing.Point(12,302);
            this.AddCurrentButton.Name="AddCurrentButton";
            this.AddCurrentButton.Size=new System.Drawing.Size(40,28);
            this.AddCurrentButton.TabIndex=7;
            this.AddCurrentButton.UseVisualStyleBackColor=true;
            this.AddCurrentButton.Click+=new System.EventHandler(this.AddCurrentButton_Click);
            // 
            // DeleteButton
            // 
            this.DeleteButton.Location=new System.Drawing.Point(141,268);
            this.DeleteButton.Name="DeleteButton";
            this.DeleteButton.Size=new System.Drawing.Size(61,28);
            this.DeleteButton.TabIndex=5;
            this.DeleteButton.Text="Delete";
            this.DeleteButton.UseVisualStyleBackColor=true;
            this.DeleteButton.Click+=new System.EventHandler(this.DeleteButton_Click);
            // 
            // DeleteAllButton
            // 
            this.DeleteAllButton.Location=new System.Drawing.Point(208,268);
            this.DeleteAllButton.Name="DeleteAllButton";
            this.DeleteAllButton.Size=new System.Drawing.Size(75,28);
            this.DeleteAllButton.TabIndex=6;
            this.DeleteAllButton.Text="Delete All";
            this.DeleteAllButton.UseVisualStyleBackColor=true;
            this.DeleteAllButton.Click+=new System.EventHandler(this.DeleteAllButton_Click);
            // 
            // Done
            // 
            this.Done.Location=new System.Drawing.Point(220,302);
            this.Done.Name="Done";
            this.Done.Size=new System.Drawing.Size(63,28);
            this.Done.TabIndex=8;
            this.Done.Text="Done";
            this.Done.UseVisualStyleBackColor=true;
            this.Done.Click+=new System.EventHandler(this.Done_Click);
            // 
            // FolderPathTextBox
            // 
            this.FolderPathTextBox.Font=new System.Drawing.Font("MS UI Gothic",9F,System.Drawing.FontStyle.Regular,System.Drawing.GraphicsUnit.Point,((byte)(128)));
            this.FolderPathTextBox.Location=new System.Drawing.Point(12,12);
            this.FolderPathTextBox.Multiline=true;
            this.FolderPathTextBox.Name="FolderPathTextBox";
            this.FolderPathTextBox.ReadOnly=true;
            this.FolderPathTextBox.Size=new System.Drawing.Size(229,32);
            this.FolderPathTextBox.TabIndex=0;
            this.FolderPathTextBox.TabStop=false;
            // 
            // FolderBrowseButton
            // 
            this.FolderBrowseButton.Location=new System.Drawing.Point(247,12);
            this.FolderBrowseButton.Name="FolderBrowseButton";
            this.FolderBrowseButton.Size=new System.Drawing.Size(35,32);
            this.FolderBrowseButton.TabIndex=1;
            this.FolderBrowseButton.Text="...";
            this.FolderBrowseButton.UseVisualStyleBackColor=true;
            this.FolderBrowseButton.Click+=new System.EventHandler(this.FolderBrowseButton_Click);
            // 
            // RenameButton
            // 
            this.RenameButton.Location=new System.Drawing.Point(68,268);
            this.RenameButton.Name="RenameButton";
            this.RenameButton.Size=new System.Drawing.Size(67,28);
            this.RenameButton.TabIndex=4;
            this.RenameButton.Text="Rename";
            this.RenameButton.UseVisualStyleBackColor=true;
            this.RenameButton.Click+=new System.EventHandler(this.RenameButton_Click);
            // 
            // NoColumn
            // 
            noCellStyle.Alignment=System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.NoColumn.DefaultCellStyle=noCellStyle;
            this.NoColumn.Frozen=true;
            this.NoColumn.HeaderText="No";
            this.NoColumn.Name="NoColumn";
            this.NoColumn.ReadOnly=true;
            this.NoColumn.Resizable=System.Windows.Forms.DataGridViewTriState.False;
            this.NoColumn.SortMode=System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.NoColumn.Width=30;
            // 
            // MediaColumn
            // 
            this.MediaColumn.Frozen=true;
            this.MediaColumn.HeaderText="Media";
            this.MediaColumn.Name="MediaColumn";
            this.MediaColumn.ReadOnly=true;
            this.MediaColumn.Resizable=System.Windows.Forms.DataGridViewTriState.False;
            this.MediaColumn.SortMode=System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.MediaColumn.Width=40;
            // 
            // NameColumn
            // 
            this.NameColumn.Frozen=true;
            this.NameColumn.HeaderText="Name";
            this.NameColumn.Name="NameColumn";
            this.NameColumn.ReadOnly=true;
            this.NameColumn.Resizable=System.Windows.Forms.DataGridViewTriState.False;
            this.NameColumn.SortMode=System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.NameColumn.Width=200;
            // 
            // MediaDialog
            // 
            this.AutoScaleDimensions=new System.Drawing.SizeF(6F,12F);
            this.AutoScaleMode=System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize=new System.Drawing.Size(293,341);
            this.Controls.Add(this.RenameButton);
            this.Controls.Add(this.FolderBrowseButton);
            this.Controls.Add(this.FolderPathTextBox);
            this.Controls.Add(this.Done);
            this.Controls.Add(this.DeleteAllButton);
            this.Controls.Add(this.DeleteButton);
            this.Controls.Add(this.AddCurrentButton);
            this.Controls.Add(this.AddButton);
            this.Controls.Add(this.MediaGrid);
            this.FormBorderStyle=System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox=false;
            this.MinimizeBox=false;
            this.Name="MediaDialog";
            this.Text="Media Manager - Magjector";
            this.TopMost=true;
            this.Load+=new System.EventHandler(this.MediaDialog_Load);
            ((System.ComponentModel.ISupportInitialize)(this.MediaGrid)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.DataGridView MediaGrid;
        private System.Windows.Forms.Button AddButton;
        private System.Windows.Forms.Button AddCurrentButton;
        private System.Windows.Forms.Button DeleteButton;
        private System.Windows.Forms.Button DeleteAllButton;
        private System.Windows.Forms.Button Done;
        private System.Windows.Forms.TextBox FolderPathTextBox;
        private System.Windows.Forms.Button FolderBrowseButton;
        private System.Windows.Forms.Button RenameButton;
        private System.Windows.Forms.DataGridViewTextBoxColumn NoColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn MediaColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn NameColumn;
    }
}
