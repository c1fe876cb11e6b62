namespace Magjector
{
	partial class MainForm
	{
		/// <summary>
		/// 必要なデザイナー変数です。
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// 使用中のリソースをすべてクリーンアップします。
		/// </summary>
		/// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows フォーム デザイナーで生成されたコード

		/// <summary>
		/// デザイナー サポートに必要なメソッドです。
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			this.ZoomScreenButton = new System.Windows.Forms.Button();
			this.ZoomClipboardButton = new System.Windows.Forms.Button();
			this.ButtonTips = new System.Windows.Forms.ToolTip(this.components);
			this.BlackboardButton = new System.Windows.Forms.Button();
			this.PowerButton = new System.Windows.Forms.Button();
			this.HistoryButton = new System.Windows.Forms.Button();
			this.JointButton = new System.Windows.Forms.Button();
			this.JointCompleteButton = new System.Windows.Forms.Button();
			this.JointCancelButton = new System.Windows.Forms.Button();
			this.MainNotifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
			this.NotifyMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.JointMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.CompleteJointMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.CancelJointMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.JointMenuSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.MagnifyScreenMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.LiveModeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.MagnifyClipboardMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.ShowBlackboardMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.ShowHistoryMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.SelectZoomPowerMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.TargetScreenMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.OpenFileMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.ShowMainWindowMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.HelpMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.ExitMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.TaskBarTimer = new System.Windows.Forms.Timer(this.components);
			this.OpenFileTimer = new System.Windows.Forms.Timer(this.components);
			this.ShowMultiSearchMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.NotifyMenuStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// ZoomScreenButton
			// 
			this.ZoomScreenButton.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.ZoomScreenButton.Location = new System.Drawing.Point(1, 2);
			this.ZoomScreenButton.Name = "ZoomScreenButton";
			this.ZoomScreenButton.Size = new System.Drawing.Size(26, 24);
			this.ZoomScreenButton.TabIndex = 0;
			this.ZoomScreenButton.Text = "S";
			this.ButtonTips.SetToolTip(this.ZoomScreenButton, "Magnify Screen");
			this.ZoomScreenButton.UseVisualStyleBackColor = true;
			this.ZoomScreenButton.Click += new System.EventHandler(this.ZoomScreenButton_Click);
			// 
			// ZoomClipboardButton
			// 
			this.ZoomClipboardButton.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.ZoomClipboardButton.Location = new System.Drawing.Point(28, 2);
			this.ZoomClipboardButton.Name = "ZoomClipboardButton";
			this.ZoomClipboardButton.Size = new System.Drawing.Size(26, 24);
			this.ZoomClipboardButton.TabIndex = 1;
			this.ZoomClipboardButton.Text = "C";
			this.ButtonTips.SetToolTip(this.ZoomClipboardButton, "Magnify Clipboard");
			this.ZoomClipboardButton.UseVisualStyleBackColor = true;
			this.ZoomClipboardButton.Click += new System.EventHandler(this.ZoomClipboardButton_Click);
			// 
			// BlackboardButton
			// 
			this.BlackboardButton.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.BlackboardButton.Location = new System.Drawing.Point(55, 2);
			this.BlackboardButton.Name = "BlackboardButton";
			this.BlackboardButton.Size = new System.Drawing.Size(26, 24);
			this.BlackboardButton.TabIndex = 2;
			this.BlackboardButton.Text = "B";
			this.ButtonTips.SetToolTip(this.BlackboardButton, "Show Blackboard");
			this.BlackboardButton.UseVisualStyleBackColor = true;
			this.BlackboardButton.Click += new System.EventHandler(this.BlackboardButton_Click);
			// 
			// PowerButton
			// 
			this.PowerButton.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.PowerButton.Location = new System.Drawing.Point(109, 2);
			this.PowerButton.Name = "PowerButton";
			this.PowerButton.Size = new System.Drawing.Size(51, 24);
			this.PowerButton.TabIndex = 4;
			this.PowerButton.Text = "900%";
			this.ButtonTips.SetToolTip(this.PowerButton, "Select Zoom Power");
			this.PowerButton.UseVisualStyleBackColor = true;
			this.PowerButton.Click += new System.EventHandler(this.PowerButton_Click);
			// 
			// HistoryButton
			// 
			this.HistoryButton.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.HistoryButton.Location = new System.Drawing.Point(82, 2);
			this.HistoryButton.Name = "HistoryButton";
			this.HistoryButton.Size = new System.Drawing.Size(26, 24);
			this.HistoryButton.TabIndex = 3;
			this.HistoryButton.Text = "H";
			this.ButtonTips.SetToolTip(this.HistoryButton, "Show History");
			this.HistoryButton.UseVisualStyleBackColor = true;
			this.HistoryButton.Click += new System.EventHandler(this.HistoryButton_Click);
			// 
			// JointButton
			// 
			this.JointButton.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.JointButton.ForeColor = System.Drawing.Color.MediumBlue;
			this.JointButton.Location = new System.Drawing.Point(1, 18);
			this.JointButton.Name = "JointButton";
			this.JointButton.Size = new System.Drawing.Size(51, 24);
			this.JointButton.TabIndex = 5;
			this.JointButton.Text = "Join";
			this.JointButton.UseVisualStyleBackColor = true;
			this.JointButton.Visible = false;
			this.JointButton.Click += new System.EventHandler(this.JointButton_Click);
			// 
			// JointCompleteButton
			// 
			this.JointCompleteButton.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.JointCompleteButton.ForeColor = System.Drawing.Color.Green;
			this.JointCompleteButton.Location = new System.Drawing.Point(53, 18);
			this.JointCompleteButton.Name = "JointCompleteButton";
			this.JointCompleteButton.Size = new System.Drawing.Size(51, 24);
			this.JointCompleteButton.TabIndex = 5;
			this.JointCompleteButton.Text = "Comp";
			this.JointCompleteButton.UseVisualStyleBackColor = true;
			this.JointCompleteButton.Visible = false;
			this.JointCompleteButton.Click += new System.EventHandler(this.JointCompleteButton_Click);
			// 
			// JointCancelButton
			// 
			this.JointCancelButton.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.JointCancelButton.Location = new System.Drawing.Point(105, 18);
			this.JointCancelButton.Name = "JointCancelButton";
			this.JointCancelButton.Size = new System.Drawing.Size(55, 24);
			this.JointCancelButton.TabIndex = 5;
			this.JointCancelButton.Text = "Cancel";
			this.JointCancelButton.UseVisualStyleBackColor = true;
			this.JointCancelButton.Visible = false;
			this.JointCancelButton.Click += new System.EventHandler(this.JointCancelButton_Click);
			// 
			// MainNotifyIcon
			// 
			this.MainNotifyIcon.ContextMenuStrip = this.NotifyMenuStrip;
			this.MainNotifyIcon.Icon = ((System.Drawing.Icon)(resources.GetObject("MainNotifyIcon.Icon")));
			this.MainNotifyIcon.Text = "Magjector";
			// 
			// NotifyMenuStrip
			// 
			this.NotifyMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.JointMenuItem,
			this.CompleteJointMenuItem,
			this.CancelJointMenuItem,
			this.JointMenuSeparator,
			this.MagnifyScreenMenuItem,
			this.LiveModeMenuItem,
			this.MagnifyClipboardMenuItem,
			this.ShowBlackboardMenuItem,
			this.ShowHistoryMenuItem,
			this.SelectZoomPowerMenuItem,
			this.toolStripSeparator1,
			this.TargetScreenMenuItem,
			this.OpenFileMenuItem,
			this.ShowMultiSearchMenuItem,
			this.ShowMainWindowMenuItem,
			this.HelpMenuItem,
			this.ExitMenuItem});
			this.NotifyMenuStrip.Name = "NotifyMenuStrip";
			this.NotifyMenuStrip.Size = new System.Drawing.Size(191, 346);
			this.NotifyMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.NotifyMenuStrip_Opening);
			// 
			// JointMenuItem
			// 
			this.JointMenuItem.Name = "JointMenuItem";
			this.JointMenuItem.Size = new System.Drawing.Size(190, 22);
			this.JointMenuItem.Text = "Joint";
			this.JointMenuItem.Click += new System.EventHandler(this.JointButton_Click);
			// 
			// CompleteJointMenuItem
			// 
			this.CompleteJointMenuItem.Name = "CompleteJointMenuItem";
			this.CompleteJointMenuItem.Size = new System.Drawing.Size(190, 22);
			this.CompleteJointMenuItem.Text = "Complete Joint";
			this.CompleteJointMenuItem.Click += new System.EventHandler(this.JointCompleteButton_Click);
			// 
			// CancelJointMenuItem
			// 
			this.CancelJointMenuItem.Name = "CancelJointMenuItem";
			this.CancelJointMenuItem.Size = new System.Drawing.Size(190, 22);
			this.CancelJointMenuItem.Text = "Cancel Joint";
			this.CancelJointMenuItem.Click += new System.EventHandler(this.JointCancelButton_Click);
			// 
			// JointMenuSeparator
			// 
			this.JointMenuSeparator.Name = "JointMenuSeparator";
			this.JointMenuSeparator.Size = new System.Drawing.Size(187, 6);
			// 
			// MagnifyScreenMenuItem
			// 
			this.MagnifyScreenMenuItem.Name = "MagnifyScreenMenuItem";
			this.MagnifyScreenMenuItem.Size = new System.Drawing.Size(190, 22);
			this.MagnifyScreenMenuItem.Text = "S - Magnify Screen";
			this.MagnifyScreenMenuItem.Click += new System.EventHandler(this.ZoomScreenButton_Click);
			// 
			// LiveModeMenuItem
			// 
			this.LiveModeMenuItem.Name = "LiveModeMenuItem";
			this.LiveModeMenuItem.Size = new System.Drawing.Size(190, 22);
			this.LiveModeMenuItem.Text = "      - Live Mode";
			this.LiveModeMenuItem.Click += new System.EventHandler(this.LiveModeMenuItem_Click);
			// 
			// MagnifyClipboardMenuItem
			// 
			this.MagnifyClipboardMenuItem.Name = "MagnifyClipboardMenuItem";
			this.MagnifyClipboardMenuItem.Size = new System.Drawing.Size(190, 22);
			this.MagnifyClipboardMenuItem.Text = "C - Magnify Clipboard";
			this.MagnifyClipboardMenuItem.Click += new System.EventHandler(this.ZoomClipboardButton_Click);
			// 
			// ShowBlackboardMenuItem
			// 
			this.ShowBlackboardMenuItem.Name = "ShowBlackboardMenuItem";
			this.ShowBlackboardMenuItem.Size = new System.Drawing.Size(190, 22);
			this.ShowBlackboardMenuItem.Text = "B - Show Blackboard";
			this.ShowBlackboardMenuItem.Click += new System.EventHandler(this.BlackboardButton_Click);
			// 
			// ShowHistoryMenuItem
			// 
			this.ShowHistoryMenuItem.Name = "ShowHistoryMenuItem";
			this.ShowHistoryMenuItem.Size = new System.Drawing.Size(190, 22);
			this.ShowHistoryMenuItem.Text = "H - Show History";
			this.ShowHistoryMenuItem.Click += new System.EventHandler(this.HistoryButton_Click);
			// 
			// SelectZoomPowerMenuItem
			// 
			this.SelectZoomPowerMenuItem.Name = "SelectZoomPowerMenuItem";
			this.SelectZoomPowerMenuItem.Size = new System.Drawing.Size(190, 22);
			this.SelectZoomPowerMenuItem.Text = "% - Zoom (100%)";
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(187, 6);
			// 
			// TargetScreenMenuItem
			// 
			this.TargetScreenMenuItem.Name = "TargetScreenMenuItem";
			this.TargetScreenMenuItem.Size = new System.Drawing.Size(190, 22);
			this.TargetScreenMenuItem.Text = "Target Screen";
			// 
			// OpenFileMenuItem
			// 
			this.OpenFileMenuItem.Name = "OpenFileMenuItem";
			this.OpenFileMenuItem.Size = new System.Drawing.Size(190, 22);
			this.OpenFileMenuItem.Text = "Open File";
			this.OpenFileMenuItem.Click += new System.EventHandler(this.OpenFileMenuItem_Click);
			// 
			// ShowMainWindowMenuItem
			// 
			this.ShowMainWindowMenuItem.Name = "ShowMainWindowMenuItem";
			this.ShowMainWindowMenuItem.Size = new System.Drawing.Size(190, 22);
			this.ShowMainWindowMenuItem.Text = "Show Main Window";
			this.ShowMainWindowMenuItem.Click += new System.EventHandler(this.ShowMainWindowMenuItem_Click);
			// 
			// HelpMenuItem
			// 
			this.HelpMenuItem.Name = "HelpMenuItem";
			this.HelpMenuItem.Size = new System.Drawing.Size(190, 22);
			this.HelpMenuItem.Text = "Help";
			this.HelpMenuItem.Click += new System.EventHandler(this.HelpMenuItem_Click);
			// 
			// ExitMenuItem
			// 
			this.ExitMenuItem.Name = "ExitMenuItem";
			this.ExitMenuItem.Size = new System.Drawing.Size(190, 22);
			this.ExitMenuItem.Text = "Exit";
			this.ExitMenuItem.Click += new System.EventHandler(this.ExitMenuItem_Click);
			// 
			// TaskBarTimer
			// 
			this.TaskBarTimer.Interval = 1000;
			this.TaskBarTimer.Tick += new System.EventHandler(this.TaskBarTimer_Tick);
			// 
			// OpenFileTimer
			// 
			this.OpenFileTimer.Tick += new System.EventHandler(this.OpenFileTimer_Tick);
			// 
			// ShowMultiSearchMenuItem
			// 
			this.ShowMultiSearchMenuItem.Name = "ShowMultiSearchMenuItem";
			this.ShowMultiSearchMenuItem.Size = new System.Drawing.Size(190, 22);
			this.ShowMultiSearchMenuItem.Text = "Multi Text Search";
			this.ShowMultiSearchMenuItem.Click += new System.EventHandler(this.ShowMultiSearchMenuItem_Click);
			// 
			// MainForm
			// 
			this.AllowDrop = true;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 11F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(162, 28);
			this.Controls.Add(this.JointCancelButton);
			this.Controls.Add(this.JointCompleteButton);
			this.Controls.Add(this.JointButton);
			this.Controls.Add(this.HistoryButton);
			this.Controls.Add(this.BlackboardButton);
			this.Controls.Add(this.ZoomClipboardButton);
			this.Controls.Add(this.PowerButton);
			this.Controls.Add(this.ZoomScreenButton);
			this.Font = new System.Drawing.Font("MS UI Gothic", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.HelpButton = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "MainForm";
			this.Opacity = 0.7D;
			this.ShowIcon = false;
			this.Text = "Magjector";
			this.TopMost = true;
			this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.MainForm_HelpButtonClicked);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainForm_FormClosed);
			this.Load += new System.EventHandler(this.MainForm_Load);
			this.Shown += new System.EventHandler(this.MainForm_Shown);
			this.DragDrop += new System.Windows.Forms.DragEventHandler(this.MainForm_DragDrop);
			this.DragEnter += new System.Windows.Forms.DragEventHandler(this.MainForm_DragEnter);
			this.Move += new System.EventHandler(this.MainForm_Move);
			this.NotifyMenuStrip.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.Button ZoomScreenButton;
		private System.Windows.Forms.Button ZoomClipboardButton;
		private System.Windows.Forms.ToolTip ButtonTips;
		private System.Windows.Forms.Button BlackboardButton;
		private System.Windows.Forms.Button PowerButton;
		private System.Windows.Forms.Button HistoryButton;
		private System.Windows.Forms.Button JointButton;
		private System.Windows.Forms.Button JointCompleteButton;
		private System.Windows.Forms.Button JointCancelButton;
		private System.Windows.Forms.NotifyIcon MainNotifyIcon;
		private System.Windows.Forms.ContextMenuStrip NotifyMenuStrip;
		private System.Windows.Forms.ToolStripMenuItem MagnifyScreenMenuItem;
		private System.Windows.Forms.ToolStripMenuItem MagnifyClipboardMenuItem;
		private System.Windows.Forms.ToolStripMenuItem ShowBlackboardMenuItem;
		private System.Windows.Forms.ToolStripMenuItem ShowHistoryMenuItem;
		private System.Windows.Forms.ToolStripMenuItem SelectZoomPowerMenuItem;
		private System.Windows.Forms.ToolStripMenuItem HelpMenuItem;
		private System.Windows.Forms.ToolStripMenuItem ExitMenuItem;
		private System.Windows.Forms.ToolStripMenuItem OpenFileMenuItem;
		private System.Windows.Forms.Timer TaskBarTimer;
		private System.Windows.Forms.ToolStripMenuItem ShowMainWindowMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripMenuItem JointMenuItem;
		private System.Windows.Forms.ToolStripMenuItem CompleteJointMenuItem;
		private System.Windows.Forms.ToolStripMenuItem CancelJointMenuItem;
		private System.Windows.Forms.ToolStripSeparator JointMenuSeparator;
		private System.Windows.Forms.ToolStripMenuItem LiveModeMenuItem;
		private System.Windows.Forms.ToolStripMenuItem TargetScreenMenuItem;
		private System.Windows.Forms.Timer OpenFileTimer;
		private System.Windows.Forms.ToolStripMenuItem ShowMultiSearchMenuItem;
	}
}
