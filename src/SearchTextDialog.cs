using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Forms;

namespace Magjector {

// Search Text Dialog
public class SearchTextDialog : Form {

	public Color DefaultColor { get; set; }

	public int DefaultDensity { get; set; }

	public bool DefaultFill { get; set; }

	public string DefaultHatch { get; set; }

	public string DefaultLineStyle { get; set; }

	public int DefaultLineWidth { get; set; }

	ViewerDialog ParentDialog;

	Board ParentBoard;

	int FoundIndex = -1;

	string DefaultTargetText;

	List<TextRect> FoundTextList;

	bool DisableTextChange = false;

	List<string> SearchTextList;

	private System.ComponentModel.IContainer components = null;
	private ComboBox DirectionComboBox;
	private Button SearchButton;
	private Button MarkButton;
	private ComboBox SearchTextComboBox;
	private ComboBox MarkColorComboBox;
	private CheckBox CaseSensitiveCheckBox;
	private CheckBox ForProgrammerCheckBox;
	private StatusStrip ResultStatuStrip;
	private ToolStripStatusLabel ResultStripStatusLabel;
	private ComboBox MarkDensityComboBox;
	private ComboBox MarkStyleComboBox;
	private Button RemoveButton;
	private ComboBox BorderWidthComboBox;
	private CheckBox RegularExpCheckBox;

	public SearchTextDialog() {
		InitializeComponent();
	}

	/// <summary>
	/// SearchText uses ParentBoard, which the parameterless constructor leaves null.
	/// </summary>
	public SearchTextDialog(Board parentBoard, string targetText = null) {
		InitializeComponent();
		ParentBoard = parentBoard;
		DefaultTargetText = targetText;
	}

