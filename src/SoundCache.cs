/*
 * Keeps playable sounds for the media cache. Each file added to the sound folder gets a
 * SoundPlayer, held in a dictionary keyed by its stored file name. The base cache handles files,
 * selection and order. The Delete, Rename and Clear overrides run the base step first and change
 * the dictionary only when that step succeeds. The folder path and file order are kept in the
 * application settings.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Media;

namespace Magjector {
	public class SoundCache : MediaCache {
		/// <summary>
		/// Maps stored file names to their players; the getters index it with the base cache's
		/// current or selected file name.
		/// </summary>
		private Dictionary<string, SoundPlayer> SoundDict;

		public override string MediaType { get { return "Sound"; } }
		public override string[] MediaExtentions { get { return Constants.SOUND_EXTENSIONS; } }
		public override string DefaultFolderName { get { return "Sound"; } }

		public override string FolderPath {
			get { return Properties.Settings.Default.SoundFolderPath; }
			// Each assignment saves the settings at once, as the order list setter below does too.
			set {
				Properties.Settings.Default.SoundFolderPath = value;
				Properties.Settings.Default.Save();
			}
		}
		
		public override List<string> FileNameOrderList {
			get {
				return Tool.StringCollectionToList(Properties.Settings.Default.SoundFileOrder);
			}
			set {
				Properties.Settings.Default.SoundFileOrder = Tool.StringListToCollection(value);
				Properties.Settings.Default.Save();
			}
		}

		public SoundCache() : base() { }

		/// <summary>
		/// Every sound shows the same music icon, so the only thing that matters here is whether
		/// something is selected.
		/// </summary>
		public Bitmap GetSelectedBitmap() {
			if(GetSelectedFileName() == null) {
				return null;
			}
			return Properties.Resources.music;
		}

		public override Bitmap GetCurrentBitmap() {
			if(GetCurrentFileName() == null) {
				return null;
			}
			return Properties.Resources.music;
		}

		public SoundPlayer GetCurrentSound() {
			string key = GetCurrentFileName();
			if(key == null) {
				return null;
			}
			return SoundDict[key];
		}

		public SoundPlayer GetSelectedSound() {
			string key = GetSelectedFileName();
			if(key == null) {
				return null;
			}
			return SoundDict[key];
		}

		public override bool Add(string path) {
			string fileName = AdjustFileName(Path.GetFileName(path));
			
			SoundPlayer sound = null;
			// The player is built before copying, so a path it rejects leaves nothing copied to
			// the folder. It plays the copy, which stays when the source file goes.
			try {
				sound = new SoundPlayer(Path.Combine(FolderPath, fileName));
			} catch(Exception) {
				ErrorMessage = "An error occurred while loading file\n" + path;
				return false;
			}
			
			if(!AddFile(path, Path.Combine(FolderPath, fileName))) {
				return false;
			}
			
			// Stored under the adjusted name, the same one the copy took, and only once the copy
			// has succeeded.
			SoundDict[fileName] = sound;
			ErrorMessage = string.Empty;
			return true;
		}

		public override bool Delete(string fileName) {
			if(!base.Delete(fileName)) {
				return false;
			}
			SoundDict.Remove(fileName);
			return true;
		}

		public override bool Rename(string beforeName, string afterName) {
			// Lower-cased as the base cache stores it, so the player keeps its listed name.
			afterName = afterName.ToLower();
			if(!base.Rename(beforeName, afterName)) {
				return false;
			}
			// Reached only after the base rename succeeded, so a failed rename leaves the player
			// under its old name.
			SoundDict[afterName] = SoundDict[beforeName];
			SoundDict.Remove(beforeName);
			// The file was moved, so the player follows it.
			SoundDict[afterName].SoundLocation = Path.Combine(FolderPath, afterName);
			return true;
		}

		public override bool Clear() {
			if(!base.Clear()) {
				return false;
			}
			// A fresh dictionary replaces the old one once the base cache has cleared.
			SoundDict = new Dictionary<string, SoundPlayer>();
			return true;
		}
	}
}
