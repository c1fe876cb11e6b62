/*
 * Stores roulette boards as files in a configurable folder through the MediaCache base class,
 * keeping the folder path and the file order in the application settings. New entries arrive
 * either through Add, which passes a file path to AddFile, or through AddRoulette, which saves a
 * Board. Both run the name through AdjustFileName first. Bitmap requests return the application
 * icon rather than the file contents, or null when no file is selected or current.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace Magjector {
    public class RouletteCache : MediaCache {
        public override string MediaType { get { return "Roulette"; } }

        public override string[] MediaExtentions {
            get { return Constants.DEFAULT_FILE_EXTENSIONS; }
        }

        public override string DefaultFolderName {
            get { return "Roulette"; }
        }

        public override string FolderPath {
            get { return Magjector.Properties.Settings.Default.RouletteFolderPath; }
            // Each assignment saves the settings immediately.
            set {
                Magjector.Properties.Settings.Default.RouletteFolderPath = value;
                Magjector.Properties.Settings.Default.Save();
            }
        }

        public override List<string> FileNameOrderList {
            // The setting holds a string collection, which Tool helpers convert to and from a list
            // on every get and set. Each set saves the settings at once.
            get { return Tool.StringCollectionToList(Magjector.Properties.Settings.Default.RouletteFileOrder); }
            set {
                Magjector.Properties.Settings.Default.RouletteFileOrder = Tool.StringListToCollection(value);
                Magjector.Properties.Settings.Default.Save();
            }
        }

        public RouletteCache() {
        }
        
        /// <summary>
        /// Every selected file yields the same icon image, and the file itself is not read.
        /// </summary>
        public Bitmap GetSelectedBitmap() {
            if(GetSelectedFileName() == null) {
                return null;
            }

            return Properties.Resources.MagIcon.ToBitmap();
        }

        public override Bitmap GetCurrentBitmap() {
            if(GetCurrentFileName() == null) {
                return null;
            }

            // ToBitmap makes a separate Bitmap, so the returned image stays usable after the icon
            // is disposed here.
            using(var icon = Properties.Resources.MagIcon) {
                return icon.ToBitmap();
            }
        }

        public override bool Add(string path) {
            var fileName = AdjustFileName(Path.GetFileName(path));

            if(!AddFile(path, Path.Combine(FolderPath, fileName))) {
                return false;
            }

            // Cleared only after success. On failure, ErrorMessage is not touched here.
            ErrorMessage = string.Empty;
            return true;
        }

        public bool AddRoulette(string fileName, Board rouletteBoard) {
            string targetFileName = AdjustFileName(fileName);
            try {
                // Creates the folder on the first save, since saving into a missing folder would
                // fail.
                if(!Directory.Exists(FolderPath)) {
                    Directory.CreateDirectory(FolderPath);
                }

                Tool.SaveBoardFile(rouletteBoard, Path.Combine(FolderPath, targetFileName));
            } catch(Exception) {
                ErrorMessage = "An error occurred while saving File\n";
                return false;
            }

            // Registered only after the board file has been written, so a failed save never adds a
            // name to the list.
            AddFileName(targetFileName);
            ErrorMessage = string.Empty;
            return true;
        }

        public override bool Delete(string fileName) {
            return base.Delete(fileName);
        }

        public override bool Clear() {
            return base.Clear();
        }
    }
}
