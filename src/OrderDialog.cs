using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Magjector
{
    /// <summary>
    /// Reorders the item groups that a presentation reveals one step at a time. Group 0 holds the
    /// fixed items, which are always shown, and keeps its place.
    /// </summary>
    public partial class OrderDialog : Form
    {
        /// <summary>
        /// The new order, set on Done. It holds the board's own DrawItems.
        /// </summary>
        public List<List<DrawItem>> ResultOrders { get; private set; }

        private Board SourceBoard;
        private List<List<DrawItem>> Orders;

        public OrderDialog()
        {
            InitializeComponent();
        }

        public OrderDialog(Board board)
        {
            InitializeComponent();
            this.SourceBoard = board;
            // New lists with the same DrawItems, so the board stays as it is until Done.
            this.Orders = board.CloneOrderItems();
            Board.CondenseOrderItems(this.Orders);
        }

        private void OrderDialog_Load(object sender, EventArgs e)
        {
            Tool.NestleDialog(this);
            this.ShowOrders(new List<int>());
        }

        private void OrderListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.UpdateState();
        }

        private void FirstButton_Click(object sender, EventArgs e)
        {
            this.MoveGroup(1);
        }

        private void BackButton_Click(object sender, EventArgs e)
        {
            this.MoveGroup(this.OrderListBox.SelectedIndex - 1);
        }

        private void ForwardButton_Click(object sender, EventArgs e)
        {
            this.MoveGroup(this.OrderListBox.SelectedIndex + 1);
        }

        private void LastButton_Click(object sender, EventArgs e)
        {
            this.MoveGroup(this.Orders.Count - 1);
        }

        private void ExchangeButton_Click(object sender, EventArgs e)
        {
            var selection = this.GetSelection();
            var group = this.Orders[selection[0]];
            this.Orders[selection[0]] = this.Orders[selection[1]];
            this.Orders[selection[1]] = group;
            this.ShowOrders(selection);
        }

        private void DoneButton_Click(object sender, EventArgs e)
        {
            this.ResultOrders = this.Orders;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void CloseButton_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Moves the one selected group to the given index and keeps it selected.
        /// </summary>
        private void MoveGroup(int index)
        {
            var from = this.OrderListBox.SelectedIndex;
            var group = this.Orders[from];
            this.Orders.RemoveAt(from);
            this.Orders.Insert(index, group);
            this.ShowOrders(new List<int> { index });
        }

        private void ShowOrders(List<int> selection)
        {
            this.OrderListBox.BeginUpdate();
            this.OrderListBox.Items.Clear();
            this.OrderListBox.Items.AddRange(this.Orders.Select((o, i) => (object)GetGroupText(o, i)).ToArray());
            selection.ForEach(i => this.OrderListBox.SetSelected(i, true));
            this.OrderListBox.EndUpdate();
            this.UpdateState();
        }

        private void UpdateState()
        {
            var selection = this.GetSelection();
            // Only the steps after the fixed group move, one at a time; Exchange swaps two steps.
            var one = (selection.Count == 1 && 0 < selection[0]);
            this.FirstButton.Enabled = this.BackButton.Enabled = one && 1 < selection[0];
            this.ForwardButton.Enabled = this.LastButton.Enabled = one && selection[0] < this.Orders.Count - 1;
            this.ExchangeButton.Enabled = (selection.Count == 2 && !selection.Contains(0));
            this.DoneButton.Enabled = !Board.CompareOrderItems(this.SourceBoard.OrderItems, this.Orders);
            // The viewer shows the groups up to the last selected one, as the presentation reveals
            // them, with the selected groups outlined.
            var opened = selection.Any() ? this.Orders.Take(selection.Max() + 1).ToList() : this.Orders;
            ((ViewerDialog)this.Owner).SelectItems(opened, selection.SelectMany(i => this.Orders[i]).ToList());
        }

        private List<int> GetSelection()
        {
            return this.OrderListBox.SelectedIndices.Cast<int>().ToList();
        }

        private static string GetGroupText(List<DrawItem> group, int index)
        {
            return (index == 0 ? "Fixed" : index.ToString()) + ": " + string.Join(", ", group.Select(i => GetItemText(i)));
        }

        /// <summary>
        /// The type, with the text of a text item, the file name of an image or else the colour.
        /// </summary>
        private static string GetItemText(DrawItem item)
        {
            var detail = (item.Mode == ItemType.TEXT || item.Mode == ItemType.IMAGE)
                ? item.Text.Replace("\r", string.Empty).Replace('\n', ' ')
                : Tool.GetColorName(item.ForeColor);
            return DrawItem.GetTypeCaption(item.Mode) + "(" + detail + ")";
        }
    }
}