	private void SearchTextDialog_Load(object sender, EventArgs e) {
		// The owner must be a ViewerDialog, or this cast throws.
		ParentDialog = ((ViewerDialog)Owner);
		Tool.NestleDialog(this);

		// Read history of search text
		SearchTextList = (Properties.Settings.Default.SearchTexts == null)?
							new List<string>() :
							Properties.Settings.Default.SearchTexts.OfType<string>().ToList();
		// The given text goes to the head of the history, so it is selected below.
		if (!string.IsNullOrEmpty(DefaultTargetText))
			AddSearchTextList(DefaultTargetText);

		// Set history of search text
		SearchTextComboBox.Items.Clear();
		SearchTextComboBox.Items.AddRange(SearchTextList.ToArray());

		// Select first search text
		if (SearchTextList.Any())
			SearchTextComboBox.SelectedIndex = 0;

		// Check case sensitive
		CaseSensitiveCheckBox.Checked = Properties.Settings.Default.SearchTextsCaseSensitive;

		// Check for programmer
		ForProgrammerCheckBox.Checked = Properties.Settings.Default.SearchTextsForProgrammer;

		// Check regular expression
		RegularExpCheckBox.Checked = Properties.Settings.Default.SearchTextsRegularExp;

		// Update option checkbox state
		UpdateOptionCheckBoxState();

		// Make list of color
		var colorList = ColorOptions.GetDefaultValueList();
		// Colours from the settings follow the built-in ones.
		colorList.AddRange(Tool.ConvertColorList(Properties.Settings.Default.ColorList));
		if (!Tool.ContainsColor(colorList, DefaultColor))
			colorList.Insert(0, DefaultColor);
		MarkColorComboBox.Items.Clear();
		MarkColorComboBox.Items.AddRange(colorList.Select(c => new TextMarkerOptions.MarkColorOption(c)).ToArray());
		// The default colour was inserted when missing, so a match is expected. FirstOrDefault
		// falls back to index 0 otherwise.
		MarkColorComboBox.SelectedIndex =
			colorList.Select((c, i) => new { Color = c, Index = i })
				.Where(ci => Tool.EqualsColor(ci.Color, DefaultColor))
				.Select(ci => ci.Index).FirstOrDefault();
		// Attached after the selection; the density selection below triggers the first preview.
		MarkColorComboBox.SelectedIndexChanged += MarkColorComboBox_SelectedIndexChanged;

		// Set control list of density
		var densityList = DensityOptions.GetValueList();
		MarkDensityComboBox.Items.Clear();
		MarkDensityComboBox.Items.AddRange(densityList.Select(d => new TextMarkerOptions.MarkDensityOption(d)).ToArray());
		// The handler is attached before the selection so the search box gets its colour preview.
		// The colour must already be selected, because MarkColorDensityChanged reads both combo
		// boxes.
		MarkDensityComboBox.SelectedIndexChanged += MarkDensityComboBox_SelectedIndexChanged;
		// IndexOf gives -1 for an unknown density, so the first entry is used.
		MarkDensityComboBox.SelectedIndex = Math.Max(0, densityList.IndexOf(DefaultDensity));

		// Set control list of mark style
		var defaultHatchName = string.IsNullOrEmpty(DefaultHatch)?
			Enum.GetName(typeof(HatchStyle), HatchStyle.LargeCheckerBoard) : DefaultHatch;
		var defaultDashName = string.IsNullOrEmpty(DefaultLineStyle)?
			Enum.GetName(typeof(DashStyle), DashStyle.Dash) : DefaultLineStyle;
		// The Select is run only for its side effect: it stores the default hatch name on fill
		// options and the default dash name on the others. ToList forces it to run; without it,
		// nothing is assigned. The options are shared static objects, so later edits persist on
		// them.
		TextMarkerOptions.MARK_STYLE_OPTIONS.Where(o => !o.Solid).Select(o => o.HatchDash = (o.Fill)? defaultHatchName : defaultDashName).ToList();
		MarkStyleComboBox.Items.Clear();
		MarkStyleComboBox.Items.AddRange(TextMarkerOptions.MARK_STYLE_OPTIONS);
		// With no matching style, FirstOrDefault yields 0, the first option.
		MarkStyleComboBox.SelectedIndex =
			TextMarkerOptions.MARK_STYLE_OPTIONS.Select((m, i) => new { Marker = m, Index = i })
				.Where(mi => ((mi.Marker.Fill == DefaultFill) && (mi.Marker.HatchDash == ((mi.Marker.Fill)? DefaultHatch : DefaultLineStyle))))
				.Select(mi => mi.Index).FirstOrDefault();
		BorderWidthComboBox.Enabled = !((MarkStyleComboBox.SelectedItem as TextMarkerOptions.MarkStyleOption)?.Fill ?? false);
		// The handler is attached after the initial selection, so opening the dialog does not pop
		// up a hatch or line-style chooser.
		MarkStyleComboBox.SelectedIndexChanged += MarkStyleComboBox_SelectedIndexChanged;

		// Set control list of line width
		BorderWidthComboBox.Items.Clear();
		BorderWidthComboBox.Items.AddRange(TextMarkerOptions.BORDER_WIDTH_OPTIONS.Select(w => new TextMarkerOptions.BorderWidthOption(w)).ToArray());
		// IndexOf gives -1 for an unknown width, so the first entry is used.
		BorderWidthComboBox.SelectedIndex = Math.Max(0, TextMarkerOptions.BORDER_WIDTH_OPTIONS.ToList().IndexOf(DefaultLineWidth));

		// Set control list of direction
		DirectionComboBox.Items.Clear();
		DirectionComboBox.Items.AddRange(TextMarkerOptions.DIRECTION_INFOS);
		DirectionComboBox.SelectedIndex = 0;

		// Clear result text
		ResultStripStatusLabel.Text = string.Empty;
	}

	// If check case sensitive change...
	private void CaseSensitiveCheckBox_CheckedChanged(object sender, EventArgs e) {
		// Clear search history
		FoundIndex = -1;
		// Forces a fresh search under the new option. This also runs during Load, when the saved
		// value is applied.
		FoundTextList = null;

		// Save case sensitive
		Properties.Settings.Default.SearchTextsCaseSensitive = CaseSensitiveCheckBox.Checked;
		Properties.Settings.Default.Save();
	}

	// If check for programmer change...
	private void ForProgrammerCheckBox_CheckedChanged(object sender, EventArgs e) {
		// Clear search history
		FoundIndex = -1;
		// Forces a fresh search under the new option.
		FoundTextList = null;

		// Save for programmer
		Properties.Settings.Default.SearchTextsForProgrammer = ForProgrammerCheckBox.Checked;
		Properties.Settings.Default.Save();
	}

