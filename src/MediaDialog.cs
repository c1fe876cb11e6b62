/*
 * Lists the entries of a media cache in a grid and lets the user add, rename or delete them, or
 * point the cache at another folder. Each action calls the cache and then rebuilds the grid with
 * UpdateMediaGrid, which walks the cache with Top and Next. The cache's current position is
 * shared: renaming, rebuilding and cell painting all move it, so code that reads the current entry
 * first calls Top and then Next. SourceCache must be set before the form loads, because the Load
 * handler reads it. A picture passed to the constructor can be added through AddCurrentButton.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace Magjector {
    public partial class MediaDialog:Form {
        public MediaCache SourceCache {
            get;
            set;
        }

        private const int ROW_HEIGHT=30;

        private const int MEDIA_COLUMN_INDEX=1;
        private const int NAME_COLUMN_INDEX=2;

        private string DefaultPath;
        private Bitmap DefaultImage;

        /// <summary>
        /// A null defaultPath becomes an empty string, so SetCurrentMedia can call Any() on it
        /// without a null check.
        /// </summary>
        public MediaDialog(string defaultPath=null,Bitmap defaultImage=null) {
            InitializeComponent();

            DefaultPath=defaultPath??string.Empty;
            DefaultImage=defaultImage;
        }

        private void MediaDialog_Load(object sender,EventArgs e) {
            Tool.NestleDialog(this);

            Text=SourceCache.MediaType+" Manager";

            FolderPathTextBox.Text=SourceCache.FolderPath;

            UpdateMediaGrid();
            // Clearing the selection after the first fill means no row starts out selected.
            MediaGrid.ClearSelection();
            SetCurrentMedia();
        }

        private void FolderBrowseButton_Click(object sender,EventArgs e) {
            FolderBrowserDialog folderBrowserDialog=new FolderBrowserDialog();

            folderBrowserDialog.ShowNewFolderButton=true;
            folderBrowserDialog.Description=@"Select Image Folder - Magjector";
            folderBrowserDialog.SelectedPath=SourceCache.FolderPath;

            if(folderBrowserDialog.ShowDialog(this)==DialogResult.Cancel) {return;}

            // Both paths are lower-cased, so the check below ignores case: choosing the same
            // folder returns without a refresh.
            string path=folderBrowserDialog.SelectedPath.ToLower();

            if(SourceCache.FolderPath.ToLower().Equals(path)) {return;}

            FolderPathTextBox.Text=path;

            // FolderPath is updated first, and then the cache reloads from the same path.
            SourceCache.FolderPath=path;
            SourceCache.Refresh(path);

            UpdateMediaGrid();
            MediaGrid.ClearSelection();
        }

        private void MediaGrid_SelectionChanged(object sender,EventArgs e) {
            // Rename needs exactly one selected row, while Delete accepts any number above zero.
            RenameButton.Enabled=MediaGrid.SelectedRows.Count==1;
            DeleteButton.Enabled=0<MediaGrid.SelectedRows.Count;
        }

        private void AddButton_Click(object sender,EventArgs e) {
            OpenFileDialog openFileDialog=new OpenFileDialog();

            openFileDialog.Filter=Tool.GetFileFilterText(SourceCache.MediaExtentions,SourceCache.MediaType+@" File");
            openFileDialog.FilterIndex=1;
            openFileDialog.RestoreDirectory=true;
            openFileDialog.Title=@"Select "+SourceCache.MediaType+@" File";

            if(openFileDialog.ShowDialog()==DialogResult.Cancel) {return;}

            string path=openFileDialog.FileName.ToLower();

            // An empty file name returns early. If Add fails, the grid stays as it was.
            if(!path.Any()) {return;}
            if(!SourceCache.Add(path)) {return;}

            UpdateMediaGrid();
        }

        private void AddCurrentButton_Click(object sender,EventArgs e) {
            // Only an image cache can take the picture; for other caches this click does nothing.
            if(!(SourceCache is ImageCache)) {return;}

            ImageCache imageCache=SourceCache as ImageCache;

            string name=Path.GetFileName(DefaultPath);

            // For example, a DefaultPath ending in "cap" gives "cap.png", while "cap.jpg" is kept
            // as it is.
            if(!Path.GetExtension(name).Any()) {name+=@".png";}

            if(!imageCache.AddImage(name,DefaultImage)) {
                // A failure with an empty ErrorMessage returns without showing a message box.
                if(imageCache.ErrorMessage.Any()) {MessageBox.Show(imageCache.ErrorMessage,@"Magjector");}
                return;
            }

            // Clearing the path and picture makes SetCurrentMedia hide the button, so the picture
            // is added at most once.
            DefaultPath=string.Empty;
            DefaultImage=null;

            SetCurrentMedia();

            UpdateMediaGrid();
        }

        private void RenameButton_Click(object sender,EventArgs e) {
            if(MediaGrid.SelectedRows.Count!=1) {return;}

            string name=(string)MediaGrid.SelectedRows[0].Cells[NAME_COLUMN_INDEX].Value;

            MediaRenameDialog mediaRenameDialog=new MediaRenameDialog();

            mediaRenameDialog.MediaType=SourceCache.MediaType;
            mediaRenameDialog.FileName=name;

            // Every registered name is collected and passed to the rename dialog; this walk moves
            // the cache's current position.
            List<string> fileList=new List<string>();

            SourceCache.Top();
            while(SourceCache.Next()) {fileList.Add(SourceCache.GetCurrentFileName());}
            mediaRenameDialog.RegisteredFileNameList=fileList;

            using(mediaRenameDialog) {if(mediaRenameDialog.ShowDialog(this)==DialogResult.Cancel) {return;}}

            if(!SourceCache.Rename(name,mediaRenameDialog.FileName)) {return;}

            UpdateMediaGrid();
        }

        private void DeleteButton_Click(object sender,EventArgs e) {
            if(MediaGrid.SelectedRows.Count==0) {return;}

            foreach(DataGridViewRow row in MediaGrid.SelectedRows) {SourceCache.Delete((string)row.Cells[NAME_COLUMN_INDEX].Value);}
            // Delete is disabled by hand because the rebuilt grid has no selected row to trigger
            // it.
            DeleteButton.Enabled=false;

            UpdateMediaGrid();
        }

        private void DeleteAllButton_Click(object sender,EventArgs e) {
            // Removes the name in every row, whether or not it is selected.
            foreach(DataGridViewRow row in MediaGrid.Rows) {SourceCache.Delete((string)row.Cells[NAME_COLUMN_INDEX].Value);}
            DeleteButton.Enabled=false;

            UpdateMediaGrid();
        }

        private void Done_Click(object sender,EventArgs e) {
            // Setting DialogResult closes a form that was shown with ShowDialog.
            DialogResult=DialogResult.OK;
        }

        /// <summary>
        /// The button shows only when both a path and a picture are set. Its image is the picture
        /// for an image cache and a resource icon for other caches. The return value is whether the
        /// button is visible.
        /// </summary>
        private bool SetCurrentMedia() {
            bool visible=DefaultPath.Any()&&DefaultImage!=null;

            AddCurrentButton.Visible=visible;

            if(visible) {
                if(SourceCache is ImageCache) {AddCurrentButton.BackgroundImage=DefaultImage;}
                else if(SourceCache is SoundCache) {AddCurrentButton.BackgroundImage=Properties.Resources.music;}
                else if(SourceCache is RouletteCache) {AddCurrentButton.BackgroundImage=Properties.Resources.MagIcon.ToBitmap();}
            }

            return visible;
        }

        private void UpdateMediaGrid() {
            MediaGrid.Rows.Clear();

            SourceCache.Top();
            while(SourceCache.Next()) {
                DataGridViewRow row=new DataGridViewRow();
                row.Height=ROW_HEIGHT;

                DataGridViewTextBoxCell noCell=new DataGridViewTextBoxCell();
                // The number is the row count before the add plus one, so the first row shows "1".
                // The Media cell gets no value; CellPainting draws into it.
                noCell.Value=(MediaGrid.Rows.Count+1).ToString();
                row.Cells.Add(noCell);

                DataGridViewTextBoxCell mediaCell=new DataGridViewTextBoxCell();
                row.Cells.Add(mediaCell);

                DataGridViewTextBoxCell fileCell=new DataGridViewTextBoxCell();
                fileCell.Value=SourceCache.GetCurrentFileName();
                row.Cells.Add(fileCell);

                MediaGrid.Rows.Add(row);
            }
        }

        private void MediaGrid_CellPainting(object sender,DataGridViewCellPaintingEventArgs e) {
            // Only data rows in the Media column are custom-painted. Header rows have index -1.
            if(e.ColumnIndex!=MEDIA_COLUMN_INDEX) {return;}
            if(e.RowIndex<0) {return;}

            if((e.PaintParts&DataGridViewPaintParts.Background)!=DataGridViewPaintParts.Background) {return;}
            // The background, including the selection colour, is painted first, then the picture
            // is drawn over the whole cell, and then the remaining parts are painted.
            DataGridViewPaintParts paint=e.PaintParts&(DataGridViewPaintParts.Background|DataGridViewPaintParts.SelectionBackground);
            e.Paint(e.ClipBounds,paint);

            Bitmap bitmap=null;
            if(SourceCache is ImageCache) {
                SourceCache.Top();
                // The cache is walked from Top again for each cell. RowIndex 2 calls Next three
                // times, which lands on the third entry.
                foreach(int i in Enumerable.Range(0,e.RowIndex+1)) {SourceCache.Next();}
                bitmap=SourceCache.GetCurrentBitmap();
            }else if(SourceCache is SoundCache) {bitmap=Properties.Resources.music;}
            else if(SourceCache is RouletteCache) {using(Icon icon=Properties.Resources.MagIcon) {bitmap=icon.ToBitmap();}}
            if(bitmap!=null) {e.Graphics.DrawImage(bitmap,e.CellBounds);}
            // The cache keeps its own pictures; the resource copies are new on every paint.
            if(!(SourceCache is ImageCache)) {bitmap?.Dispose();}
            DataGridViewPaintParts unpaint=e.PaintParts&~paint;
            e.Paint(e.ClipBounds,unpaint);

            // When no picture was drawn, the grid also does its own painting for the cell.
            e.Handled=bitmap!=null;
        }
    }
}
