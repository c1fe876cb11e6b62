using System;
using System.Drawing;
using System.Windows.Forms;

namespace Magjector
{
	public partial class TrimExpandDialog : Form
	{
		public ViewerDialog ParentDialog { get; set; }
		public int OriginalWidth { get; set; }
		public int OriginalHeight { get; set; }
		/// <summary>
		/// Pixels per edge: positive expands the board, negative trims it.
		/// </summary>
		public int LeftValue { get; private set; }
		public int RightValue { get; private set; }
		public int TopValue { get; private set; }
		public int BottomValue { get; private set; }

		public TrimExpandDialog()
		{
			this.InitializeComponent();
		}

		private void TrimExpandDialog_Load( object sender, EventArgs e )
		{
			Tool.NestleDialog( this );
			this.LeftUpDown.Maximum = this.RightUpDown.Maximum = Constants.TOTAL_PIXEL_MAX;
			this.TopUpDown.Maximum = this.BottomUpDown.Maximum = Constants.TOTAL_PIXEL_MAX;
			// One edge alone can trim all but one pixel.
			this.LeftUpDown.Minimum = this.RightUpDown.Minimum = 1 - this.OriginalWidth;
			this.TopUpDown.Minimum = this.BottomUpDown.Minimum = 1 - this.OriginalHeight;
			this.ResultSizeLabel.Text = this.OriginalWidth + " x " + this.OriginalHeight;
		}

		private void EdgeUpDown_ValueChanged( object sender, EventArgs e )
		{
			var size = this.GetResultSize();
			this.ResultSizeLabel.Text = size.Width + " x " + size.Height;
			// The kept area is shown on the viewer in board pixels; it starts left of and above
			// the board when those edges expand.
			if ( size.Width < 1 || size.Height < 1 )
				this.ParentDialog.HideDashedRect();
			else
				this.ParentDialog.ShowDashedRectWithZoom( new Rectangle( -(int)this.LeftUpDown.Value, -(int)this.TopUpDown.Value, size.Width, size.Height ) );
		}

		private void DoneButton_Click( object sender, EventArgs e )
		{
			var size = this.GetResultSize();
			// A board with no pixels or past the area limit is refused, and the dialog stays open.
			if ( size.Width < 1 || size.Height < 1 || Constants.TOTAL_PIXEL_MAX < (long)size.Width * size.Height )
			{
				MessageBox.Show( "The board must have 1 to " + Constants.TOTAL_PIXEL_MAX + " pixels.", "Magjector" );
				return;
			}
			this.LeftValue = (int)this.LeftUpDown.Value;
			this.RightValue = (int)this.RightUpDown.Value;
			this.TopValue = (int)this.TopUpDown.Value;
			this.BottomValue = (int)this.BottomUpDown.Value;
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void CloseButton_Click( object sender, EventArgs e )
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		private void TrimExpandDialog_FormClosed( object sender, FormClosedEventArgs e )
		{
			this.ParentDialog.HideDashedRect();
		}

		private Size GetResultSize()
		{
			return new Size(
				this.OriginalWidth + (int)this.LeftUpDown.Value + (int)this.RightUpDown.Value,
				this.OriginalHeight + (int)this.TopUpDown.Value + (int)this.BottomUpDown.Value );
		}
	}
}
