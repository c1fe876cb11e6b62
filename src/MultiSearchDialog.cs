/*
 * Searches one text across several sources (files under a folder, the owning viewer's board, other
 * viewers' boards and board history) and lists each source with hits in a grid. From there the
 * user opens checked rows as viewers, which can be tiled and marked. Load finds the owning viewer
 * and main window, restores options and search history from Settings, and fills the marker combo
 * boxes. SearchButton_Click scans on a worker task into FoundList, and the Cancel button sets
 * SearchCanceled, which the file loop polls. OpenButton_Click fills ForOpenList and starts
 * WaitViewerTimer, whose ticks wait for the viewers before closing, tiling and marking.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Threading.Tasks;
using System.Collections.Specialized;
using Magjector.Properties;

namespace Magjector
{
    public class MultiSearchDialog : Form
    {
        /// <summary>
        /// Cap on FoundList. Once this many sources are stored, the next source with hits stops the
        /// search with a message, and the whole result is then discarded rather than shown.
        /// </summary>
        private const int SEARCH_RESULT_MAX = 9999;
        /// <summary>
        /// Column indexes match the order in which InitializeComponent adds the grid columns.
        /// OpenButton_Click reads the check cell and the row-number cell through them.
        /// </summary>
        private const int GRID_COLUMN_CHECK = 0;
        private const int GRID_COLUMN_NO = 1;
        /// <summary>
        /// Timer ticks to wait for opened viewers before going on without them. The test is 100
        /// &lt; ++count, so the 101st not-ready tick proceeds.
        /// </summary>
        private const int WAIT_OPEN_LIMIT = 100;
        /// <summary>
        /// Limit on viewers handled by one Open. The parent viewer, when added automatically,
        /// counts toward it.
        /// </summary>
        private const int VIEWERS_MAX = 12;
        /// <summary>
        /// Largest number of matching lines listed in a row's tooltip. Further lines are summarised
        /// as a count.
        /// </summary>
        private const int TOOLTIP_MAX = 20;

        /// <summary>
        /// Main window, found in Load through the owner chain. Its ViewerList and BoardHistoryList
        /// are searched, and it opens files and history entries.
        /// </summary>
        private MainForm RootWindow;
        /// <summary>
        /// Viewer that owns this dialog. It is null when the main window owns the dialog directly,
        /// which disables the Current target.
        /// </summary>
        private ViewerDialog ParentViewer;
        private string DefaultTargetText;
        /// <summary>
        /// Trimmed text of the last search. It is used later again to locate and mark the text in
        /// opened viewers.
        /// </summary>
        private string TargetText;
        /// <summary>
        /// Search history, most recent first. It stays null if Load closes early, which FormClosed
        /// relies on.
        /// </summary>
        private List<string> SearchTextList;

        /// <summary>
        /// Sources with hits from the last search, in search order. Grid row number n refers to
        /// FoundList[n - 1].
        /// </summary>
        private List<FoundInfo> FoundList;
        /// <summary>
        /// Entries being opened, set by OpenButton_Click and read by each WaitViewerTimer tick.
        /// </summary>
        private List<FoundInfo> ForOpenList;
        private int WaitOpenCount;
        /// <summary>
        /// Written by the Cancel button on the UI thread and by the worker task when the cap is
        /// hit. It is reset at the start of each search.
        /// </summary>
        private bool SearchCanceled;

        /// <summary>
        /// Drawing settings captured in the constructor, used only to preselect the marker combo
        /// boxes in Load.
        /// </summary>
        private Color DefaultColor;
        private int DefaultDensity;
        private bool DefaultFill;
        private string DefaultHatch;
        private string DefaultLineStyle;
        private int DefaultLineWidth;

        private System.ComponentModel.IContainer components;
        private CheckBox CaseSensitiveCheckBox;
        private CheckBox ForProgrammerCheckBox;
        private CheckBox RegularExpCheckBox;
        private CheckBox FileCheckBox;
        private CheckBox CurrentWindowCheckBox;
        private CheckBox OtherWindowCheckBox;
        private TextBox FolderTextBox;
        private Panel SearchTextPanel;
        private Panel SearchTargetPanel;
        private Button FolderBrowseButton;
        private Button SearchButton;
        private DataGridView SearchResultGridView;
        private CheckBox AllCheckBox;
        private CheckBox MarkCheckBox;
        private ComboBox MarkerColorComboBox;
        private ComboBox MarkerDensityComboBox;
        private ComboBox MarkerStyleComboBox;
        private ComboBox BorderWidthComboBox;
        private Button OpenButton;
        private Panel MarkPanel;
        private ComboBox SearchTextComboBox;
        private CheckBox HistoryCheckBox;
        private ComboBox FileFilterComboBox;
        private DataGridViewCheckBoxColumn CheckColumn;
        private DataGridViewTextBoxColumn NoColumn;
        private DataGridViewTextBoxColumn TypeColumn;
        private DataGridViewTextBoxColumn NameColumn;
        private DataGridViewTextBoxColumn CountColumn;
        private Button SearchCancelButton;
        private CheckBox SubFolderCheckBox;
        private CheckBox TilingCheckBox;
        private Timer WaitViewerTimer;

        /// <summary>
        /// Constructor
        /// </summary>
        public MultiSearchDialog(string targetText = null)
        {
            InitializeComponent();
            // The given text goes to the top of the search history in Load.
            DefaultTargetText = targetText;
            DefaultColor = Settings.Default.DrawColor;
            DefaultDensity = Settings.Default.DrawDensity;
            DefaultFill = Settings.Default.Fill;
            DefaultHatch = Settings.Default.Hatch;
            DefaultLineStyle = Settings.Default.LineStyle;
            DefaultLineWidth = Settings.Default.LineWidth;
        }

        /// <summary>
        /// Set by the caller before showing. It takes precedence over the folder of the parent
        /// viewer's board.
        /// </summary>
        public string DefaultFolderPath { get; set; }

        /// <summary>
        /// One searched source with hits. Viewer is filled at search time for Current and Other,
        /// and at open time for File and History. History is set only for History entries. Markers
        /// is null only for the parent viewer entry that OpenButton_Click adds, so that entry is
        /// tiled but not marked.
        /// </summary>
        private class FoundInfo
        {
            public enum TargetType { File, Current, Other, History }
            public TargetType Type { get; set; }
            public string Name { get; set; }
            public List<TextMarkerInfo> Markers { get; set; }
            public ViewerDialog Viewer { get; set; }
            public BoardHistory History { get; set; }

            public string GetTypeText()
            {
                // The enum member name, for example "File", is what the Type column shows.
                return Enum.GetName(typeof(TargetType), Type);
            }
        }

        /// <summary>
        /// Window Loaded
        /// </summary>
        private void MultiSearchDialog_Load(object sender, EventArgs e)
        {
            // Owner is either a viewer or the main window. A viewer's own owner is taken as the
            // main window.
            ParentViewer = Owner as ViewerDialog;
            RootWindow = (ParentViewer?.Owner ?? Owner) as MainForm;
            if (RootWindow == null)
            {
                // Without a main window nothing can be searched or opened. SearchTextList is still
                // null here, so FormClosed saves nothing.
                Close();
                return;
            }
            if (ParentViewer != null)
            {
                Tool.NestleDialog(this);
            }

            //searchText
            SearchTextList = (Settings.Default.SearchTexts == null)
                ? new List<string>() : Settings.Default.SearchTexts.OfType<string>().ToList();
            // A text passed to the constructor is moved to the top of the history and so becomes
            // the selected item below.
            if (!string.IsNullOrEmpty(DefaultTargetText))
            {
                AddSearchTextList(DefaultTargetText);
            }
            SearchTextComboBox.Items.Clear();
            SearchTextComboBox.Items.AddRange(SearchTextList.ToArray());
            if (SearchTextList.Any())
            {
                SearchTextComboBox.SelectedIndex = 0;
            }

            //option
            CaseSensitiveCheckBox.Checked = Settings.Default.SearchTextsCaseSensitive;
            // Assigning Checked raises CheckedChanged only when the value changes, and those
            // handlers just write the same value back to Settings.
            ForProgrammerCheckBox.Checked = Settings.Default.SearchTextsForProgrammer;
            RegularExpCheckBox.Checked = Settings.Default.SearchTextsRegularExp;
            UpdateOptionCheckBoxState();

            //target
            CurrentWindowCheckBox.Enabled = ParentViewer != null;
            // As in the search, Other covers the text boards of every viewer but the parent.
            OtherWindowCheckBox.Enabled = RootWindow.ViewerList.Any(v => v != ParentViewer && v.CurrentBoard.IsBackText());
            // History is offered only when at least one history entry holds a text board.
            HistoryCheckBox.Enabled = RootWindow.BoardHistoryList.Where(h => h.Content.IsBackText()).Any();
            FileFilterComboBox.SelectedIndex = 0;
            // An explicit folder wins. Otherwise the folder of the parent board's file is used,
            // and only if it still exists.
            if (!string.IsNullOrEmpty(DefaultFolderPath))
            {
                FolderTextBox.Text = DefaultFolderPath;
            }
            else if (!string.IsNullOrEmpty(ParentViewer?.CurrentBoard?.Name))
            {
                var dir = Path.GetDirectoryName(ParentViewer.CurrentBoard.Name);
                if (Directory.Exists(dir))
                {
                    FolderTextBox.Text = dir;
                }
            }

            //mark
            var colorList = ColorOptions.GetDefaultValueList();
            // Palette is the default colors followed by the saved color list. The saved default
            // color is put in front when missing, so the index search below finds it, and
            // FirstOrDefault falls back to 0.
            colorList.AddRange(Tool.ConvertColorList(Settings.Default.ColorList));
            if (!Tool.ContainsColor(colorList, DefaultColor))
            {
                colorList.Insert(0, DefaultColor);
            }
            MarkerColorComboBox.Items.Clear();
            MarkerColorComboBox.Items.AddRange(colorList.Select(c => new TextMarkerOptions.MarkColorOption(c)).ToArray());
            MarkerColorComboBox.SelectedIndex = colorList.Select((c, i) => new { Color = c, Index = i })
                .Where(ci => Tool.EqualsColor(ci.Color, DefaultColor)).Select(ci => ci.Index).FirstOrDefault();
            // Attached only after the index is set. Firing it earlier would call
            // MarkColorDensityChanged while the density box is still empty and has no
            // SelectedItem.
            MarkerColorComboBox.SelectedIndexChanged += MarkerColorComboBox_SelectedIndexChanged;

            var densitiyList = DensityOptions.GetValueList();
            MarkerDensityComboBox.Items.Clear();
            MarkerDensityComboBox.Items.AddRange(densitiyList.Select(d => new TextMarkerOptions.MarkDensityOption(d)).ToArray());
            MarkerDensityComboBox.SelectedIndexChanged += MarkerDensityComboBox_SelectedIndexChanged;
            // IndexOf gives -1 for a density not in the list, so Math.Max falls back to the first
            // entry. The handler attached just above runs on this change.
            MarkerDensityComboBox.SelectedIndex = Math.Max(0, densitiyList.IndexOf(DefaultDensity));
            MarkColorDensityChanged();

            // Empty settings fall back to LargeCheckerBoard for hatching and Dash for lines.
            var defaultHatchName = (string.IsNullOrEmpty(DefaultHatch))
                ? Enum.GetName(typeof(HatchStyle), HatchStyle.LargeCheckerBoard) : DefaultHatch;
            var defaultDashName = (string.IsNullOrEmpty(DefaultLineStyle))
                ? Enum.GetName(typeof(DashStyle), DashStyle.Dash) : DefaultLineStyle;
            // Writes the default hatch into every non-solid fill style and the default dash into
            // every non-solid line style. The style options are shared through TextMarkerOptions,
            // so the change outlives this dialog. ToList only forces the Select to run.
            TextMarkerOptions.MARK_STYLE_OPTIONS.Where(o => !o.Solid)
                .Select(o => o.HatchDash = o.Fill ? defaultHatchName : defaultDashName).ToList();
            MarkerStyleComboBox.Items.Clear();
            MarkerStyleComboBox.Items.AddRange(TextMarkerOptions.MARK_STYLE_OPTIONS);
            // Picks the first style whose fill flag and hatch or dash name match the saved
            // settings, or index 0 when none match.
            MarkerStyleComboBox.SelectedIndex = TextMarkerOptions.MARK_STYLE_OPTIONS
                .Select((m, i) => new { Marker = m, Index = i })
                .Where(mi => mi.Marker.Fill == DefaultFill && mi.Marker.HatchDash == (mi.Marker.Fill ? DefaultHatch : DefaultLineStyle))
                .Select(mi => mi.Index).FirstOrDefault();
            BorderWidthComboBox.Enabled = !((MarkerStyleComboBox.SelectedItem as TextMarkerOptions.MarkStyleOption)?.Fill ?? false);
            // Attached after the initial selection, because the handler may open the hatch or line
            // style dialog.
            MarkerStyleComboBox.SelectedIndexChanged += MarkerStyleComboBox_SelectedIndexChanged;

            BorderWidthComboBox.Items.Clear();
            BorderWidthComboBox.Items.AddRange(TextMarkerOptions.BORDER_WIDTH_OPTIONS
                .Select(w => new TextMarkerOptions.BorderWidthOption(w)).ToArray());
            // Same -1 to 0 fallback as for density when the saved width is not listed.
            BorderWidthComboBox.SelectedIndex = Math.Max(0, TextMarkerOptions.BORDER_WIDTH_OPTIONS.ToList().IndexOf(DefaultLineWidth));

            SwitchFileControls();
            SwitchMarkControls();
            // Open stays disabled until a search fills the grid.
            OpenButton.Enabled = false;
        }

        /// <summary>
        /// CaseSensitive CheckBox CheckedChanged
        /// </summary>
        private void CaseSensitiveCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Saved at once because SearchButton_Click reads these options from Settings, not from
            // the check boxes.
            Settings.Default.SearchTextsCaseSensitive = CaseSensitiveCheckBox.Checked;
            Settings.Default.Save();
        }

        /// <summary>
        /// ForProgrammer CheckBox CheckedChanged
        /// </summary>
        private void ForProgrammerCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            Settings.Default.SearchTextsForProgrammer = ForProgrammerCheckBox.Checked;
            Settings.Default.Save();
        }

        /// <summary>
        /// RegularExp CheckBox CheckedChanged
        /// </summary>
        private void RegularExpCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Case sensitivity is disabled while regular expressions are on.
            UpdateOptionCheckBoxState();
            Settings.Default.SearchTextsRegularExp = RegularExpCheckBox.Checked;
            Settings.Default.Save();
        }

        /// <summary>
        /// File CheckBox CheckedChanged
        /// </summary>
        private void FileCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            SwitchFileControls();
            // Search is enabled while any target is checked.
            SwitchSearchButton();
        }

        /// <summary>
        /// CurrentWindow CheckBox CheckedChanged
        /// </summary>
        private void CurrentWindowCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            SwitchSearchButton();
        }

        /// <summary>
        /// OtherWindow CheckBox CheckedChanged
        /// </summary>
        private void OtherWindowCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            SwitchSearchButton();
        }

        /// <summary>
        /// History CheckBox CheckedChanged
        /// </summary>
        private void HistoryCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            SwitchSearchButton();
        }

        /// <summary>
        /// Folder Browse Button Click
        /// </summary>
        private void FolderBrowseButton_Click(object sender, EventArgs e)
        {
            var dialog = new FolderBrowserDialog();
            dialog.Description = "Select A Folder For Multi Search";
            dialog.ShowNewFolderButton = false;
            var fPath = FolderTextBox.Text.Trim();
            // The browser starts at the typed folder only if it exists. Cancelling leaves the text
            // as it was.
            if (fPath.Any() && Directory.Exists(fPath))
            {
                dialog.SelectedPath = fPath;
            }
            if (dialog.ShowDialog() == DialogResult.Cancel)
            {
                return;
            }
            FolderTextBox.Text = dialog.SelectedPath;
        }

        /// <summary>
        /// Search Button Click
        /// </summary>
        private async void SearchButton_Click(object sender, EventArgs e)
        {
            //targetText
            TargetText = SearchTextComboBox.Text.Trim();
            // Empty or whitespace-only text does nothing.
            if (!TargetText.Any())
            {
                return;
            }

            //searchText
            AddSearchTextList(TargetText);
            SearchTextComboBox.Items.Clear();
            SearchTextComboBox.Items.AddRange(SearchTextList.ToArray());
            SearchTextComboBox.SelectedIndex = 0;

            //option
            var forProgrammer = Settings.Default.SearchTextsForProgrammer;
            var caseSensitive = Settings.Default.SearchTextsCaseSensitive;
            var regularExp = Settings.Default.SearchTextsRegularExp;

            //target
            var rootFolderPath = FolderTextBox.Text.Trim().ToLower();
            if (FileCheckBox.Checked)
            {
                // The folder is validated only when files are a target.
                if (!rootFolderPath.Any())
                {
                    MessageBox.Show("Select Folder.", "Magjector");
                    FolderTextBox.Focus();
                    return;
                }
                if (!Directory.Exists(rootFolderPath))
                {
                    MessageBox.Show(string.Format("Folder({0}) not found.", rootFolderPath), "Magjector");
                    return;
                }
            }
            // The filter text splits on spaces and semicolons, so "*.cs;*.h" gives two patterns.
            // An empty filter gives no patterns and no files.
            var fileFilters = FileFilterComboBox.Text.Trim().Split(new char[] { ' ', ';' }, StringSplitOptions.RemoveEmptyEntries);
            var searchOption = (SubFolderCheckBox.Checked) ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;

            //search
            SearchResultGridView.Rows.Clear();
            UpdateSearchStatus(true);
            FoundList = new List<FoundInfo>();
            SearchCanceled = false;
            string message = string.Empty;

            // Searches one source's lines and stores it when there are hits. Sources without hits
            // add nothing. At the cap it records the message and sets the cancel flag instead of
            // storing. It runs on the worker task and writes FoundList and message there.
            void SearchForOneTarget(FoundInfo.TargetType type, string name, IEnumerable<string> sourceList, string commentOut, ViewerDialog viewer, BoardHistory history)
            {
                var foundMarkList = TextTool.SearchText(sourceList, TargetText, commentOut,
                    forProgrammer, caseSensitive, regularExp, 0, 0);
                if (foundMarkList == null || !foundMarkList.Any())
                {
                    return;
                }
                else if (SEARCH_RESULT_MAX <= FoundList.Count)
                {
                    message = "Too many result";
                    SearchCanceled = true;
                    return;
                }

                var found = new FoundInfo() { Type = type, Name = name, Markers = foundMarkList, Viewer = viewer, History = history };
                FoundList.Add(found);
            }

            // The scan runs off the UI thread. The code after await runs back on the UI thread to
            // fill the grid.
            await Task.Run(() =>
            {
                if (FileCheckBox.Checked && rootFolderPath.Any()) //in files
                {
                    try
                    {
                        // Gathers files for every pattern, lowercases, de-duplicates and sorts
                        // them. A file matched by both "*.*" and "*.cs" is searched once. The list
                        // is built before the loop, so listing errors also reach the catch.
                        foreach (var filePath in fileFilters.SelectMany(ff => Directory.GetFiles(rootFolderPath, ff, searchOption))
                            .Select(f => f.ToLower()).Distinct().OrderBy(f => f).ToList())
                        {
                            // Files with the board extension are read as boards and searched only
                            // when they hold text.
                            if (Path.GetExtension(filePath) == Constants.DEFAULT_EXTENSION)
                            {
                                var board = Tool.ReadBoardFile(filePath);
                                if (board != null && board.IsBackText())
                                {
                                    SearchForOneTarget(FoundInfo.TargetType.File, filePath, board.BackTextList, board.BackTextCommentOut, null, null);
                                }
                            }
                            else
                            {
                                // Other files are read as text and split into lines. A file is
                                // skipped whole if any line reaches TEXT_LINE_LENGTH_MAX.
                                string codeType;
                                var list = TextTool.SplitTextLine(Tool.ReadTextFile(filePath), out codeType);
                                if (list != null && list.Any())
                                {
                                    if (list.All(l => l.Length < Constants.TEXT_LINE_LENGTH_MAX))
                                    {
                                        SearchForOneTarget(FoundInfo.TargetType.File, filePath, list, Settings.Default.BackTextCommentOut, null, null);
                                    }
                                }
                            }
                            // Cancellation is checked only here, after each file. Returning ends
                            // the whole task, so window and history targets are skipped as well.
                            if (SearchCanceled)
                            {
                                // Keeps the "Too many result" message when the cap caused the
                                // stop.
                                if (!message.Any())
                                {
                                    message = "Search canceled";
                                }
                                return;
                            }
                        }
                    }
                    catch (Exception)
                    {
                        message = "An error occurred while read file";
                        return;
                    }
                }
                // The parent board is searched without the text-board check that Other and History
                // apply.
                if (CurrentWindowCheckBox.Checked && ParentViewer != null) //in current window
                {
                    var board = ParentViewer.CurrentBoard;
                    SearchForOneTarget(FoundInfo.TargetType.Current, board.Name, board.BackTextList, board.BackTextCommentOut, ParentViewer, null);
                }
                if (OtherWindowCheckBox.Checked) //in other windows
                {
                    foreach (var viewer in RootWindow.ViewerList)
                    {
                        if (viewer != ParentViewer)
                        {
                            var board = viewer.CurrentBoard;
                            if (board.IsBackText())
                            {
                                SearchForOneTarget(FoundInfo.TargetType.Other, board.Name, board.BackTextList, board.BackTextCommentOut, viewer, null);
                            }
                        }
                    }
                }
                if (HistoryCheckBox.Checked) //in history
                {
                    foreach (var history in RootWindow.BoardHistoryList)
                    {
                        var board = history.Content;
                        if (board.IsBackText())
                        {
                            SearchForOneTarget(FoundInfo.TargetType.History, board.Name, board.BackTextList, board.BackTextCommentOut, null, history);
                        }
                    }
                }
            });

            // A message means the search was cut short. The grid stays empty and the controls are
            // unlocked.
            if (message.Any())
            {
                MessageBox.Show(message, "Magjector");
                UpdateSearchStatus(false);
                return;
            }

            //disp
            if (!FoundList.Any())
            {
                UpdateSearchStatus(false);
                return;
            }
            // Row numbers are zero-padded to the width Tool.GetNumFigure gives for the result
            // count, so every No cell has the same width.
            var ttRowNoFormat = string.Format("D{0}", Tool.GetNumFigure(FoundList.Count));
            int rowNo = 0;
            foreach (var found in FoundList)
            {
                rowNo++;
                // Line numbers are 1-based (LineIndex + 1) and padded to the width of the largest
                // one in this source.
                var ttLineNoFormat = string.Format("D{0}", Tool.GetNumFigure(found.Markers.Max(l => l.LineIndex + 1)));
                // Tooltip lists distinct line/text pairs in line order, at most TOOLTIP_MAX of
                // them. Each is shown as "number : text" with spaces and tabs trimmed.
                var toolTip = string.Join("\n", found.Markers.Select(l => new { LineNo = l.LineIndex + 1, Text = l.Text }).Distinct()
                    .OrderBy(nt => nt.LineNo).Take(TOOLTIP_MAX).Select(nt => string.Format("{0} : {1}", nt.LineNo.ToString(ttLineNoFormat), nt.Text.Trim(new char[] { ' ', '\t' }))));
                var lineCount = found.Markers.Select(l => l.LineIndex).Distinct().Count();
                // With 25 distinct lines the tooltip shows 20 and ends with "and 5 lines".
                if (TOOLTIP_MAX < lineCount)
                {
                    toolTip = string.Format("{0}\n\n and {1} lines", toolTip, lineCount - TOOLTIP_MAX);
                }

                var row = new DataGridViewRow();
                var check = new DataGridViewCheckBoxCell();
                // Each call appends a cell, so the calls below must follow the column order No,
                // Type, Name, Count after the check cell.
                DataGridViewTextBoxCell makeStringCell(string textValue)
                {
                    var cell = new DataGridViewTextBoxCell();
                    row.Cells.Add(cell);
                    cell.Value = textValue;
                    cell.ToolTipText = toolTip;
                    return cell;
                }

                row.Cells.Add(check);
                makeStringCell(rowNo.ToString(ttRowNoFormat));
                makeStringCell(found.GetTypeText());
                // Whenever a folder is typed, every name is lowercased and the folder prefix is
                // replaced. For folder "c:\src", file "c:\src\a.cs" shows as " - \a.cs". Window
                // and history names are treated the same way.
                makeStringCell(rootFolderPath.Any() ? found.Name.ToLower().Replace(rootFolderPath, " - ") : found.Name.ToLower());
                // Count is the number of markers, which can exceed the number of lines.
                makeStringCell(found.Markers.Count.ToString());

                SearchResultGridView.Rows.Add(row);
            }

            UpdateSearchStatus(false);
        }

        /// <summary>
        /// Search Cancel Button Click
        /// </summary>
        private void SearchCancelButton_Click(object sender, EventArgs e)
        {
            // Seen by the worker only between files.
            SearchCanceled = true;
        }

        /// <summary>
        /// All CheckBox CheckedChanged
        /// </summary>
        private void AllCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Sets every row's check cell to the All state.
            foreach (var i in Enumerable.Range(0, SearchResultGridView.Rows.Count))
            {
                SearchResultGridView[GRID_COLUMN_CHECK, i].Value = AllCheckBox.Checked;
            }
        }

        /// <summary>
        /// Mark CheckBox CheckedChanged
        /// </summary>
        private void MarkCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            SwitchMarkControls();
        }

        /// <summary>
        /// Wait Viewer Timer Tick
        /// </summary>
        private void WaitViewerTimer_Tick(object sender, EventArgs e)
        {
            // Stopped while handling, and restarted at the end only if still waiting.
            WaitViewerTimer.Stop();
            // Proceeds when every viewer reports Ready, or once the wait limit passes. The counter
            // only advances when not all are ready, because || short-circuits.
            if (ForOpenList.All(f => f.Viewer.Ready) || (WAIT_OPEN_LIMIT < ++WaitOpenCount))
            {
                Close();
                // tiling screens
                if (TilingCheckBox.Checked)
                {
                    // Grows the grid by adding rows, then columns, until it holds every viewer.
                    // For 5 viewers: 1x1, 1x2, 2x2, 2x3, giving 2 columns and 3 rows.
                    var columns = 1;
                    var rows = 1;
                    while (columns * rows < ForOpenList.Count)
                    {
                        if (columns < rows)
                        {
                            columns += 1;
                        }
                        else
                        {
                            rows += 1;
                        }
                    }
                    var screen = Tool.GetPointedScreen(Bounds);
                    var screenRect = screen.WorkingArea;
                    // Cell edges come from integer division, so neighbouring viewers share an edge
                    // without gaps. A 1920-wide area with 2 columns has edges at 0, 960 and 1920.
                    int colLeft(int col) => screenRect.Width * col / columns;
                    int rowTop(int row) => screenRect.Height * row / rows;
                    foreach (var i in Enumerable.Range(0, ForOpenList.Count))
                    {
                        // Viewers fill the grid row by row: index 3 with 2 columns lands in row 1,
                        // column 1.
                        var row = i / columns;
                        var col = i % columns;
                        var viewer = ForOpenList[i].Viewer;
                        // Restored to Normal first, so the position and size take effect on a
                        // maximized viewer.
                        viewer.WindowState = FormWindowState.Normal;
                        viewer.Left = screenRect.Left + colLeft(col);
                        viewer.Top = screenRect.Top + rowTop(row);
                        viewer.Width = colLeft(col + 1) - colLeft(col);
                        viewer.Height = rowTop(row + 1) - rowTop(row);
                    }
                }
                if (MarkCheckBox.Checked)
                {
                    var markColorOption = new TextMarkerOptions();
                    markColorOption.MarkColor = ((TextMarkerOptions.MarkColorOption)MarkerColorComboBox.SelectedItem).Value;
                    markColorOption.MarkDensity = ((TextMarkerOptions.MarkDensityOption)MarkerDensityComboBox.SelectedItem).Value;
                    markColorOption.BorderWidth = ((TextMarkerOptions.BorderWidthOption)BorderWidthComboBox.SelectedItem).Value;
                    markColorOption.MarkStyle = (TextMarkerOptions.MarkStyleOption)MarkerStyleComboBox.SelectedItem;
                    // The word marker uses the current combo text and check box states.
                    var wordMarker = new WordMarkerInfo(SearchTextComboBox.Text, CaseSensitiveCheckBox.Checked, ForProgrammerCheckBox.Checked, RegularExpCheckBox.Checked);
                    // Skips the parent viewer entry added only for opening and tiling.
                    foreach (var found in ForOpenList.Where(f => f.Markers != null))
                    {
                        var viewer = found.Viewer;
                        // Hits are located again inside each viewer from TargetText. Of hatch and
                        // dash, only the one matching the style's fill flag is non-empty.
                        var targets = viewer.CurrentBoard.SearchTextByRect(viewer, TargetText);
                        Color color = ((TextMarkerOptions.MarkColorOption)MarkerColorComboBox.SelectedItem).Value;
                        int density = ((TextMarkerOptions.MarkDensityOption)MarkerDensityComboBox.SelectedItem).Value;
                        int borderWidth = ((TextMarkerOptions.BorderWidthOption)BorderWidthComboBox.SelectedItem).Value;
                        var style = (TextMarkerOptions.MarkStyleOption)MarkerStyleComboBox.SelectedItem;
                        var hatch = (style.Fill) ? style.HatchDash : string.Empty;
                        var dash = (style.Fill) ? string.Empty : style.HatchDash;
                        viewer.MarkTextRects(targets, wordMarker, style.MarkItemType, color, density, borderWidth, dash, style.Fill, hatch, false);
                        if (targets.Any())
                        {
                            // Scrolls each viewer to its first hit.
                            viewer.ShowFoundText(targets.First().Rect, true);
                        }
                    }
                }
                return;
            }
            WaitViewerTimer.Start();
        }

        /// <summary>
        /// Open Button Click
        /// </summary>
        private void OpenButton_Click(object sender, EventArgs e)
        {
            // Checked rows map to FoundList through their No cell. For example "007" parses to 7
            // and selects FoundList[6]. Unparsable or out-of-range numbers are dropped.
            var forOpens = Enumerable.Range(0, SearchResultGridView.Rows.Count)
                .Where(ir => SearchResultGridView[GRID_COLUMN_CHECK, ir].Value as bool? ?? false)
                .Select(ir => int.TryParse(SearchResultGridView[GRID_COLUMN_NO, ir].Value as string ?? "X", out int i) ? i : -1)
                .Where(ii => 0 < ii && ii <= FoundList.Count).Select(ii => FoundList[ii - 1]).ToList();
            if (!forOpens.Any())
            {
                return;
            }
            else if (ParentViewer != null && !forOpens.Any(fo => fo.Viewer == ParentViewer))
            {
                forOpens.Add(new FoundInfo() { Type = FoundInfo.TargetType.Current, Name = ParentViewer.CurrentBoard.Name, Markers = null, Viewer = ParentViewer, History = null });
            }
            // With 12 checked rows plus the added parent viewer the count is 13, and nothing
            // opens.
            if (VIEWERS_MAX < forOpens.Count)
            {
                MessageBox.Show(string.Format("Too many viewers to open (Max {0})", VIEWERS_MAX), "Magjector");
                return;
            }
            // Only File and History entries lack a viewer at this point. The main window opens
            // them, and entries it could not open are dropped just below.
            foreach (var file in forOpens.Where(o => o.Viewer == null))
            {
                switch (file.Type)
                {
                    case FoundInfo.TargetType.File:
                        file.Viewer = RootWindow.OpenFileForText(file.Name);
                        break;
                    case FoundInfo.TargetType.History:
                        file.Viewer = RootWindow.OpenHistory(file.History);
                        break;
                }
            }
            ForOpenList = forOpens.Where(fo => fo.Viewer != null).ToList();
            if (!ForOpenList.Any())
            {
                return;
            }
            // Resets the wait counter and starts polling for readiness.
            WaitOpenCount = 0;
            WaitViewerTimer.Start();
        }

        /// <summary>
        /// Window Closed
        /// </summary>
        private void MultiSearchDialog_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The search history is saved only when the dialog closes. A dialog that closed while
            // loading has read none.
            if (SearchTextList == null)
            {
                return;
            }
            // History is stored as a StringCollection, the type the SearchTexts setting holds.
            var col = new StringCollection();
            col.AddRange(SearchTextList.ToArray());
            Settings.Default.SearchTexts = col;
            Settings.Default.Save();
        }

        /// <summary>
        /// MarkColor Combo SelectedIndexChanged
        /// </summary>
        private void MarkerColorComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            MarkColorDensityChanged();
        }

        /// <summary>
        /// MarkColor Density Combo SelectedIndexChanged
        /// </summary>
        private void MarkerDensityComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            MarkColorDensityChanged();
        }

        /// <summary>
        /// MarkMethod Combo SelectedIndexChanged
        /// </summary>
        private void MarkerStyleComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Non-solid fill styles prompt for a hatch, starting from the current one. Non-solid
            // line styles prompt for a dash style, starting empty. OK with no line style chosen
            // steps back one entry, which runs this handler again for that entry. The choice is
            // stored in the shared option object.
            var style = (TextMarkerOptions.MarkStyleOption)MarkerStyleComboBox.SelectedItem;
            if (!style.Solid)
            {
                if (style.Fill)
                {
                    var hatchDialog = new HatchDialog();
                    hatchDialog.CurrentHatch = style.HatchDash;
                    if (hatchDialog.ShowDialog(this) == DialogResult.OK)
                    {
                        style.HatchDash = hatchDialog.CurrentHatch;
                    }
                }
                else
                {
                    var lineStyleDialog = new LineStyleDialog();
                    lineStyleDialog.CurrentLineStyle = string.Empty;
                    if (lineStyleDialog.ShowDialog(this) == DialogResult.OK)
                    {
                        style.HatchDash = lineStyleDialog.CurrentLineStyle;
                        if (!lineStyleDialog.CurrentLineStyle.Any())
                        {
                            MarkerStyleComboBox.SelectedIndex--;
                        }
                    }
                }
            }
            // Border width applies only to line styles.
            BorderWidthComboBox.Enabled = !style.Fill;
        }

        /// <summary>
        /// Update Option CheckBox State
        /// </summary>
        private void UpdateOptionCheckBoxState()
        {
            // Regular expression mode takes over case handling.
            CaseSensitiveCheckBox.Enabled = !RegularExpCheckBox.Checked;
        }

        /// <summary>
        /// Switch File Controls
        /// </summary>
        private void SwitchFileControls()
        {
            // Folder, filter and sub-folder controls follow the File target.
            SubFolderCheckBox.Enabled = FileFilterComboBox.Enabled = FolderBrowseButton.Enabled = FolderTextBox.Enabled = FileCheckBox.Checked;
        }

        /// <summary>
        /// Switch Search Button
        /// </summary>
        private void SwitchSearchButton()
        {
            SearchButton.Enabled = (FileCheckBox.Checked || CurrentWindowCheckBox.Checked || OtherWindowCheckBox.Checked || HistoryCheckBox.Checked);
        }

        /// <summary>
        /// Switch Mark Controls
        /// </summary>
        private void SwitchMarkControls()
        {
            // The marker settings follow the Mark check box.
            MarkerStyleComboBox.Enabled = BorderWidthComboBox.Enabled = MarkerDensityComboBox.Enabled = MarkerColorComboBox.Enabled = MarkCheckBox.Checked;
        }

        /// <summary>
        /// set MarkColor & Density
        /// </summary>
        private void MarkColorDensityChanged()
        {
            // Previews the marker by mixing the chosen color at the chosen density with the
            // background color from Settings. The result paints the search box, with a contrasting
            // text color from Tool.GetForeColor.
            var color = Tool.MixDensityColor(Settings.Default.BackColor,
                ((TextMarkerOptions.MarkColorOption)MarkerColorComboBox.SelectedItem).Value,
                ((TextMarkerOptions.MarkDensityOption)MarkerDensityComboBox.SelectedItem).Value);
            SearchTextComboBox.BackColor = color;
            SearchTextComboBox.ForeColor = Tool.GetForeColor(color);
        }

        /// <summary>
        /// add search text list
        /// </summary>
        private void AddSearchTextList(string text)
        {
            // Removing before inserting moves a repeat to the top: adding "a" to [b, a, c] gives
            // [a, b, c]. The list is then cut to TEXT_HISTORY_MAX entries.
            SearchTextList.Remove(text);
            SearchTextList.Insert(0, text);
            SearchTextList = SearchTextList.Take(TextMarkerOptions.TEXT_HISTORY_MAX).ToList();
        }

        /// <summary>
        /// UpdateSearchStatus
        /// </summary>
        private void UpdateSearchStatus(bool searching)
        {
            // While searching only Cancel is usable. Afterwards Open is enabled only when the grid
            // has rows.
            SearchTextPanel.Enabled = SearchTargetPanel.Enabled = SearchButton.Enabled = AllCheckBox.Enabled = MarkPanel.Enabled = !searching;
            SearchCancelButton.Enabled = searching;
            OpenButton.Enabled = (!searching && 0 < SearchResultGridView.Rows.Count);
        }

        /// <summary>
        /// Disposing components also disposes WaitViewerTimer, which was created in that container.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls and wires their handlers. The grid columns are added in the order
        /// that GRID_COLUMN_CHECK and GRID_COLUMN_NO assume. The file filter list starts with
        /// "*.*", which Load selects. The timer is given no Interval, so it keeps the WinForms
        /// default of 100 ms.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.CaseSensitiveCheckBox = new System.Windows.Forms.CheckBox();
            this.ForProgrammerCheckBox = new System.Windows.Forms.CheckBox();
            this.RegularExpCheckBox = new System.Windows.Forms.CheckBox();
            this.FileCheckBox = new System.Windows.Forms.CheckBox();
            this.CurrentWindowCheckBox = new System.Windows.Forms.CheckBox();
            this.OtherWindowCheckBox = new System.Windows.Forms.CheckBox();
            this.FolderTextBox = new System.Windows.Forms.TextBox();
            this.SearchTextPanel = new System.Windows.Forms.Panel();
            this.SearchTextComboBox = new System.Windows.Forms.ComboBox();
            this.SearchTargetPanel = new System.Windows.Forms.Panel();
            this.SubFolderCheckBox = new System.Windows.Forms.CheckBox();
            this.FileFilterComboBox = new System.Windows.Forms.ComboBox();
            this.FolderBrowseButton = new System.Windows.Forms.Button();
            this.HistoryCheckBox = new System.Windows.Forms.CheckBox();
            this.SearchButton = new System.Windows.Forms.Button();
            this.SearchResultGridView = new System.Windows.Forms.DataGridView();
            this.CheckColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.NoColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TypeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.NameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CountColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.AllCheckBox = new System.Windows.Forms.CheckBox();
            this.MarkCheckBox = new System.Windows.Forms.CheckBox();
            this.MarkerColorComboBox = new System.Windows.Forms.ComboBox();
            this.MarkerDensityComboBox = new System.Windows.Forms.ComboBox();
            this.MarkerStyleComboBox = new System.Windows.Forms.ComboBox();
            this.BorderWidthComboBox = new System.Windows.Forms.ComboBox();
            this.OpenButton = new System.Windows.Forms.Button();
            this.MarkPanel = new System.Windows.Forms.Panel();
            this.SearchCancelButton = new System.Windows.Forms.Button();
            this.TilingCheckBox = new System.Windows.Forms.CheckBox();
            this.WaitViewerTimer = new System.Windows.Forms.Timer(this.components);
            this.SearchTextPanel.SuspendLayout();
            this.SearchTargetPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SearchResultGridView)).BeginInit();
            this.MarkPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // CaseSensitiveCheckBox
            // 
            this.CaseSensitiveCheckBox.AutoSize = true;
            this.CaseSensitiveCheckBox.Location = new System.Drawing.Point(12, 40);
            this.CaseSensitiveCheckBox.Name = "CaseSensitiveCheckBox";
            this.CaseSensitiveCheckBox.Size = new System.Drawing.Size(100, 16);
            this.CaseSensitiveCheckBox.TabIndex = 1;
            this.CaseSensitiveCheckBox.Text = "case-sensitive";
            this.CaseSensitiveCheckBox.UseVisualStyleBackColor = true;
            this.CaseSensitiveCheckBox.CheckedChanged += new System.EventHandler(this.CaseSensitiveCheckBox_CheckedChanged);
            // 
            // ForProgrammerCheckBox
            // 
            this.ForProgrammerCheckBox.AutoSize = true;
            this.ForProgrammerCheckBox.Location = new System.Drawing.Point(122, 40);
            this.ForProgrammerCheckBox.Name = "ForProgrammerCheckBox";
            this.ForProgrammerCheckBox.Size = new System.Drawing.Size(103, 16);
            this.ForProgrammerCheckBox.TabIndex = 2;
            this.ForProgrammerCheckBox.Text = "for Programmer";
            this.ForProgrammerCheckBox.UseVisualStyleBackColor = true;
            this.ForProgrammerCheckBox.CheckedChanged += new System.EventHandler(this.ForProgrammerCheckBox_CheckedChanged);
            // 
            // RegularExpCheckBox
            // 
            this.RegularExpCheckBox.AutoSize = true;
            this.RegularExpCheckBox.Location = new System.Drawing.Point(236, 40);
            this.RegularExpCheckBox.Name = "RegularExpCheckBox";
            this.RegularExpCheckBox.Size = new System.Drawing.Size(63, 16);
            this.RegularExpCheckBox.TabIndex = 3;
            this.RegularExpCheckBox.Text = "RegExp";
            this.RegularExpCheckBox.UseVisualStyleBackColor = true;
            this.RegularExpCheckBox.CheckedChanged += new System.EventHandler(this.RegularExpCheckBox_CheckedChanged);
            // 
            // FileCheckBox
            // 
            this.FileCheckBox.AutoSize = true;
            this.FileCheckBox.Location = new System.Drawing.Point(12, 9);
            this.FileCheckBox.Name = "FileCheckBox";
            this.FileCheckBox.Size = new System.Drawing.Size(43, 16);
            this.FileCheckBox.TabIndex = 0;
            this.FileCheckBox.Text = "File";
            this.FileCheckBox.UseVisualStyleBackColor = true;
            this.FileCheckBox.CheckedChanged += new System.EventHandler(this.FileCheckBox_CheckedChanged);
            // 
            // CurrentWindowCheckBox
            // 
            this.CurrentWindowCheckBox.AutoSize = true;
            this.CurrentWindowCheckBox.Location = new System.Drawing.Point(66, 9);
            this.CurrentWindowCheckBox.Name = "CurrentWindowCheckBox";
            this.CurrentWindowCheckBox.Size = new System.Drawing.Size(104, 16);
            this.CurrentWindowCheckBox.TabIndex = 1;
            this.CurrentWindowCheckBox.Text = "Current Window";
            this.CurrentWindowCheckBox.UseVisualStyleBackColor = true;
            this.CurrentWindowCheckBox.CheckedChanged += new System.EventHandler(this.CurrentWindowCheckBox_CheckedChanged);
            // 
            // OtherWindowCheckBox
            // 
            this.OtherWindowCheckBox.AutoSize = true;
            this.OtherWindowCheckBox.Location = new System.Drawing.Point(178, 9);
            this.OtherWindowCheckBox.Name = "OtherWindowCheckBox";
            this.OtherWindowCheckBox.Size = new System.Drawing.Size(94, 16);
            this.OtherWindowCheckBox.TabIndex = 2;
            this.OtherWindowCheckBox.Text = "Other Window";
            this.OtherWindowCheckBox.UseVisualStyleBackColor = true;
            this.OtherWindowCheckBox.CheckedChanged += new System.EventHandler(this.OtherWindowCheckBox_CheckedChanged);
            // 
            // FolderTextBox
            // 
            this.FolderTextBox.Font = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.FolderTextBox.Location = new System.Drawing.Point(8, 35);
            this.FolderTextBox.Name = "FolderTextBox";
            this.FolderTextBox.Size = new System.Drawing.Size(304, 22);
            this.FolderTextBox.TabIndex = 4;
            // 
            // SearchTextPanel
            // 
            this.SearchTextPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.SearchTextPanel.Controls.Add(this.SearchTextComboBox);
            this.SearchTextPanel.Controls.Add(this.CaseSensitiveCheckBox);
            this.SearchTextPanel.Controls.Add(this.ForProgrammerCheckBox);
            this.SearchTextPanel.Controls.Add(this.RegularExpCheckBox);
            this.SearchTextPanel.Location = new System.Drawing.Point(12, 12);
            this.SearchTextPanel.Name = "SearchTextPanel";
            this.SearchTextPanel.Size = new System.Drawing.Size(305, 66);
            this.SearchTextPanel.TabIndex = 0;
            // 
            // SearchTextComboBox
            // 
            this.SearchTextComboBox.Font = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.SearchTextComboBox.FormattingEnabled = true;
            this.SearchTextComboBox.Location = new System.Drawing.Point(8, 8);
            this.SearchTextComboBox.Name = "SearchTextComboBox";
            this.SearchTextComboBox.Size = new System.Drawing.Size(290, 23);
            this.SearchTextComboBox.TabIndex = 0;
            // 
            // SearchTargetPanel
            // 
            this.SearchTargetPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.SearchTargetPanel.Controls.Add(this.SubFolderCheckBox);
            this.SearchTargetPanel.Controls.Add(this.FileFilterComboBox);
            this.SearchTargetPanel.Controls.Add(this.FolderBrowseButton);
            this.SearchTargetPanel.Controls.Add(this.HistoryCheckBox);
            this.SearchTargetPanel.Controls.Add(this.FolderTextBox);
            this.SearchTargetPanel.Controls.Add(this.FileCheckBox);
            this.SearchTargetPanel.Controls.Add(this.CurrentWindowCheckBox);
            this.SearchTargetPanel.Controls.Add(this.OtherWindowCheckBox);
            this.SearchTargetPanel.Location = new System.Drawing.Point(323, 12);
            this.SearchTargetPanel.Name = "SearchTargetPanel";
            this.SearchTargetPanel.Size = new System.Drawing.Size(348, 98);
            this.SearchTargetPanel.TabIndex = 1;
            // 
            // SubFolderCheckBox
            // 
            this.SubFolderCheckBox.AutoSize = true;
            this.SubFolderCheckBox.Location = new System.Drawing.Point(12, 68);
            this.SubFolderCheckBox.Name = "SubFolderCheckBox";
            this.SubFolderCheckBox.Size = new System.Drawing.Size(79, 16);
            this.SubFolderCheckBox.TabIndex = 6;
            this.SubFolderCheckBox.Text = "Sub Folder";
            this.SubFolderCheckBox.UseVisualStyleBackColor = true;
            // 
            // FileFilterComboBox
            // 
            this.FileFilterComboBox.Font = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.FileFilterComboBox.FormattingEnabled = true;
            this.FileFilterComboBox.Items.AddRange(new object[] {
            "*.*",
            "*.Magjector",
            "*.cs",
            "*.java",
            "*.c",
            "*.h",
            "*.cpp"});
            this.FileFilterComboBox.Location = new System.Drawing.Point(178, 63);
            this.FileFilterComboBox.Name = "FileFilterComboBox";
            this.FileFilterComboBox.Size = new System.Drawing.Size(134, 23);
            this.FileFilterComboBox.TabIndex = 7;
            // 
            // FolderBrowseButton
            // 
            this.FolderBrowseButton.Location = new System.Drawing.Point(314, 34);
            this.FolderBrowseButton.Name = "FolderBrowseButton";
            this.FolderBrowseButton.Size = new System.Drawing.Size(25, 24);
            this.FolderBrowseButton.TabIndex = 5;
            this.FolderBrowseButton.Text = "...";
            this.FolderBrowseButton.UseVisualStyleBackColor = true;
            this.FolderBrowseButton.Click += new System.EventHandler(this.FolderBrowseButton_Click);
            // 
            // HistoryCheckBox
            // 
            this.HistoryCheckBox.AutoSize = true;
            this.HistoryCheckBox.Location = new System.Drawing.Point(280, 9);
            this.HistoryCheckBox.Name = "HistoryCheckBox";
            this.HistoryCheckBox.Size = new System.Drawing.Size(61, 16);
            this.HistoryCheckBox.TabIndex = 3;
            this.HistoryCheckBox.Text = "History";
            this.HistoryCheckBox.UseVisualStyleBackColor = true;
            this.HistoryCheckBox.CheckedChanged += new System.EventHandler(this.HistoryCheckBox_CheckedChanged);
            // 
            // SearchButton
            // 
            this.SearchButton.Location = new System.Drawing.Point(677, 11);
            this.SearchButton.Name = "SearchButton";
            this.SearchButton.Size = new System.Drawing.Size(72, 67);
            this.SearchButton.TabIndex = 2;
            this.SearchButton.Text = "Search";
            this.SearchButton.UseVisualStyleBackColor = true;
            this.SearchButton.Click += new System.EventHandler(this.SearchButton_Click);
            // 
            // SearchResultGridView
            // 
            this.SearchResultGridView.AllowUserToAddRows = false;
            this.SearchResultGridView.AllowUserToDeleteRows = false;
            this.SearchResultGridView.AllowUserToOrderColumns = true;
            this.SearchResultGridView.AllowUserToResizeColumns = false;
            this.SearchResultGridView.AllowUserToResizeRows = false;
            this.SearchResultGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.SearchResultGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.CheckColumn,
            this.NoColumn,
            this.TypeColumn,
            this.NameColumn,
            this.CountColumn});
            this.SearchResultGridView.Location = new System.Drawing.Point(12, 122);
            this.SearchResultGridView.MultiSelect = false;
            this.SearchResultGridView.Name = "SearchResultGridView";
            this.SearchResultGridView.RowHeadersVisible = false;
            this.SearchResultGridView.RowTemplate.Height = 21;
            this.SearchResultGridView.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.SearchResultGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.SearchResultGridView.Size = new System.Drawing.Size(737, 256);
            this.SearchResultGridView.TabIndex = 5;
            // 
            // CheckColumn
            // 
            this.CheckColumn.Frozen = true;
            this.CheckColumn.HeaderText = "";
            this.CheckColumn.Name = "CheckColumn";
            this.CheckColumn.Width = 28;
            // 
            // NoColumn
            // 
            this.NoColumn.Frozen = true;
            this.NoColumn.HeaderText = "No";
            this.NoColumn.Name = "NoColumn";
            this.NoColumn.ReadOnly = true;
            this.NoColumn.Width = 36;
            // 
            // TypeColumn
            // 
            this.TypeColumn.Frozen = true;
            this.TypeColumn.HeaderText = "Type";
            this.TypeColumn.Name = "TypeColumn";
            this.TypeColumn.ReadOnly = true;
            this.TypeColumn.Width = 60;
            // 
            // NameColumn
            // 
            this.NameColumn.Frozen = true;
            this.NameColumn.HeaderText = "Name";
            this.NameColumn.Name = "NameColumn";
            this.NameColumn.ReadOnly = true;
            this.NameColumn.Width = 540;
            // 
            // CountColumn
            // 
            this.CountColumn.Frozen = true;
            this.CountColumn.HeaderText = "Count";
            this.CountColumn.Name = "CountColumn";
            this.CountColumn.ReadOnly = true;
            this.CountColumn.Width = 48;
            // 
            // AllCheckBox
            // 
            this.AllCheckBox.AutoSize = true;
            this.AllCheckBox.Location = new System.Drawing.Point(21, 102);
            this.AllCheckBox.Name = "AllCheckBox";
            this.AllCheckBox.Size = new System.Drawing.Size(38, 16);
            this.AllCheckBox.TabIndex = 4;
            this.AllCheckBox.Text = "All";
            this.AllCheckBox.UseVisualStyleBackColor = true;
            this.AllCheckBox.CheckedChanged += new System.EventHandler(this.AllCheckBox_CheckedChanged);
            // 
            // MarkCheckBox
            // 
            this.MarkCheckBox.AutoSize = true;
            this.MarkCheckBox.Location = new System.Drawing.Point(8, 13);
            this.MarkCheckBox.Name = "MarkCheckBox";
            this.MarkCheckBox.Size = new System.Drawing.Size(49, 16);
            this.MarkCheckBox.TabIndex = 0;
            this.MarkCheckBox.Text = "Mark";
            this.MarkCheckBox.UseVisualStyleBackColor = true;
            this.MarkCheckBox.CheckedChanged += new System.EventHandler(this.MarkCheckBox_CheckedChanged);
            // 
            // MarkerColorComboBox
            // 
            this.MarkerColorComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.MarkerColorComboBox.Font = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.MarkerColorComboBox.FormattingEnabled = true;
            this.MarkerColorComboBox.Location = new System.Drawing.Point(66, 9);
            this.MarkerColorComboBox.Name = "MarkerColorComboBox";
            this.MarkerColorComboBox.Size = new System.Drawing.Size(172, 23);
            this.MarkerColorComboBox.TabIndex = 1;
            // 
            // MarkerDensityComboBox
            // 
            this.MarkerDensityComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.MarkerDensityComboBox.Font = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.MarkerDensityComboBox.FormattingEnabled = true;
            this.MarkerDensityComboBox.Location = new System.Drawing.Point(244, 9);
            this.MarkerDensityComboBox.Name = "MarkerDensityComboBox";
            this.MarkerDensityComboBox.Size = new System.Drawing.Size(64, 23);
            this.MarkerDensityComboBox.TabIndex = 2;
            // 
            // MarkerStyleComboBox
            // 
            this.MarkerStyleComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.MarkerStyleComboBox.Font = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.MarkerStyleComboBox.FormattingEnabled = true;
            this.MarkerStyleComboBox.Location = new System.Drawing.Point(322, 9);
            this.MarkerStyleComboBox.Name = "MarkerStyleComboBox";
            this.MarkerStyleComboBox.Size = new System.Drawing.Size(180, 23);
            this.MarkerStyleComboBox.TabIndex = 3;
            // 
            // BorderWidthComboBox
            // 
            this.BorderWidthComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.BorderWidthComboBox.Font = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.BorderWidthComboBox.FormattingEnabled = true;
            this.BorderWidthComboBox.Location = new System.Drawing.Point(508, 9);
            this.BorderWidthComboBox.Name = "BorderWidthComboBox";
            this.BorderWidthComboBox.Size = new System.Drawing.Size(58, 23);
            this.BorderWidthComboBox.TabIndex = 4;
            // 
            // OpenButton
            // 
            this.OpenButton.Location = new System.Drawing.Point(677, 389);
            this.OpenButton.Name = "OpenButton";
            this.OpenButton.Size = new System.Drawing.Size(72, 46);
            this.OpenButton.TabIndex = 8;
            this.OpenButton.Text = "Open";
            this.OpenButton.UseVisualStyleBackColor = true;
            this.OpenButton.Click += new System.EventHandler(this.OpenButton_Click);
            // 
            // MarkPanel
            // 
            this.MarkPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.MarkPanel.Controls.Add(this.MarkerColorComboBox);
            this.MarkPanel.Controls.Add(this.BorderWidthComboBox);
            this.MarkPanel.Controls.Add(this.MarkCheckBox);
            this.MarkPanel.Controls.Add(this.MarkerDensityComboBox);
            this.MarkPanel.Controls.Add(this.MarkerStyleComboBox);
            this.MarkPanel.Location = new System.Drawing.Point(12, 390);
            this.MarkPanel.Name = "MarkPanel";
            this.MarkPanel.Size = new System.Drawing.Size(584, 44);
            this.MarkPanel.TabIndex = 6;
            // 
            // SearchCancelButton
            // 
            this.SearchCancelButton.Enabled = false;
            this.SearchCancelButton.ForeColor = System.Drawing.Color.Red;
            this.SearchCancelButton.Location = new System.Drawing.Point(677, 80);
            this.SearchCancelButton.Name = "SearchCancelButton";
            this.SearchCancelButton.Size = new System.Drawing.Size(72, 31);
            this.SearchCancelButton.TabIndex = 3;
            this.SearchCancelButton.Text = "Cancel";
            this.SearchCancelButton.UseVisualStyleBackColor = true;
            this.SearchCancelButton.Click += new System.EventHandler(this.SearchCancelButton_Click);
            // 
            // TilingCheckBox
            // 
            this.TilingCheckBox.AutoSize = true;
            this.TilingCheckBox.Location = new System.Drawing.Point(619, 404);
            this.TilingCheckBox.Name = "TilingCheckBox";
            this.TilingCheckBox.Size = new System.Drawing.Size(52, 16);
            this.TilingCheckBox.TabIndex = 7;
            this.TilingCheckBox.Text = "Tiling";
            this.TilingCheckBox.UseVisualStyleBackColor = true;
            // 
            // WaitViewerTimer
            // 
            this.WaitViewerTimer.Tick += new System.EventHandler(this.WaitViewerTimer_Tick);
            // 
            // MultiSearchDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(760, 447);
            this.Controls.Add(this.SearchCancelButton);
            this.Controls.Add(this.AllCheckBox);
            this.Controls.Add(this.TilingCheckBox);
            this.Controls.Add(this.SearchResultGridView);
            this.Controls.Add(this.OpenButton);
            this.Controls.Add(this.SearchButton);
            this.Controls.Add(this.SearchTargetPanel);
            this.Controls.Add(this.MarkPanel);
            this.Controls.Add(this.SearchTextPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MultiSearchDialog";
            this.Text = "Multi Search - Magjector";
            this.TopMost = true;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MultiSearchDialog_FormClosed);
            this.Load += new System.EventHandler(this.MultiSearchDialog_Load);
            this.SearchTextPanel.ResumeLayout(false);
            this.SearchTextPanel.PerformLayout();
            this.SearchTargetPanel.ResumeLayout(false);
            this.SearchTargetPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SearchResultGridView)).EndInit();
            this.MarkPanel.ResumeLayout(false);
            this.MarkPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
