/*
 * Stores item images in a folder handled by the MediaCache base class, and keeps two in-memory
 * maps keyed by the adjusted file name: one holds the full bitmap and one a 16x16 icon. Add copies
 * an existing file through the base AddFile, while AddImage saves a bitmap itself and then
 * registers its name. Both then fill the maps through AddBitmapIcon. Delete, Rename and Clear run
 * the base operation first and change the maps only if it succeeds. The folder path and file order
 * are read from application settings, and each setter saves them at once.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Magjector.Properties;

namespace Magjector
{
    public class ImageCache : MediaCache
    {
        private const int ICON_WIDTH = 16;
        private const int ICON_HEIGHT = 16;

        /// <summary>
        /// The getters index this map directly, so every name the base cache returns as current or
        /// selected must have an entry here.
        /// </summary>
        private Dictionary<string, Bitmap> BitmapDict;
        /// <summary>
        /// Holds the icons made from the same bitmaps, under the same keys as BitmapDict.
        /// </summary>
        private Dictionary<string, Bitmap> IconDict;

        public override string MediaType { get { return "Image"; } }
        public override string[] MediaExtentions { get { return Constants.READ_IMAGE_EXTENSIONS; } }
        public override string DefaultFolderName { get { return "ItemImage"; } }
        public override string FolderPath
        {
            get { return Settings.Default.ItemImageFolderPath; }
            set
            {
                Settings.Default.ItemImageFolderPath = value;
                Settings.Default.Save();
            }
        }
        public override List<string> FileNameOrderList
        {
            get { return Tool.StringCollectionToList(Settings.Default.ItemImageFileOrder); }
            set
            {
                Settings.Default.ItemImageFileOrder = Tool.StringListToCollection(value);
                Settings.Default.Save();
            }
        }

        public ImageCache()
        {
        }

        /// <summary>
        /// Returns null when no name is selected, otherwise the cached full-size bitmap for that
        /// name.
        /// </summary>
        public Bitmap GetSelectedBitmap()
        {
            string fileName = GetSelectedFileName();
            if (fileName == null) return null;
            return BitmapDict[fileName];
        }

        public override Bitmap GetCurrentBitmap()
        {
            string fileName = GetCurrentFileName();
            if (fileName == null) return null;
            return BitmapDict[fileName];
        }

        public Bitmap GetCurrentIcon()
        {
            string fileName = GetCurrentFileName();
            if (fileName == null) return null;
            return IconDict[fileName];
        }

        /// <summary>
        /// Writes the bitmap with Image.Save, passing only the path, under the adjusted name. If
        /// the save throws, the name is never registered or cached and false is returned.
        /// </summary>
        public bool AddImage(string fileName, Bitmap image)
        {
            var imageName = AdjustFileName(fileName);

            // 画像を引数 fileName として保存
            try
            {
                image.Save(Path.Combine(FolderPath, imageName));
            }
            catch (Exception)
            {
                ErrorMessage = "An error occurred while saving Image\n";
                return false;
            }

            AddFileName(imageName);
            AddBitmapIcon(imageName, image);
            ErrorMessage = string.Empty;
            return true;
        }

        /// <summary>
        /// Loads the image before copying, so an unreadable file fails before anything reaches the
        /// folder. The bitmap loaded from the source path is the one that gets cached.
        /// </summary>
        public override bool Add(string path)
        {
            var imageName = AdjustFileName(Path.GetFileName(path));
            // 画像を読み込む
            Bitmap sourceImage = Tool.LoadImageFile(path);

            if(sourceImage == null)
            {
                ErrorMessage = "An error occurred while loading file\n" + path;
                return false;
            }

            // ImageCahce用のバスをセット
            if (!AddFile(path, Path.Combine(FolderPath, imageName)))
            {
                return false;
            }

            AddBitmapIcon(imageName, sourceImage);

            ErrorMessage = string.Empty;
            return true;
        }

        /// <summary>
        /// Draws the source stretched into the icon, whatever its aspect ratio, so a 64x32 image is
        /// squeezed to 16x16 rather than letterboxed.
        /// </summary>
        private void AddBitmapIcon(string imageName, Bitmap sourceImage)
        {
            BitmapDict[imageName] = sourceImage;

            Bitmap icon = new Bitmap(ICON_WIDTH, ICON_HEIGHT, PixelFormat.Format32bppArgb);
            using (Graphics g = Graphics.FromImage(icon))
                g.DrawImage(sourceImage, 0, 0, icon.Width, icon.Height);
            IconDict[imageName] = icon;
        }

        public override bool Delete(string fileName)
        {
            if (!base.Delete(fileName)) return false;

            // Runs only after the base deletion succeeded, so a failed delete leaves the cached
            // pictures in place.
            BitmapDict.Remove(fileName);
            IconDict.Remove(fileName);
            return true;
        }

        public override bool Rename(string beforeName, string afterName)
        {
            // Lower-cased as the base cache stores it, so both pictures keep their listed name.
            afterName = afterName.ToLower();
            if (!base.Rename(beforeName, afterName))
                return false;

            // Moves each entry to the new key by copying it and then removing the old key.
            BitmapDict[afterName] = BitmapDict[beforeName];
            BitmapDict.Remove(beforeName);

            IconDict[afterName] = IconDict[beforeName];
            IconDict.Remove(beforeName);

            return true;
        }

        public override bool Clear()
        {
            if(!base.Clear()) return false;

            // Replaces both maps with empty ones, and only after the base cache reports success.
            BitmapDict = new Dictionary<string, Bitmap>();
            IconDict = new Dictionary<string, Bitmap>();
            return true;
        }
    }
}
