/*
 * Lets the user manage a list of custom colors that the caller supplies in CustomColorList, which
 * must be set before the form loads. Each change edits that list in place and then rebuilds the
 * grid from it, so grid row i always shows list item i. SetCurrentColor runs after every change,
 * so the button that adds the current color is shown only while that color is still addable. Done
 * and Cancel only set the dialog result, so the caller must decide whether to keep the edits.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Magjector
{
    public partial class CustomColorDialog : Form
    {
        private const int ROW_HEIGHT = 30;

        public List<Color> CustomColorList { get; set; }
        /// <summary>
        /// Its ARGB value of zero fails CanAddColor, so the parameterless constructor leaves the
        /// add-current button hidden.
        /// </summary>
        private Color CurrentColor = Color.FromArgb(0);

        public CustomColorDialog()
        {
            InitializeComponent();
        }

        public CustomColorDialog(Color currentColor)
        {
            InitializeComponent();

            CurrentColor = currentColor;
        }

        private void CustomColorDialog_Load(object sender, EventArgs e)
        {
            Tool.NestleDialog(this);

            UpdateColorGrid();
            // Clearing the selection raises SelectionChanged, so Delete starts disabled.
            CustomColorGrid.ClearSelection();

            SetCurrentColor();
        }

        private void CustomColorGrid_SelectionChanged(object sender, EventArgs e)
        {
            DeleteButton.Enabled = GetSelectedRowIndexes().Any();
        }

        private void AddButton_Click(object sender, EventArgs e)
        {
            var dialog = new PaletteDialog(CurrentColor);

            if (dialog.ShowDialog(this) == DialogResult.Cancel)
            {
                return;
            }

            if (!CanAddColor(dialog.SelectedColor))
            {
                return;
            }

            CustomColorList.Add(dialog.SelectedColor);
            UpdateColorGrid();
        }

        private void AddCurrentButton_Click(object sender, EventArgs e)
        {
            if (!CanAddColor(CurrentColor))
            {
                return;
            }

            CustomColorList.Add(CurrentColor);
            SetCurrentColor();
            UpdateColorGrid();
        }

        private void DeleteButton_Click(object sender, EventArgs e)
        {
            var selectedRowIndexes = GetSelectedRowIndexes();

            if (!selectedRowIndexes.Any())
            {
                return;
            }

            // Removing in descending order keeps the indexes that are still waiting valid. For
            // rows 1 and 3, item 3 goes first, then item 1. In ascending order, removing 1 first
            // would shift the old item 3 to index 2.
            selectedRowIndexes.Sort();
            selectedRowIndexes.Reverse();

            selectedRowIndexes.ForEach(i =>
            {
                CustomColorList.RemoveAt(i);
            });

            // Rebuilding the grid drops the selection, and SelectionChanged enables this button
            // again once a row is selected.
            DeleteButton.Enabled = false;

            // Deleting the current color makes it addable again, so its button reappears.
            SetCurrentColor();
            UpdateColorGrid();
        }

        private void DeleteAllButton_Click(object sender, EventArgs e)
        {
            CustomColorList.Clear();
            SetCurrentColor();
            UpdateColorGrid();
        }

        private void Done_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }

        private void CloseButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private bool SetCurrentColor()
        {
            var canAdd = CanAddColor(CurrentColor);

            AddCurrentButton.Visible = canAdd;
            AddCurrentButton.BackColor = CurrentColor;

            return canAdd;
        }

        /// <summary>
        /// Rejects a color whose ARGB value is zero, a color Tool.ContainsDefaultColor reports, and
        /// a color already in the list, so the list never holds duplicates.
        /// </summary>
        private bool CanAddColor(Color expColor)
        {
            return expColor.ToArgb() != 0 && !Tool.ContainsDefaultColor(expColor) && !Tool.ContainsColor(CustomColorList, expColor);
        }

        private void UpdateColorGrid()
        {
            CustomColorGrid.Rows.Clear();

            var no = 0;

            foreach (var c in CustomColorList)
            {
                // The number is 1-based, and the color cell has no value and shows the color only
                // through its background.
                var row = new DataGridViewRow { Height = ROW_HEIGHT };

                var noCell = new DataGridViewTextBoxCell
                {
                    Value = (++no).ToString()
                };
                row.Cells.Add(noCell);

                var colorCell = new DataGridViewTextBoxCell();
                colorCell.Style.BackColor = c;
                row.Cells.Add(colorCell);

                var nameCell = new DataGridViewTextBoxCell
                {
                    Value = Tool.GetColorName(c)
                };
                row.Cells.Add(nameCell);

                CustomColorGrid.Rows.Add(row);
            }
        }

        private List<int> GetSelectedRowIndexes()
        {
            // These are row positions, and they match list indexes because the grid is always
            // rebuilt in list order.
            return Enumerable.Range(0, CustomColorGrid.Rows.Count).Where(i => CustomColorGrid.Rows[i].Selected).ToList();
        }
    }
}
