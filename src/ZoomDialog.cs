using System;
using System.Windows.Forms;

namespace Magjector
{
	public partial class ZoomDialog : Form
	{
		public int OriginalWidth { get; set; }
		public int OriginalHeight { get; set; }
		public Power ZoomPower { get; set; }
		public int ZoomMax { get; set; }
		public int ZoomMin { get; set; }

		/// <summary>
		/// Set while one value is copied into the other boxes, so their change handlers stay quiet.
		/// </summary>
		private bool Updating;

		public ZoomDialog()
		{
			this.InitializeComponent();
		}

		private void ZoomDialog_Load( object sender, EventArgs e )
		{
			Tool.NestleDialog( this );
			this.OriginalSizeLabel.Text = this.OriginalWidth + " x " + this.OriginalHeight;
			this.ZoomUpDown.Maximum = this.ZoomMax;
			this.ZoomUpDown.Minimum = this.ZoomMin;
			// The size bounds are the zoom bounds on the original size, rounded inwards, so every
			// size entry gives a zoom within the bounds.
			this.WidthUpDown.Maximum = (long)this.OriginalWidth * this.ZoomMax / 100;
			this.WidthUpDown.Minimum = ( (long)this.OriginalWidth * this.ZoomMin + 99 ) / 100;
			this.HeightUpDown.Maximum = (long)this.OriginalHeight * this.ZoomMax / 100;
			this.HeightUpDown.Minimum = ( (long)this.OriginalHeight * this.ZoomMin + 99 ) / 100;
			// A zoom out of bounds is clamped, so that OK returns the zoom shown.
			var zoom = Math.Min( this.ZoomMax, Math.Max( this.ZoomMin, this.ZoomPower.GetPower100() ) );
			if ( zoom != this.ZoomPower.GetPower100() )
				this.ZoomPower = new Power( zoom );
			this.ShowZoomPower( null );
			// Handlers are attached after the first values are shown, so an exact power such as
			// 10/11 is kept until the user edits a value.
			this.ZoomUpDown.ValueChanged += this.AnyUpDown_ValueChanged;
			this.WidthUpDown.ValueChanged += this.AnyUpDown_ValueChanged;
			this.HeightUpDown.ValueChanged += this.AnyUpDown_ValueChanged;
		}

		private void AnyUpDown_ValueChanged( object sender, EventArgs e )
		{
			if ( this.Updating ) return;
			var upDown = (NumericUpDown)sender;
			var value = (int)upDown.Value;
			// A size entry gives the exact ratio of the new size to the original one.
			if ( upDown == this.ZoomUpDown )
				this.ZoomPower = new Power( value );
			else if ( upDown == this.WidthUpDown )
				this.ZoomPower = new Power( value, this.OriginalWidth );
			else
				this.ZoomPower = new Power( value, this.OriginalHeight );
			this.ShowZoomPower( upDown );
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

		/// <summary>
		/// Shows ZoomPower in every box except the one being edited.
		/// </summary>
		private void ShowZoomPower( NumericUpDown source )
		{
			this.Updating = true;
			if ( source != this.ZoomUpDown )
				this.SetClamped( this.ZoomUpDown, this.ZoomPower.GetPower100() );
			if ( source != this.WidthUpDown )
				this.SetClamped( this.WidthUpDown, (long)this.OriginalWidth * this.ZoomPower.N / this.ZoomPower.D );
			if ( source != this.HeightUpDown )
				this.SetClamped( this.HeightUpDown, (long)this.OriginalHeight * this.ZoomPower.N / this.ZoomPower.D );
			this.Updating = false;
		}

		private void SetClamped( NumericUpDown upDown, long value )
		{
			upDown.Value = Math.Min( upDown.Maximum, Math.Max( upDown.Minimum, value ) );
		}
	}
}
