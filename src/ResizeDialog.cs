/*
 * Lets the user enter a new board width and height and shows the resulting outline on the owning
 * viewer as a dashed rectangle whenever either spin box changes. ParentDialog, OriginalWidth and
 * OriginalHeight must be set before the form loads. NewWidth and NewHeight are written only when
 * Done accepts the size, and the preview is cleared whenever the form closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Magjector
{
	public partial class ResizeDialog : Form
	{
		public ViewerDialog ParentDialog { get; set; }
		public int OriginalWidth { get; set; }
		public int OriginalHeight { get; set; }
		/// <summary>
		/// Set only by DoneButton_Click after the area check passes, so it stays 0 after Cancel.
		/// </summary>
		public int NewWidth { get; private set; }
		public int NewHeight { get; private set; }

		public ResizeDialog()
		{
			this.InitializeComponent();
		}

		private void ResizeDialog_Load( object sender, EventArgs e )
		{
			Tool.NestleDialog( this );
			this.OriginalSizeLabel.Text = this.OriginalWidth + " x " + this.OriginalHeight;
			// Either side alone may reach the area limit; the product of the two is checked on
			// Done.
			this.WidthUpDown.Maximum = this.HeightUpDown.Maximum = Constants.TOTAL_PIXEL_MAX;
			// NumericUpDown throws if Value is outside Minimum..Maximum, so the original sizes
			// must lie within 0 and the limit.
			this.WidthUpDown.Value = this.OriginalWidth;
			this.HeightUpDown.Value = this.OriginalHeight;
			// Handlers are attached after the initial values are set, so loading does not draw a
			// preview.
			this.WidthUpDown.ValueChanged += this.SizeUpDown_ValueChanged;
			this.HeightUpDown.ValueChanged += this.SizeUpDown_ValueChanged;
		}

		private void SizeUpDown_ValueChanged( object sender, EventArgs e )
		{
			// The new board outline is shown on the viewer, in board pixels.
			this.ParentDialog.ShowDashedRectWithZoom( new Rectangle( 0, 0, (int)this.WidthUpDown.Value, (int)this.HeightUpDown.Value ) );
		}

		private void DoneButton_Click( object sender, EventArgs e )
		{
			var width = (int)this.WidthUpDown.Value;
			var height = (int)this.HeightUpDown.Value;
			// A board past the area limit could not get its bitmap, so the dialog stays open.
			if ( Constants.TOTAL_PIXEL_MAX < (long)width * height )
			{
				MessageBox.Show( "The board can not be larger than " + Constants.TOTAL_PIXEL_MAX + " pixels.", "Magjector" );
				return;
			}
			this.NewWidth = width;
			this.NewHeight = height;
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void CloseButton_Click( object sender, EventArgs e )
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		private void ResizeDialog_FormClosed( object sender, FormClosedEventArgs e )
		{
			this.ParentDialog.HideDashedRect();
		}
	}
}