	// If check regular expression change...
	private void RegularExpCheckBox_CheckedChanged(object sender, EventArgs e) {
		// Clear search history
		FoundIndex = -1;
		// Forces a fresh search under the new option.
		FoundTextList = null;

		// Update option checkbox state
		UpdateOptionCheckBoxState();

		// Save use regular expression
		Properties.Settings.Default.SearchTextsRegularExp = RegularExpCheckBox.Checked;
		Properties.Settings.Default.Save();
	}

	private void UpdateOptionCheckBoxState() {
		// Case sensitivity cannot be set while regular expressions are on.
		CaseSensitiveCheckBox.Enabled = !RegularExpCheckBox.Checked;
	}

	// If search text change...
	private void SearchTextComboBox_TextChanged(object sender, EventArgs e) {
		// Programmatic refreshes of the history list raise TextChanged too, so DisableTextChange
		// keeps them from dropping the current results. While nothing is shown (FoundIndex below
		// 0), there is no rectangle to hide, but the results of the old text still go.
		if (DisableTextChange)
			return;
		if (0 <= FoundIndex)
			ParentDialog.HideDashedRect();
		FoundIndex = -1;
		FoundTextList = null;
	}

	// Mark color or density change...
	private void MarkColorComboBox_SelectedIndexChanged(object sender, EventArgs e) {
		MarkColorDensityChanged();
	}

	// Mark color or density change...
	private void MarkDensityComboBox_SelectedIndexChanged(object sender, EventArgs e) {
		MarkColorDensityChanged();
	}

	/// <summary>
	/// Previews the mark on the search box by mixing the chosen colour with the background at the
	/// chosen density.
	/// </summary>
	private void MarkColorDensityChanged() {
		var backColor = Tool.MixDensityColor(Properties.Settings.Default.BackColor, 
					((TextMarkerOptions.MarkColorOption)MarkColorComboBox.SelectedItem).Value,
					((TextMarkerOptions.MarkDensityOption)MarkDensityComboBox.SelectedItem).Value);
		SearchTextComboBox.BackColor = backColor;
		// The text colour is picked against the mixed background so the text stays readable.
		SearchTextComboBox.ForeColor = Tool.GetForeColor(backColor);
	}

	// If mark border style change...
	private void MarkStyleComboBox_SelectedIndexChanged(object sender, EventArgs e) {
		var item = (TextMarkerOptions.MarkStyleOption)MarkStyleComboBox.SelectedItem;
		if (!item.Solid) {
			if (item.Fill) {
				// If mark style is hatch, change hatch style

				// Initialize hatch dialog
				var hatchDialog = new HatchDialog();
				hatchDialog.CurrentHatch = item.HatchDash;

				// If don't cancel hatch dialog...
				if (hatchDialog.ShowDialog(this) == DialogResult.OK)
					item.HatchDash = hatchDialog.CurrentHatch;
				hatchDialog.Dispose();

			} else {
				// If mark style is not hatch, change dash style

				// Initialize line style dialog
				var lineStyleDialog = new LineStyleDialog();
				// Starts empty, so choosing nothing is detected below.
				lineStyleDialog.CurrentLineStyle = string.Empty;
				if (lineStyleDialog.ShowDialog(this) == DialogResult.OK) {
					item.HatchDash = lineStyleDialog.CurrentLineStyle;

					// When no line style is chosen, reset mark style
					if (!lineStyleDialog.CurrentLineStyle.Any())
						MarkStyleComboBox.SelectedIndex--;
				}
				lineStyleDialog.Dispose();
			}		
		}

		// If mark style is hatch, disable border width
		BorderWidthComboBox.Enabled = !item.Fill;
	}

	// If push mark button...
	private void MarkButton_Click(object sender, EventArgs e) {
		// Select first text rectangle
		DirectionComboBox.SelectedIndex = 0;

		// Show text, if can't search text, don't mark text
		ShowFoundText(true);
	}

