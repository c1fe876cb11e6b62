using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Magjector
{
    public partial class CustomColorDialog : Form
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
            var dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.CustomColorGrid = new System.Windows.Forms.DataGridView();
            this.NoColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColorColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColorNameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.AddButton = new System.Windows.Forms.Button();
            this.AddCurrentButton = new System.Windows.Forms.Button();
            this.DeleteButton = new System.Windows.Forms.Button();
            this.DeleteAllButton = new System.Windows.Forms.Button();
            this.CloseButton = new System.Windows.Forms.Button();
            this.Done = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.CustomColorGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // CustomColorGrid
            // 
            this.CustomColorGrid.AllowUserToAddRows = false;
            this.CustomColorGrid.AllowUserToDeleteRows = false;
            this.CustomColorGrid.AllowUserToResizeColumns = false;
            this.CustomColorGrid.AllowUserToResizeRows = false;
            this.CustomColorGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.CustomColorGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.NoColumn,
            this.ColorColumn,
            this.ColorNameColumn});
            this.CustomColorGrid.Location = new System.Drawing.Point(12, 12);
            this.CustomColorGrid.Name = "CustomColorGrid";
            this.CustomColorGrid.ReadOnly = true;
            this.CustomColorGrid.RowHeadersVisible = false;
            this.CustomColorGrid.RowTemplate.Height = 21;
            this.CustomColorGrid.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.CustomColorGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.CustomColorGrid.Size = new System.Drawing.Size(271, 249);
            this.CustomColorGrid.TabIndex = 0;
            this.CustomColorGrid.SelectionChanged += new System.EventHandler(this.CustomColorGrid_SelectionChanged);
            // 
            // NoColumn
            // 
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.NoColumn.DefaultCellStyle = dataGridViewCellStyle1;
            this.NoColumn.Frozen = true;
            this.NoColumn.HeaderText = "No";
            this.NoColumn.Name = "NoColumn";
            this.NoColumn.ReadOnly = true;
            this.NoColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.NoColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.NoColumn.Width = 30;
            // 
            // ColorColumn
            // 
            this.ColorColumn.Frozen = true;
            this.ColorColumn.HeaderText = "Color";
            this.ColorColumn.Name = "ColorColumn";
            this.ColorColumn.ReadOnly = true;
            this.ColorColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.ColorColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.ColorColumn.Width = 40;
            // 
            // ColorNameColumn
            // 
            this.ColorNameColumn.Frozen = true;
            this.ColorNameColumn.HeaderText = "Name";
            this.ColorNameColumn.Name = "ColorNameColumn";
            this.ColorNameColumn.ReadOnly = true;
            this.ColorNameColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.ColorNameColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.ColorNameColumn.Width = 200;
            // 
            // AddButton
            // 
            this.AddButton.Location = new System.Drawing.Point(12, 268);
            this.AddButton.Name = "AddButton";
            this.AddButton.Size = new System.Drawing.Size(50, 28);
            this.AddButton.TabIndex = 1;
            this.AddButton.Text = "Add";
            this.AddButton.UseVisualStyleBackColor = true;
            this.AddButton.Click += new System.EventHandler(this.AddButton_Click);
            // 
            // AddCurrentButton
            // 
            this.AddCurrentButton.Location = new System.Drawing.Point(12, 302);
            this.AddCurrentButton.Name = "AddCurrentButton";
            this.AddCurrentButton.Size = new System.Drawing.Size(40, 28);
            this.AddCurrentButton.TabIndex = 2;
            this.AddCurrentButton.UseVisualStyleBackColor = true;
            this.AddCurrentButton.Click += new System.EventHandler(this.AddCurrentButton_Click);
            // 
            // DeleteButton
            // 
            this.DeleteButton.Location = new System.Drawing.Point(146, 268);
            this.DeleteButton.Name = "DeleteButton";
            this.DeleteButton.Size = new System.Drawing.Size(56, 28);
            this.DeleteButton.TabIndex = 3;
            this.DeleteButton.Text = "Delete";
            this.DeleteButton.UseVisualStyleBackColor = true;
            this.DeleteButton.Click += new System.EventHandler(this.DeleteButton_Click);
            // 
            // DeleteAllButton
            // 
            this.DeleteAllButton.Location = new System.Drawing.Point(208, 268);
            this.DeleteAllButton.Name = "DeleteAllButton";
            this.DeleteAllButton.Size = new System.Drawing.Size(75, 28);
            this.DeleteAllButton.TabIndex = 4;
            this.DeleteAllButton.Text = "Delete All";
            this.DeleteAllButton.UseVisualStyleBackColor = true;
            this.DeleteAllButton.Click += new System.EventHandler(this.DeleteAllButton_Click);
            // 
            // CloseButton
            // 
            this.CloseButton.Location = new System.Drawing.Point(227, 302);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Size = new System.Drawing.Size(56, 28);
            this.CloseButton.TabIndex = 6;
            this.CloseButton.Text = "Cancel";
            this.CloseButton.UseVisualStyleBackColor = true;
            this.CloseButton.Click += new System.EventHandler(this.CloseButton_Click);
            // 
            // Done
            // 
            this.Done.Location = new System.Drawing.Point(165, 302);
            this.Done.Name = "Done";
            this.Done.Size = new System.Drawing.Size(56, 28);
            this.Done.TabIndex = 5;
            this.Done.Text = "Done";
            this.Done.UseVisualStyleBackColor = true;
            this.Done.Click += new System.EventHandler(this.Done_Click);
            // 
            // CustomColorDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(293, 341);
            this.Controls.Add(this.Done);
            this.Controls.Add(this.CloseButton);
            this.Controls.Add(this.DeleteAllButton);
            this.Controls.Add(this.DeleteButton);
            this.Controls.Add(this.AddCurrentButton);
            this.Controls.Add(this.AddButton);
            this.Controls.Add(this.CustomColorGrid);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CustomColorDialog";
            this.Text = "Custom Color Manager - Magjector";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.CustomColorDialog_Load);
            ((System.ComponentModel.ISupportInitialize)(this.CustomColorGrid)).EndInit();
            this.ResumeLayout(false);
        }

        private DataGridView CustomColorGrid;
        private Button AddButton;
        private Button AddCurrentButton;
        private Button DeleteButton;
        private Button DeleteAllButton;
        private Button CloseButton;
        private Button Done;
        private DataGridViewTextBoxColumn NoColumn;
        private DataGridViewTextBoxColumn ColorColumn;
        private DataGridViewTextBoxColumn ColorNameColumn;
    }
}
