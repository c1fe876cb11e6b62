/*
 * Asks whether to apply changes made to the source text file. Only the Reflect button sets
 * ReflectChanges to true and copies both checkbox states into MarkChangedLines and RemarkWords.
 * Keep or the close box leaves all three false, so the options mean something only when
 * ReflectChanges is true.
 */
namespace Magjector {
    using System;
    using System.Windows.Forms;

    public partial class ReflectTextChangesDialog : Form {
        /// <summary>更新されたテキストファイルを反映するか（[ Reflect ]ボタンで閉じた場合のみ true）</summary>
        public bool ReflectChanges { get; private set; }
        /// <summary>追加・変更された行と削除された箇所に印を付けるか</summary>
        public bool MarkChangedLines { get; private set; }
        /// <summary>検索で付けたマーカーを新しい行にも付けるか</summary>
        public bool RemarkWords { get; private set; }
        /// <summary>ダイアログを初期化します</summary>
        public ReflectTextChangesDialog( ) {
            this.InitializeComponent( );
        }

        /// <summary>ダイアログの表示直前に行う処理</summary>
        private void ReflectTextChangesDialog_Load( object sender, EventArgs e ) {
            // ダイアログを親フォーム内に収める（親が無い場合は画面中央のまま）
            Tool.NestleDialog(this);
        }
        /// <summary>[ Reflect ]ボタンクリック時の処理</summary>
        private void DoneButton_Click( object sender, EventArgs e ) {
            this.ReflectChanges = true;
            // The checkboxes are read only here, at close time, so toggling them and then pressing
            // Keep changes nothing.
            this.MarkChangedLines = this.MarkChangedLinesCheckBox.Checked;
            this.RemarkWords = this.RemarkWordsCheckBox.Checked;
            this.DialogResult = DialogResult.OK;
            this.Close( );
        }
        /// <summary>[ Keep ]ボタンクリック時の処理</summary>
        private void CloseButton_Click( object sender, EventArgs e ) {
            // ReflectChanges は false のまま（閉じるボックスで閉じた場合も同じ）
            this.DialogResult = DialogResult.Cancel;
            this.Close( );
        }
    }
}