	// If push remove button...
	private void RemoveButton_Click(object sender, EventArgs e) {
		// If can't search text, don't remove text rect
		if (!SearchText())
			return;

		// If don't remove text rect...
		if (!ParentDialog.RemoveTextRects(FoundTextList))
			return;

		// The matches are cleared afterward, so the next action searches anew.
		ParentDialog.Refresh();

		// Clear found text list when removed
		FoundTextList = null;
	}

	// If push search button...
	private void SearchButton_Click(object sender, EventArgs e) {
		// Show text, if can't search text, don't mark text
		ShowFoundText(false);
	}

	// If pull up search text dialog...
	private void SearchTextDialog_FormClosed(object sender, FormClosedEventArgs e) {
		// Save history of search text
		var texts = new StringCollection();
		texts.AddRange(SearchTextList.ToArray());
		Properties.Settings.Default.SearchTexts = texts;
		Properties.Settings.Default.Save();

		// Hide rectangle around text when shown
		if (0 <= FoundIndex)
			ParentDialog.HideDashedRect();
	}

	private void ShowFoundText(bool mark) {
		// Search text, chack error
		if (!SearchText())
			return;

		// If mark all text...
		if (mark) {
			// Make word information
			var wordMark = new WordMarkerInfo(SearchTextComboBox.Text,
								CaseSensitiveCheckBox.Checked,
								ForProgrammerCheckBox.Checked,
								RegularExpCheckBox.Checked);

			// Get mark color
			var markColor = ((TextMarkerOptions.MarkColorOption)MarkColorComboBox.SelectedItem).Value;

			// Get mark density
			var markDencity = ((TextMarkerOptions.MarkDensityOption)MarkDensityComboBox.SelectedItem).Value;

			// Get width of border area around text
			var borderWidth = ((TextMarkerOptions.BorderWidthOption)BorderWidthComboBox.SelectedItem).Value;

			// Get mark style
			var styleOption = (TextMarkerOptions.MarkStyleOption)MarkStyleComboBox.SelectedItem;
			// HatchDash holds a hatch name for fill styles and a dash name for the others.
			var hatch = styleOption.Fill ? styleOption.HatchDash : string.Empty;
			var dash = styleOption.Fill ? string.Empty : styleOption.HatchDash;

			// Mark text rects
			ParentDialog.MarkTextRects(FoundTextList, wordMark, styleOption.MarkItemType, markColor, markDencity,
				borderWidth, dash, styleOption.Fill, hatch, false);
			ParentDialog.Refresh();
		}

		// Get distance direction information
		var distInfo = (TextMarkerOptions.DirectionInfo)DirectionComboBox.SelectedItem;

		// If find first or last item...
		if (distInfo.FirstLast) {
			// Find always from head and from the last
			FoundIndex = distInfo.Forward ? 0 : FoundTextList.Count - 1;
		} else {
			// Stepping stops at either end without wrapping, so the same match is shown again.
			if (0 <= FoundIndex) {
				if ((0 < FoundIndex) && !distInfo.Forward) {
					// Backward...

					// To previous text rect
					FoundIndex--;

				} else if ((FoundIndex < FoundTextList.Count - 1) && distInfo.Forward) {
					// Forward...

					// To next text rect
					FoundIndex++;

				}
			}
		}

		// If haven't set searched index...
		if (FoundIndex < 0)
			// Get search index
			FoundIndex = ParentDialog.FindTextRect(FoundTextList, distInfo.Forward);

		// If text rect didn't find...
		if (FoundIndex < 0)
			return;

		// Show found text
		ParentDialog.ShowFoundText(FoundTextList[FoundIndex].Rect, distInfo.Forward);

		// Get direction for next search from current direction
		var nextIndex = TextMarkerOptions.DIRECTION_INFOS[DirectionComboBox.SelectedIndex].NextIndex;

		// If direction for next search is set...
		if (0 <= nextIndex)
			// Change direction for next search
			DirectionComboBox.SelectedIndex = nextIndex;
	}

