using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Magjector
{
	public partial class TweakDialog : Form
	{
		/// <summary>
		/// The board's own item: every change shows on the viewer at once, and Cancel puts the
		/// original points back.
		/// </summary>
		public DrawItem TargetItem { get; set; }

		private List<Point> OriginalPoints;
		/// <summary>
		/// The item's outline at zoom 100, in board pixels, as the dialog opened.
		/// </summary>
		private Rectangle OriginalRect;

		public TweakDialog()
		{
			this.InitializeComponent();
		}

		private void TweakDialog_Load( object sender, EventArgs e )
		{
			Tool.NestleDialog( this );
			this.OriginalPoints = new List<Point>( this.TargetItem.Points );
			this.OriginalRect = Tool.GetPointsOutlineRect( this.TargetItem.PannedPoints );
			new List<NumericUpDown> {
				this.XUpDown, this.YUpDown, this.WidthUpDown, this.HeightUpDown
			}.ForEach( ud => ud.Maximum = Constants.TOTAL_PIXEL_MAX );
			this.XUpDown.Minimum = this.YUpDown.Minimum = -Constants.TOTAL_PIXEL_MAX;
			// ModifyPoints can not stretch a side of length 0, such as the height of a level line,
			// so such a side stays as it is.
			this.WidthUpDown.Minimum = Math.Min( 1, this.OriginalRect.Width );
			this.HeightUpDown.Minimum = Math.Min( 1, this.OriginalRect.Height );
			this.WidthUpDown.Enabled = 0 < this.OriginalRect.Width;
			this.HeightUpDown.Enabled = 0 < this.OriginalRect.Height;
			this.XUpDown.Value = this.OriginalRect.X;
			this.YUpDown.Value = this.OriginalRect.Y;
			this.WidthUpDown.Value = this.OriginalRect.Width;
			this.HeightUpDown.Value = this.OriginalRect.Height;
			new List<NumericUpDown> {
				this.XUpDown, this.YUpDown, this.WidthUpDown, this.HeightUpDown
			}.ForEach( ud => ud.ValueChanged += this.AnyUpDown_ValueChanged );
		}

		private void AnyUpDown_ValueChanged( object sender, EventArgs e )
		{
			var left = (int)this.XUpDown.Value - this.OriginalRect.Left;
			var top = (int)this.YUpDown.Value - this.OriginalRect.Top;
			var right = left + (int)this.WidthUpDown.Value - this.OriginalRect.Width;
			var bottom = top + (int)this.HeightUpDown.Value - this.OriginalRect.Height;
			// The changes are board pixels; the points are kept at the item's zoom. They are
			// always applied to the original points, so no rounding piles up.
			var zoom = this.TargetItem.Zoom;
			this.TargetItem.Points = new List<Point>( this.OriginalPoints );
			this.TargetItem.ModifyPoints( new List<Point> {
				new Point( left * zoom / 100, top * zoom / 100 ),
				new Point( right * zoom / 100, bottom * zoom / 100 )
			} );
			this.Owner.Refresh();
		}

		private void DoneButton_Click( object sender, EventArgs e )
		{
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void CloseButton_Click( object sender, EventArgs e )
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		private void TweakDialog_FormClosed( object sender, FormClosedEventArgs e )
		{
			// Cancel and the close box leave the item as it was.
			if ( this.DialogResult != DialogResult.OK )
			{
				this.TargetItem.Points = this.OriginalPoints;
				this.Owner.Refresh();
			}
		}
	}
}
