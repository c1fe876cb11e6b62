/*
 * Keeps an ordered list of lower-cased media file names from one folder, and treats the first
 * entry as the selected file. Initialize runs from the constructor and from Refresh. It resolves
 * the folder, passes each file with a matching extension to the subclass's Add, then restores the
 * saved FileNameOrderList order and hands the list back to that property. Select, AddFile and
 * AddFileName put a name at index 0. A separate cursor, FileNameIndex, walks the list through Top
 * and Next.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;

namespace Magjector
{
    public abstract class MediaCache
    {
        protected List<string> FileNameList           { get; set; }

        public    string       ErrorMessage           { get; protected set; }

        /// <summary>
        /// Walk cursor for Top, Next and the GetCurrent methods; -1 means before the first entry,
        /// and Clear resets it to -1.
        /// </summary>
        protected int          FileNameIndex          = 0;

        public    int          Count                  => FileNameList.Count;

        public virtual  string         MediaType       => null;

        public virtual  string[]       MediaExtentions => null;

        public virtual  string         DefaultFolderName      => null;

        /// <summary>
        /// The base getter and setter keep nothing, so Refresh and Initialize depend on an override
        /// to hold the folder.
        /// </summary>
        public virtual string FolderPath
        {
            get => null;
            set { }
        }

        public virtual List<string> FileNameOrderList
        {
            get => null;
            set { }
        }

        public MediaCache()
        {
            Initialize();
        }

        public void Refresh(string newFolderPath)
        {
            FolderPath = newFolderPath;
            Initialize();
        }

        private void Initialize()
        {
            Clear();

            // An unset folder falls back to APP_NAME/DefaultFolderName under the user's Personal
            // folder.
            if (string.IsNullOrEmpty(FolderPath))
            {
                FolderPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), Constants.APP_NAME, DefaultFolderName);
            }

            if (Directory.Exists(FolderPath))
            {
                foreach (var mediaPath in Directory.GetFiles(FolderPath))
                {
                    // The match ignores case, because the extension is lower-cased and compared
                    // with the dot added to each entry.
                    if (MediaExtentions.Any(e => Path.GetExtension(mediaPath).ToLower().Equals("." + e)))
                    {
                        Add(mediaPath);
                    }
                }

                // Saved names still present move, in saved order, to the next front slot. With
                // saved [c, a] and files [a, b, c] the list becomes [c, a, b]; saved names gone
                // from disk are skipped and unsaved files stay behind.
                int index = 0;
                foreach (var fileName in FileNameOrderList)
                {
                    if (FileNameList.Contains(fileName))
                    {
                        FileNameList.Remove(fileName);
                        FileNameList.Insert(index++, fileName);
                    }
                }
            }

            FileNameOrderList = FileNameList;
        }

        public string GetSelectedFilePath()
        {
            var fileName = GetSelectedFileName();
            if (fileName == null)
                return null;

            return Path.Combine(FolderPath, fileName);
        }

        public bool Any()
        {
            return 0 < FileNameList.Count;
        }

        public bool Contains(string fileName)
        {
            return FileNameList.Contains(fileName);
        }

        public string GetSelectedFileName()
        {
            return FileNameList.FirstOrDefault();
        }

        /// <summary>
        /// Use as Top() followed by while (Next()) reading GetCurrentFileName(); Top reports
        /// whether there is anything to walk.
        /// </summary>
        public bool Top()
        {
            FileNameIndex = -1;
            return 0 < FileNameList.Count;
        }

        public bool Next()
        {
            FileNameIndex++;
            return FileNameIndex < FileNameList.Count;
        }

        public bool IsSelected()
        {
            return FileNameIndex == 0;
        }

        public string GetCurrentFilePath()
        {
            var fileName = GetCurrentFileName();

            return (fileName == null) ? null : Path.Combine(FolderPath, fileName);
        }

        public string GetCurrentFileName()
        {
            if (FileNameIndex < 0 || FileNameList.Count <= FileNameIndex)
                return null;

            return FileNameList[FileNameIndex];
        }

        public virtual Bitmap GetCurrentBitmap()
        {
            return null;
        }

        /// <summary>
        /// Returns a lower-cased name that is not yet listed. If the name is taken, the taken name
        /// counts as 0, and each listed name of the form lead_N with the same extension counts as
        /// N; the result is one more than the highest. With cat.png and cat_2.png listed, Cat.png
        /// becomes cat_3.png.
        /// </summary>
        public string AdjustFileName(string fileName)
        {
            string adjustName = fileName.ToLower();

            if (!FileNameList.Contains(adjustName))
                return adjustName;

            var extention = Path.GetExtension(adjustName);
            var nameLead  = Path.GetFileNameWithoutExtension(adjustName) + "_";
            var adjustNum = -1;

            foreach (var name in FileNameList)
            {
                var num = 0;

                if (!name.Equals(adjustName))
                {
                    if (!Path.GetExtension(name).Equals(extention))
                        continue;

                    var nameWithoutExtention = Path.GetFileNameWithoutExtension(name);

                    // Only an integer tail after the exact lead counts, so cat_x.png and
                    // catalog.png are skipped.
                    if (!(nameLead.Length < nameWithoutExtention.Length && nameWithoutExtention.StartsWith(nameLead) && int.TryParse(nameWithoutExtention.Substring(nameLead.Length), out num)))
                        continue;
                }

                if (adjustNum < num)
                    adjustNum = num;
            }

            if (adjustNum < 0)
                return adjustName;

            return nameLead + (adjustNum + 1) + extention;
        }

        /// <summary>
        /// Copies the source into place, overwriting any file there, unless the two path strings
        /// are equal. It then lists the lower-cased name first. A failed copy sets ErrorMessage and
        /// leaves the list unchanged.
        /// </summary>
        protected bool AddFile(string sourceFilePath, string destFilePath)
        {
            var destFolderPath = Path.GetDirectoryName(destFilePath);
            var fileName = Path.GetFileName(destFilePath).ToLower();

            if (!sourceFilePath.Equals(destFilePath))
            {
                try
                {
                    if (!Directory.Exists(destFolderPath))
                    {
                        Directory.CreateDirectory(destFolderPath);
                    }

                    File.Copy(sourceFilePath, destFilePath, true);
                }
                catch (Exception)
                {
                    this.ErrorMessage = "An error occurred while copying File\n";
                    return false;
                }
            }

            AddFileName(fileName);
            return true;
        }

        /// <summary>
        /// Inserting at index 0 makes the name selected; this method does not check for a name
        /// already listed.
        /// </summary>
        protected void AddFileName(string fileName)
        {
            FileNameList.Insert(0, fileName);
        }

        public virtual bool Add(string fileName)
        {
            return true;
        }

        /// <summary>
        /// For [a, b, c], Select("c") inserts to get [c, a, b, c] and then removes the old copy at
        /// index 3, giving [c, a, b]. The lookup is exact, so the name must be in its lower-case
        /// form.
        /// </summary>
        public bool Select(string fileName)
        {
            var fileIndex = FileNameList.IndexOf(fileName);

            if (fileIndex < 0 || FileNameList.Count <= fileIndex)
                return false;

            FileNameList.Insert(0, FileNameList[fileIndex]);
            FileNameList.RemoveAt(fileIndex + 1);

            return true;
        }

        /// <summary>
        /// File.Delete does not throw for a missing file, so such a name is still dropped; on any
        /// other failure the name stays listed.
        /// </summary>
        public virtual bool Delete(string fileName)
        {
            try
            {
                File.Delete(Path.Combine(FolderPath, fileName));
            }
            catch (Exception)
            {
                return false;
            }

            FileNameList.Remove(fileName);

            return true;
        }

        public virtual bool Rename(string beforeName, string afterName)
        {
            // The new name is lower-cased like every listed name, so the check below finds it.
            afterName = afterName.ToLower();
            // The entry keeps its list position, so the selection and the order survive a rename.
            var fileIndex = FileNameList.IndexOf(beforeName);
            if (fileIndex < 0 || FileNameList.Contains(afterName))
                return false;

            try
            {
                FileInfo fileInfo = new FileInfo(Path.Combine(FolderPath, beforeName));

                fileInfo.MoveTo(Path.Combine(FolderPath, afterName));
            }
            catch (Exception)
            {
                return false;
            }

            FileNameList[fileIndex] = afterName;

            return true;
        }

        /// <summary>
        /// A new list object replaces the old one, so a list handed earlier to FileNameOrderList is
        /// not emptied.
        /// </summary>
        public virtual bool Clear()
        {
            FileNameIndex = -1;
            FileNameList = new List<string>();
            ErrorMessage = string.Empty;

            return true;
        }

        public void SaveFileOrder()
        {
            FileNameOrderList = FileNameList;
        }
    }
}