	// Get text rect list as search text
	bool SearchText() {
		// If search text is empty, don't search text
		var searchText = SearchTextComboBox.Text.Trim();
		// Text that is only whitespace counts as empty.
		if (!searchText.Any())
			return false;

		// Add search text to history of search text
		AddSearchTextList(searchText);

		// Set history of search text
		DisableTextChange = true;
		SearchTextComboBox.Items.Clear();
		SearchTextComboBox.Items.AddRange(SearchTextList.ToArray());

		// Select last search text
		SearchTextComboBox.SelectedIndex = 0;
		DisableTextChange = false;

		// If haven't found text rect list get text rect list
		if (FoundTextList == null)
			FoundTextList = ParentBoard.SearchTextByRect(ParentDialog, searchText);

		// If can't get text rect list...
		if ((FoundTextList == null) || (FoundTextList.Count == 0)) {
			// An empty result is stored as null so the next call searches again.
			FoundTextList = null;

			ResultStripStatusLabel.ForeColor = Color.Red;
			ResultStripStatusLabel.Text = "Not found";
			return false;
		}

		ResultStripStatusLabel.ForeColor = Color.Blue;
		// For example, 1234 matches of abc show as "abc" x1,234.
		ResultStripStatusLabel.Text = "\"" + Tool.ShortenText(searchText, 15) + "\" x" + FoundTextList.Count.ToString("N0");
		return true;
	}

	// Add search text to history
	void AddSearchTextList(string text) {
		// Remove same text at other list
		SearchTextList.Remove(text);

		// Add search text to head
		SearchTextList.Insert(0, text);

		// Limit list by max history count
		SearchTextList = SearchTextList.Take(TextMarkerOptions.TEXT_HISTORY_MAX).ToList();
	}

	protected override void Dispose(bool disposing) {
		if (disposing && (components != null))
			components.Dispose();
		base.Dispose(disposing);
	}

