/*
 * Lets the user pick a printer, paper, orientation, colour, margins, alignment, page range and
 * copies, then prints or previews the Board passed to the constructor. The Load handler fills the
 * controls from the saved settings, and it attaches the change handlers in an order that lets each
 * selection cascade: a printer choice reloads the papers, and a paper, orientation or margin
 * change recomputes the margin ranges and the preview panels. PrintPreview copies the choices into
 * the job fields and runs a PrintDocument. OnPrint draws each page from those fields, and the
 * choices are saved once the job ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace Magjector
{
	public partial class PrintDialog : Form
	{
		/// <summary>
		/// Pixels the form, paper panels and lower controls grow by in portrait; the designer
		/// layout is the landscape one.
		/// </summary>
		private const int PORTRAIT_EXT = 80;
		/// <summary>
		/// Bounds in millimetres that every margin spinner is kept within.
		/// </summary>
		private const int MARGIN_MIN = 5;
		private const int MARGIN_MAX = 99;
		/// <summary>
		/// Millimetres per unit: 0.254 mm is 1/100 inch, the unit of PaperSize and Margins.
		/// </summary>
		private const double MICKY_MM = 0.254;

		private Board SourceBoard;
		private bool PreviewMode;
		/// <summary>
		/// Alignment of the printout inside the margins: -1 left/top, 0 centre, 1 right/bottom.
		/// </summary>
		private int HAlign;
		private int VAlign;
		/// <summary>
		/// Job state: PrintPreview sets these fields and OnPrint advances them page by page.
		/// </summary>
		private int PageStart;
		private int PageEnd;
		private int CurrentPage;
		private int CurrentCopies;
		private int NumberOfCopies;
		/// <summary>
		/// Starts true to match the landscape layout, so the first switch to portrait grows it
		/// exactly once.
		/// </summary>
		private bool LandscapeMode = true;
		private Bitmap PrintBitmap;

		public PrintDialog()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Without a board, the Load handler closes the form at once.
		/// </summary>
		public PrintDialog( Board board )
		{
			this.SourceBoard = board;
			this.InitializeComponent();
		}

		private void PrintDialog_Load( object sender, EventArgs e )
		{
			if ( this.SourceBoard == null )
			{
				this.Close();
				return;
			}
			Tool.NestleDialog( this );
			// Math.Sign clamps any stored alignment to -1, 0 or 1.
			this.HAlign = Math.Sign( Properties.Settings.Default.PrintHAlign );
			this.VAlign = Math.Sign( Properties.Settings.Default.PrintVAlign );
			bool isBackText = this.SourceBoard.IsBackText();
			var defPrinterName = string.Empty;
			using ( var doc = new PrintDocument() )
				defPrinterName = doc.PrinterSettings.PrinterName;
			var printerNames = PrinterSettings.InstalledPrinters.OfType<string>().ToList();
			// Moves the default printer to the front so that index 0 selects it.
			if ( defPrinterName.Any() )
			{
				printerNames.Remove( defPrinterName );
				printerNames.Insert( 0, defPrinterName );
			}
			this.PrinterComboBox.BeginUpdate();
			this.PrinterComboBox.Items.Clear();
			this.PrinterComboBox.Items.AddRange( printerNames.ToArray() );
			this.PrinterComboBox.EndUpdate();
			// Attached before the printer is selected, so selecting index 0 loads the papers, and
			// the paper selection then sets the margin ranges and the preview panel.
			this.PrinterComboBox.SelectedIndexChanged += this.PrinterComboBox_SelectedIndexChanged;
			this.PaperComboBox.SelectedIndexChanged += this.PaperComboBox_SelectedIndexChanged;
			if ( 0 < this.PrinterComboBox.Items.Count )
				this.PrinterComboBox.SelectedIndex = 0;
			// The font controls are hidden in this mode, so the paper box widens to the printer
			// box.
			if ( !isBackText )
				this.PaperComboBox.Width = this.PrinterComboBox.Width;
			this.FontSizeUpDown.Value = Properties.Settings.Default.PrintFontSize;
			this.FontLabel.Visible = this.FontSizeUpDown.Visible = this.FontUnitLabel.Visible = isBackText;
			// Orientation handlers go on after this, and the portrait switch below then runs the
			// layout change once.
			this.LandscapeMode = true;
			this.LandscapeRadioButton.Checked = true;
			this.LandscapeRadioButton.CheckedChanged += this.OrientationRadioButton_CheckedChanged;
			this.PortraitRadioButton.CheckedChanged += this.OrientationRadioButton_CheckedChanged;
			if ( !Properties.Settings.Default.PrintLandscape )
				this.PortraitRadioButton.Checked = true;
			this.ColorCheckBox.Checked = Properties.Settings.Default.PrintColor;
			// The spinner ranges in force here come from the paper selection above; the
			// ValueChanged handlers are attached only afterwards.
			this.LeftMarginUpDown.Value = Properties.Settings.Default.PrintMarginLeft;
			this.RightMarginUpDown.Value = Properties.Settings.Default.PrintMarginRight;
			this.TopMarginUpDown.Value = Properties.Settings.Default.PrintMarginTop;
			this.BottomMarginUpDown.Value = Properties.Settings.Default.PrintMarginBottom;
			this.LeftMarginUpDown.ValueChanged += this.MarginUpDown_ValueChanged;
			this.RightMarginUpDown.ValueChanged += this.MarginUpDown_ValueChanged;
			this.TopMarginUpDown.ValueChanged += this.MarginUpDown_ValueChanged;
			this.BottomMarginUpDown.ValueChanged += this.MarginUpDown_ValueChanged;
			// A page range applies only to back text, which OnPrint splits across pages.
			new List<Control> {
				this.PagesLabel, this.Pages2Label, this.PageFromUpDown, this.PageToUpDown
			}.ForEach( c => c.Enabled = isBackText );
		}

		private void PrinterComboBox_SelectedIndexChanged( object sender, EventArgs e )
		{
			using ( var doc = new PrintDocument() )
			{
				doc.PrinterSettings.PrinterName = this.PrinterComboBox.Text;
				this.PaperComboBox.BeginUpdate();
				this.PaperComboBox.Items.Clear();
				this.PaperComboBox.DisplayMember = "PaperName";
				var papers = doc.PrinterSettings.PaperSizes.OfType<PaperSize>().ToArray();
				// Reselects the saved paper by name when this printer offers it; otherwise the
				// first paper is taken.
				var initPaper = papers.Where( i => i.PaperName == Properties.Settings.Default.PrintPaperSize ).FirstOrDefault();
				this.PaperComboBox.Items.AddRange( papers );
				this.PaperComboBox.EndUpdate();
				if ( 0 < this.PaperComboBox.Items.Count )
				{
					if ( initPaper == null )
						this.PaperComboBox.SelectedIndex = 0;
					else
						this.PaperComboBox.SelectedItem = initPaper;
				}
			}
		}

		private void PaperComboBox_SelectedIndexChanged( object sender, EventArgs e )
		{
			this.UpdateMarginRanges();
			this.UpdateActualPanel();
		}

		private void OrientationRadioButton_CheckedChanged( object sender, EventArgs e )
		{
			// Each radio button raises CheckedChanged on a switch, so the second call finds the
			// mode already updated and returns.
			if ( this.LandscapeMode == this.LandscapeRadioButton.Checked ) return;
			this.LandscapeMode = this.LandscapeRadioButton.Checked;
			// Landscape shrinks by 80 and portrait grows by 80; the side spinners move half as far
			// to stay level with the middle of the taller panel.
			var orExt = ( this.LandscapeMode ? -1 : 1 ) * PORTRAIT_EXT;
			var orHalf = orExt / 2;
			new List<Control> {
				this, this.PaperPanel, this.MarginPanel
			}.ForEach( c => c.Height += orExt );
			new List<Control> {
				this.LeftMarginUpDown, this.RightMarginUpDown
			}.ForEach( c => c.Top += orHalf );
			new List<Control> {
				this.BottomMarginUpDown, this.MarginUnitLabel,
				this.PagesLabel, this.Pages2Label, this.PageFromUpDown, this.PageToUpDown,
				this.CopiesLabel, this.CopiesUpDown,
				this.PreviewButton, this.PrintButton, this.CloseButton
			}.ForEach( c => c.Top += orExt );
			this.UpdateMarginRanges();
			this.UpdateActualPanel();
		}

		private void MarginUpDown_ValueChanged( object sender, EventArgs e )
		{
			this.UpdateMarginRanges();
			this.UpdateActualPanel();
		}

		private void MarginPanel_MouseClick( object sender, MouseEventArgs e )
		{
			this.Align( e.X, e.Y );
		}

		private void ActualPanel_MouseClick( object sender, MouseEventArgs e )
		{
			this.Align( this.ActualPanel.Left + e.X, this.ActualPanel.Top + e.Y );
		}

		private void Align( int x, int y )
		{
			// Splits the margin panel into a 3×3 grid; with width 156, x=10 gives 30/156=0 → -1,
			// x=100 gives 1 → 0, x=150 gives 2 → 1.
			this.HAlign = ( x * 3 / this.MarginPanel.Width ) - 1;
			this.VAlign = ( y * 3 / this.MarginPanel.Height ) - 1;
			this.UpdateActualPanel();
		}

		private void PageFromUpDown_ValueChanged( object sender, EventArgs e )
		{
		}

		private void PageToUpDown_ValueChanged( object sender, EventArgs e )
		{
		}

		private void PreviewButton_Click( object sender, EventArgs e )
		{
			this.PrintPreview( true );
		}

		private void PrintButton_Click( object sender, EventArgs e )
		{
			this.PrintPreview( false );
		}

		private void CloseButton_Click( object sender, EventArgs e )
		{
			this.Close();
		}

		/// <summary>
		/// Does nothing without a selected paper; the saved settings are written only after a job
		/// has run.
		/// </summary>
		private void PrintPreview( bool preview )
		{
			var paper = this.PaperComboBox.SelectedItem as PaperSize;
			if ( paper == null ) return;
			using ( var pd = new PrintDocument() )
			{
				// StandardPrintController prints without the progress dialog.
				pd.PrintController = new StandardPrintController();
				pd.PrintPage += this.OnPrint;
				pd.PrinterSettings.PrinterName = this.PrinterComboBox.Text;
				pd.DefaultPageSettings.Landscape = this.LandscapeMode;
				pd.DefaultPageSettings.Color = this.ColorCheckBox.Checked;
				pd.DefaultPageSettings.PaperSize = paper;
				pd.DefaultPageSettings.Margins = new Margins( 
					this.UpDownToMicky( this.LeftMarginUpDown ),
					this.UpDownToMicky( this.RightMarginUpDown ),
					this.UpDownToMicky( this.TopMarginUpDown ),
					this.UpDownToMicky( this.BottomMarginUpDown ) );
				this.PageStart = (int)this.PageFromUpDown.Value;
				this.PageEnd = (int)this.PageToUpDown.Value;
				this.CurrentPage = this.PageStart;
				// Preview always shows a single copy; OnPrint repeats the page range
				// NumberOfCopies times.
				this.NumberOfCopies = preview ? 1 : (int)this.CopiesUpDown.Value;
				this.CurrentCopies = 1;
				this.PreviewMode = preview;
				if ( preview )
				{
					using ( var ppd = new PrintPreviewDialog { Document = pd } )
						ppd.ShowDialog( this );
				}
				else
				{
					pd.Print();
				}
			}
			Properties.Settings.Default.PrintPaperSize = this.PaperComboBox.Text;
			Properties.Settings.Default.PrintFontSize = this.FontSizeUpDown.Value;
			Properties.Settings.Default.PrintLandscape = this.LandscapeMode;
			Properties.Settings.Default.PrintColor = this.ColorCheckBox.Checked;
			Properties.Settings.Default.PrintMarginLeft = (int)this.LeftMarginUpDown.Value;
			Properties.Settings.Default.PrintMarginRight = (int)this.RightMarginUpDown.Value;
			Properties.Settings.Default.PrintMarginTop = (int)this.TopMarginUpDown.Value;
			Properties.Settings.Default.PrintMarginBottom = (int)this.BottomMarginUpDown.Value;
			Properties.Settings.Default.PrintHAlign = this.HAlign;
			Properties.Settings.Default.PrintVAlign = this.VAlign;
			Properties.Settings.Default.Save();
		}

		/// <summary>
		/// When printing, the origin is moved back by the printable-area offset so that
		/// MarginBounds, which is measured from the paper edge, lands in place; preview already
		/// draws from the paper corner.
		/// </summary>
		private void OnPrint( object sender, PrintPageEventArgs e )
		{
			var g = e.Graphics;
			var ploc = PointF.Empty;
			if ( !this.PreviewMode )
			{
				var parea = e.PageSettings.PrintableArea;
				var loc = parea.Location;
				ploc = new PointF( -loc.X, -loc.Y );
			}
			if ( this.SourceBoard.IsBackText() )
			{
				var hRate = (double)e.MarginBounds.Width / this.SourceBoard.Width;
				// Converts the chosen point size to pixels at 96 dpi (9 pt → 12) and divides by
				// Board.BACK_TEXT_HEIGHT; taking the minimum makes the size a maximum that shrinks
				// when the board is wider than the margins.
				var fRate = (double)this.FontSizeUpDown.Value / 72.0 * 96.0 / Board.BACK_TEXT_HEIGHT;
				var rate = Math.Min( hRate, fRate );
				var w = (int)( e.MarginBounds.Width / rate );
				var h = (int)( e.MarginBounds.Height / rate );
				var rowH = this.SourceBoard.GetRowHeight();
				// Only whole rows fit on a page, so each page covers rows × rowH board units and
				// no row is cut.
				var rows = h / rowH;
				var size = new Size( w, rowH * rows );
				g.Clear( Color.White );
				g.ResetTransform();
				g.TranslateTransform( e.MarginBounds.Left + ploc.X, e.MarginBounds.Top + ploc.Y );
				g.SetClip( new Rectangle( 0, 0, e.MarginBounds.Width, (int)( size.Height * rate ) ) );// Must clip!(PS only)
				g.ScaleTransform( (float)rate, (float)rate );
				// Page N starts (N-1) page heights down the board.
				var org = new Point( 0, size.Height * ( this.CurrentPage - 1 ) );
				this.SourceBoard.DrawItems( g, true, org, size, Point.Empty, null, null, int.MaxValue, null );
				this.SourceBoard.DrawBackText( g, org, size, 100 );
				// The post-increment runs only when rows remain. With 40 rows and 100 texts: page
				// 1 (40<100) and page 2 (80<100) advance, but page 3 (120<100) stops.
				var hasMorePages = this.CurrentPage * rows < this.SourceBoard.BackTextList.Count && this.CurrentPage++ < this.PageEnd;
				if ( !hasMorePages )
				{
					// The range is finished, so it restarts from PageStart for the next copy until
					// NumberOfCopies is reached.
					this.CurrentPage = this.PageStart;
					hasMorePages = this.CurrentCopies++ < this.NumberOfCopies;
				}
				e.HasMorePages = hasMorePages;
			}
			else
			{
				// Fits the whole board inside the margins and keeps its aspect; the free space is
				// split by alignment: with 200 free, -1 gives 0, 0 gives 100, 1 gives 200.
				var hRate = (double)e.MarginBounds.Width / this.SourceBoard.Width;
				var rate = Math.Min( hRate, (double)e.MarginBounds.Height / this.SourceBoard.Height );
				var w = (int)( this.SourceBoard.Width * rate );
				var h = (int)( this.SourceBoard.Height * rate );
				var x = e.MarginBounds.Left + ( ( e.MarginBounds.Width - w ) * ( this.HAlign + 1 ) / 2 );
				var y = e.MarginBounds.Top + ( ( e.MarginBounds.Height - h ) * ( this.VAlign + 1 ) / 2 );
				var r = new RectangleF( x, y, w, h );
				// Mono's printing reads the picture only when the page is sent, after this handler,
				// so each picture is kept until the next page is drawn.
				this.PrintBitmap?.Dispose();
				var bmp = this.PrintBitmap = this.SourceBoard.GetBitmapAndItems( true );
				{
					if ( bmp == null )
					{
						// No bitmap cancels the whole job.
						e.Cancel = true;
						return;
					}
					if ( !ploc.IsEmpty )
						r.Offset( ploc );
					g.DrawImage( bmp, r );
				}
				e.HasMorePages = false;
			}
		}

		/// <summary>
		/// Back text fills the whole margin panel; otherwise the grey panel shows what share of the
		/// printable area the board covers and where it is aligned.
		/// </summary>
		private void UpdateActualPanel()
		{
			if ( this.SourceBoard.IsBackText() )
			{
				this.ActualPanel.Location = Point.Empty;
				this.ActualPanel.Size = this.MarginPanel.Size;
				return;
			}
			var actual = this.GetActualSize();
			if ( actual.IsEmpty ) return;
			var hRate = (double)actual.Width / this.SourceBoard.Width;
			var vRate = (double)actual.Height / this.SourceBoard.Height;
			var rate = Math.Min( hRate, vRate );
			// Turns each rate into the share of that side used: printable area 700×1000 and board
			// 1000×500 give rates .7 and 2, so the shares are 1 and .35.
			hRate = rate / hRate;
			vRate = rate / vRate;
			this.ActualPanel.Size = new Size(
				(int)( this.MarginPanel.Width * hRate + 0.5 ),
				(int)( this.MarginPanel.Height * vRate + 0.5 ) );
			this.ActualPanel.Left = ( this.MarginPanel.Width - this.ActualPanel.Width ) * ( this.HAlign + 1 ) / 2;
			this.ActualPanel.Top = ( this.MarginPanel.Height - this.ActualPanel.Height ) * ( this.VAlign + 1 ) / 2;
		}

		/// <summary>
		/// Paper size minus margins, in hundredths of an inch; empty when there is no paper or the
		/// margins leave nothing.
		/// </summary>
		private Size GetActualSize()
		{
			var os = this.GetOrientedSize();
			if ( os.IsEmpty ) return Size.Empty;
			var w = os.Width - this.UpDownToMicky( this.LeftMarginUpDown ) - this.UpDownToMicky( this.RightMarginUpDown );
			var h = os.Height - this.UpDownToMicky( this.TopMarginUpDown ) - this.UpDownToMicky( this.BottomMarginUpDown );
			if ( w <= 0 || h <= 0 ) return Size.Empty;
			return new Size( w, h );
		}

		/// <summary>
		/// Keeps each margin at most what the opposite margin leaves of the paper, in millimetres,
		/// clamped to 5–99. Lowering a Maximum below the current Value pulls the Value down and
		/// raises ValueChanged again.
		/// </summary>
		private void UpdateMarginRanges()
		{
			var os = this.GetOrientedSize();
			var l = this.UpDownToMicky( this.LeftMarginUpDown );
			var r = this.UpDownToMicky( this.RightMarginUpDown );
			var t = this.UpDownToMicky( this.TopMarginUpDown );
			var b = this.UpDownToMicky( this.BottomMarginUpDown );
			Action<NumericUpDown, int> setRange = ( ud, mk ) =>
			{
				// For example, paper 827 wide minus a 39-unit right margin leaves 788 → 200 mm,
				// capped to 99.
				var mm = (int)( mk * MICKY_MM );
				var max = Math.Min( MARGIN_MAX, mm );
				max = Math.Max( MARGIN_MIN, max );
				ud.Maximum = max;
				ud.Minimum = MARGIN_MIN;
			};
			// When the margins already use up the paper (or the paper has no size, as the
			// "Custom" entry of a CUPS queue), every range falls back to the fixed limits, so the
			// stored margins stay valid.
			if ( os.Width <= l + r || os.Height <= t + b )
			{
				new List<NumericUpDown> {
					this.LeftMarginUpDown, this.RightMarginUpDown, this.TopMarginUpDown, this.BottomMarginUpDown
				}.ForEach( ud => { ud.Maximum = MARGIN_MAX; ud.Minimum = MARGIN_MIN; } );
				return;
			}
			// Each margin's limit is taken from the opposite margin on the same axis.
			setRange( this.LeftMarginUpDown, os.Width - r );
			setRange( this.RightMarginUpDown, os.Width - l );
			setRange( this.TopMarginUpDown, os.Height - b );
			setRange( this.BottomMarginUpDown, os.Height - t );
		}

		/// <summary>
		/// In landscape the longer side becomes the width, and in portrait the shorter, whatever
		/// order the paper reports.
		/// </summary>
		private Size GetOrientedSize()
		{
			var paper = this.PaperComboBox.SelectedItem as PaperSize;
			if ( paper == null ) return Size.Empty;
			var sizes = new List<int> { paper.Width, paper.Height };
			sizes.Sort();
			if ( this.LandscapeMode )
				sizes.Reverse();
			return new Size( sizes.First(), sizes.Last() );
		}

		/// <summary>
		/// Truncates: 10 mm → 39.37 → 39.
		/// </summary>
		private int UpDownToMicky( NumericUpDown marginUpDown )
		{
			return (int)( (double)marginUpDown.Value / MICKY_MM );
		}
	}
}
