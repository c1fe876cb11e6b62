/*
 * Shows a bitmap at its natural size in the top-left corner of a borderless, topmost form that
 * covers DefaultBounds, which is the primary screen unless changed. SetImage must be called before
 * the form loads; a form with no bitmap hides itself on load.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Magjector {
    public partial class PasteForm:Form {
        public Rectangle DefaultBounds {
            get;
            set;
        }

        private Bitmap PasteBitmap;

        public PasteForm() {
            InitializeComponent();

            DefaultBounds=Screen.PrimaryScreen.Bounds;
        }

        private void PasteForm_Load(object sender,EventArgs e) {
            if(PasteBitmap==null) {Hide();return;}

            Bounds=DefaultBounds;

            PastePictureBox.Left=0;
            PastePictureBox.Top=0;
            PastePictureBox.Size=PasteBitmap.Size;
            PastePictureBox.Image=PasteBitmap;
        }

        public void SetImage(Bitmap bmpPaste) {
            PasteBitmap=bmpPaste;
        }
    }
}
