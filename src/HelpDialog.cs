namespace Magjector {
    using System;
    using System.Windows.Forms;
    using Magjector.Properties;

    public partial class HelpDialog : Form {
        /// <summary>操作マニュアルが格納されているフォルダのパス</summary>
        public string ManualFolder { get; private set; }
        /// <summary>ダイアログを初期化します</summary>
        public HelpDialog( ) {
            this.InitializeComponent( );
        }
        

        /// <summary>ダイアログの表示直前に行う処理</summary>
        private void HelpDialog_Load( object sender, EventArgs e ) {
            // アイコン表示
            this.IconPictureBox.BackgroundImage = Resources.MagIcon.ToBitmap( );
            // テキスト表示
            this.AppVerLabel.Text = Constants.APP_VER_NAME;
            this.CopyrightLabel.Text = Constants.COPYRIGHT;
            // プロパティ初期化
            this.ManualFolder = string.Empty;
            // ダイアログを親フォーム内に収める
            Tool.NestleDialog(this);
        }
        /// <summary>[ 操作マニュアル ]ボタンクリック時の処理</summary>
        private void ManualButton_Click( object sender, EventArgs e ) {
            // Assigned before Close so the folder is already stored once the dialog has closed.
            this.ManualFolder = Constants.MANUAL_FOLDER;
            this.Close( );
        }
        /// <summary>[ OK ]ボタンクリック時の処理</summary>
        private void OkButton_Click( object sender, EventArgs e ) {
            this.Close( );
        }
    }
}