	private void InitializeComponent() {
		this.DirectionComboBox = new ComboBox();
		this.SearchButton = new Button();
		this.MarkButton = new Button();
		this.SearchTextComboBox = new ComboBox();
		this.MarkColorComboBox = new ComboBox();
		this.CaseSensitiveCheckBox = new CheckBox();
		this.ForProgrammerCheckBox = new CheckBox();
		this.ResultStatuStrip = new StatusStrip();
		this.ResultStripStatusLabel = new ToolStripStatusLabel();
		this.MarkDensityComboBox = new ComboBox();
		this.MarkStyleComboBox = new ComboBox();
		this.RemoveButton = new Button();
		this.BorderWidthComboBox = new ComboBox();
		this.RegularExpCheckBox = new CheckBox();
		this.ResultStatuStrip.SuspendLayout();
		this.SuspendLayout();
		// 
		// DirectionComboBox
		// 
		this.DirectionComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
		this.DirectionComboBox.Font = new Font("MS UI Gothic", 11.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
		this.DirectionComboBox.FormattingEnabled = true;
		this.DirectionComboBox.Location = new Point(12, 129);
		this.DirectionComboBox.Name = "DirectionComboBox";
		this.DirectionComboBox.Size = new Size(222, 23);
		this.DirectionComboBox.TabIndex = 10;
		// 
		// SearchButton
		// 
		this.SearchButton.Location = new Point(240, 128);
		this.SearchButton.Name = "SearchButton";
		this.SearchButton.Size = new Size(62, 25);
		this.SearchButton.TabIndex = 11;
		this.SearchButton.Text = "Search";
		this.SearchButton.UseVisualStyleBackColor = true;
		this.SearchButton.Click += new EventHandler(this.SearchButton_Click);
		// 
		// MarkButton
		// 
		this.MarkButton.Location = new Point(240, 64);
		this.MarkButton.Name = "MarkButton";
		this.MarkButton.Size = new Size(62, 25);
		this.MarkButton.TabIndex = 8;
		this.MarkButton.Text = "Mark";
		this.MarkButton.UseVisualStyleBackColor = true;
		this.MarkButton.Click += new EventHandler(this.MarkButton_Click);
		// 
		// SearchTextComboBox
		// 
		this.SearchTextComboBox.Font = new Font("MS UI Gothic", 11.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
		this.SearchTextComboBox.FormattingEnabled = true;
		this.SearchTextComboBox.Location = new Point(12, 12);
		this.SearchTextComboBox.Name = "SearchTextComboBox";
		this.SearchTextComboBox.Size = new Size(290, 23);
		this.SearchTextComboBox.TabIndex = 0;
		this.SearchTextComboBox.TextChanged += new EventHandler(this.SearchTextComboBox_TextChanged);
		// 
		// MarkColorComboBox
		// 
		this.MarkColorComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
		this.MarkColorComboBox.Font = new Font("MS UI Gothic", 11.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
		this.MarkColorComboBox.FormattingEnabled = true;
		this.MarkColorComboBox.Location = new Point(12, 65);
		this.MarkColorComboBox.Name = "MarkColorComboBox";
		this.MarkColorComboBox.Size = new Size(158, 23);
		this.MarkColorComboBox.TabIndex = 4;
		// 
		// CaseSensitiveCheckBox
		// 
		this.CaseSensitiveCheckBox.AutoSize = true;
		this.CaseSensitiveCheckBox.Location = new Point(16, 41);
		this.CaseSensitiveCheckBox.Name = "CaseSensitiveCheckBox";
		this.CaseSensitiveCheckBox.Size = new Size(100, 16);
		this.CaseSensitiveCheckBox.TabIndex = 1;
		this.CaseSensitiveCheckBox.TabStop = false;
		this.CaseSensitiveCheckBox.Text = "case-sensitive";
		this.CaseSensitiveCheckBox.TextAlign = ContentAlignment.MiddleCenter;
		this.CaseSensitiveCheckBox.UseVisualStyleBackColor = true;
		this.CaseSensitiveCheckBox.CheckedChanged += new EventHandler(this.CaseSensitiveCheckBox_CheckedChanged);
		// 
		// ForProgrammerCheckBox
		// 
		this.ForProgrammerCheckBox.AutoSize = true;
		this.ForProgrammerCheckBox.Location = new Point(127, 41);
		this.ForProgrammerCheckBox.Name = "ForProgrammerCheckBox";
		this.ForProgrammerCheckBox.Size = new Size(103, 16);
		this.ForProgrammerCheckBox.TabIndex = 2;
		this.ForProgrammerCheckBox.TabStop = false;
		this.ForProgrammerCheckBox.Text = "for Programmer";
		this.ForProgrammerCheckBox.TextAlign = ContentAlignment.MiddleCenter;
		this.ForProgrammerCheckBox.UseVisualStyleBackColor = true;
		this.ForProgrammerCheckBox.CheckedChanged += new EventHandler(this.ForProgrammerCheckBox_CheckedChanged);
		// 
		// ResultStatuStrip
		// 
		this.ResultStatuStrip.Items.AddRange(new ToolStripItem[] {
		this.ResultStripStatusLabel});
		this.ResultStatuStrip.Location = new Point(0, 160);
		this.ResultStatuStrip.Name = "ResultStatuStrip";
		this.ResultStatuStrip.Size = new Size(314, 22);
		this.ResultStatuStrip.SizingGrip = false;
		this.ResultStatuStrip.TabIndex = 12;
		this.ResultStatuStrip.Text = "statusStrip1";
		// 
		// ResultStripStatusLabel
		// 
		this.ResultStripStatusLabel.Name = "ResultStripStatusLabel";
		this.ResultStripStatusLabel.Size = new Size(118, 17);
		this.ResultStripStatusLabel.Text = "toolStripStatusLabel1";
		// 
		// MarkDensityComboBox
		// 
		this.MarkDensityComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
		this.MarkDensityComboBox.Font = new Font("MS UI Gothic", 11.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
		this.MarkDensityComboBox.FormattingEnabled = true;
		this.MarkDensityComboBox.Items.AddRange(new object[] {
		"10%",
		"20%",
		"30%",
		"40%",
		"50%",
		"60%",
		"70%",
		"80%",
		"90%",
		"100%"});
		this.MarkDensityComboBox.Location = new Point(176, 65);
		this.MarkDensityComboBox.Name = "MarkDensityComboBox";
		this.MarkDensityComboBox.Size = new Size(58, 23);
		this.MarkDensityComboBox.TabIndex = 5;
		// 
		// MarkStyleComboBox
		// 
		this.MarkStyleComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
		this.MarkStyleComboBox.Font = new Font("MS UI Gothic", 11.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
		this.MarkStyleComboBox.FormattingEnabled = true;
		this.MarkStyleComboBox.Items.AddRange(new object[] {
		"Solid",
		"Hatch",
		"Border (Solid)",
		"Border (Dash)",
		"Cross (Solid)",
		"Cross (Dash)"});
		this.MarkStyleComboBox.Location = new Point(12, 94);
		this.MarkStyleComboBox.Name = "MarkStyleComboBox";
		this.MarkStyleComboBox.Size = new Size(168, 23);
		this.MarkStyleComboBox.TabIndex = 6;
		// 
		// RemoveButton
		// 
		this.RemoveButton.Location = new Point(240, 93);
		this.RemoveButton.Name = "RemoveButton";
		this.RemoveButton.Size = new Size(62, 25);
		this.RemoveButton.TabIndex = 9;
		this.RemoveButton.Text = "Remove";
		this.RemoveButton.UseVisualStyleBackColor = true;
		this.RemoveButton.Click += new EventHandler(this.RemoveButton_Click);
		// 
		// BorderWidthComboBox
		// 
		this.BorderWidthComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
		this.BorderWidthComboBox.Enabled = false;
		this.BorderWidthComboBox.Font = new Font("MS UI Gothic", 11.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
		this.BorderWidthComboBox.FormattingEnabled = true;
		this.BorderWidthComboBox.Items.AddRange(new object[] {
		"1px",
		"2px",
		"3px",
		"4px",
		"5px"});
		this.BorderWidthComboBox.Location = new Point(186, 94);
		this.BorderWidthComboBox.Name = "BorderWidthComboBox";
		this.BorderWidthComboBox.Size = new Size(48, 23);
		this.BorderWidthComboBox.TabIndex = 7;
		// 
		// RegularExpCheckBox
		// 
		this.RegularExpCheckBox.AutoSize = true;
		this.RegularExpCheckBox.Location = new Point(241, 41);
		this.RegularExpCheckBox.Name = "RegExpCheckBox";
		this.RegularExpCheckBox.Size = new Size(63, 16);
		this.RegularExpCheckBox.TabIndex = 3;
		this.RegularExpCheckBox.Text = "RegExp";
		this.RegularExpCheckBox.UseVisualStyleBackColor = true;
		this.RegularExpCheckBox.CheckedChanged += new EventHandler(this.RegularExpCheckBox_CheckedChanged);
		// 
		// SearchTextDialog
		// 
		this.AutoScaleDimensions = new SizeF(6F, 12F);
		this.AutoScaleMode = AutoScaleMode.Font;
		this.AutoSize = true;
		this.ClientSize = new Size(314, 182);
		this.Controls.Add(this.RegularExpCheckBox);
		this.Controls.Add(this.ResultStatuStrip);
		this.Controls.Add(this.ForProgrammerCheckBox);
		this.Controls.Add(this.CaseSensitiveCheckBox);
		this.Controls.Add(this.MarkStyleComboBox);
		this.Controls.Add(this.BorderWidthComboBox);
		this.Controls.Add(this.MarkDensityComboBox);
		this.Controls.Add(this.MarkColorComboBox);
		this.Controls.Add(this.SearchTextComboBox);
		this.Controls.Add(this.RemoveButton);
		this.Controls.Add(this.MarkButton);
		this.Controls.Add(this.SearchButton);
		this.Controls.Add(this.DirectionComboBox);
		this.FormBorderStyle = FormBorderStyle.FixedDialog;
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = "SearchTextDialog";
		this.Text = "Search Text - Magjector";
		this.TopMost = true;
		this.FormClosed += new FormClosedEventHandler(this.SearchTextDialog_FormClosed);
		this.Load += new EventHandler(this.SearchTextDialog_Load);
		this.ResultStatuStrip.ResumeLayout(false);
		this.ResultStatuStrip.PerformLayout();
		this.ResumeLayout(false);
		this.PerformLayout();
	}

}

}
