/*
 * Tests the media libraries for images, sounds and roulettes: their manager dialogs, the rename
 * dialog, SoundCache, and the effect sound played when drawing. Each test points a MediaCache of a
 * fresh MainForm at an empty temporary folder. The library settings are kept in a Ui.Keep scope
 * while the test changes them. Nested Ui.WhenShown handlers drive dialogs that open from inside
 * other dialogs.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Magjector.Tests
{
    public class MediaTest
    {
        /// <summary>
        /// The setting names each test changes and keeps in its Ui.Keep scope.
        /// </summary>
        private static readonly string[] LibrarySettings =
        {
            "ItemImageFolderPath", "ItemImageFileOrder", "SoundFolderPath", "SoundFileOrder",
            "RouletteFolderPath", "RouletteFileOrder", "EffectSound",
        };

        // #49: the Image Manager of a board adds a picture to the library folder and renames it
        // with MediaRenameDialog; the board's image tool then uses it.
        [Fact]
        public void TheImageManagerAddsAndRenamesAPicture()
        {
            var library = Ui.TempFolder();
            // The source picture lives in a different temporary folder, so the library starts
            // empty and any file in it comes from Add.
            var picture = Path.Combine(Ui.TempFolder(), "pic.png");
            using (var bitmap = new Bitmap(16, 12))
            {
                bitmap.Save(picture, ImageFormat.Png);
            }
            using (Ui.Keep(LibrarySettings))
            using (var main = new MainForm())
            {
                Ui.Get<MediaCache>(main, "Images").Refresh(library);
                var viewer = Ui.Blackboard(main);
                Ui.WhenShown("MediaDialog", manager =>
                {
                    Ui.ChooseFile(picture);
                    Ui.Get<Button>(manager, "AddButton").PerformClick();
                    Ui.Get<DataGridView>(manager, "MediaGrid").Rows[0].Selected = true;
                    // Registered before RenameButton is clicked, because the rename dialog opens
                    // inside that click.
                    Ui.WhenShown("MediaRenameDialog", rename =>
                    {
                        Ui.Get<TextBox>(rename, "NewNameTextBox").Text = "Circle";
                        Ui.Get<Button>(rename, "DoneButton").PerformClick();
                    });
                    Ui.Get<Button>(manager, "RenameButton").PerformClick();
                    Ui.Get<Button>(manager, "Done").PerformClick();
                });
                Ui.Call(viewer, "ImageManagerMenuItem_Click", viewer, EventArgs.Empty);

                // The library ends with one file: the typed name "Circle" is stored in lower case,
                // keeps the .png extension, and replaces pic.png.
                Assert.Equal(new[] { "circle.png" }, Directory.GetFiles(library).Select(Path.GetFileName));
                Assert.Equal(Path.Combine(library, "circle.png"), Ui.Get<string>(viewer, "ItemImagePath"));
                Boards.Close(viewer);
            }
        }

        // Each library's manager lists the files of its folder and deletes the chosen one.
        [Theory]
        [InlineData("ImageManagerMenuItem_Click", "Images", "pic.png")]
        [InlineData("SoundManagerMenuItem_Click", "Sounds", "beep.wav")]
        [InlineData("RouletteManagerMenuItem_Click", "Roulettes", "game.magjector")]
        public void EachManagerListsAndDeletesItsFiles(string handler, string cache, string file)
        {
            var library = Ui.TempFolder();
            // Only the PNG is a real image. The sound gets wave bytes from Boards.Wave, and the
            // roulette file gets a single byte.
            if (file.EndsWith(".png"))
            {
                using (var bitmap = new Bitmap(16, 12))
                {
                    bitmap.Save(Path.Combine(library, file), ImageFormat.Png);
                }
            }
            else
            {
                File.WriteAllBytes(Path.Combine(library, file), file.EndsWith(".wav") ? Boards.Wave() : new byte[] { 1 });
            }
            using (Ui.Keep(LibrarySettings))
            using (var main = new MainForm())
            {
                Ui.Get<MediaCache>(main, cache).Refresh(library);
                var viewer = Ui.Blackboard(main);
                string[] listed = null;
                Ui.WhenShown("MediaDialog", manager =>
                {
                    var grid = Ui.Get<DataGridView>(manager, "MediaGrid");
                    // Column 2 of the grid holds the file name.
                    listed = grid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[2].Value).ToArray();
                    grid.Rows[0].Selected = true;
                    Ui.Get<Button>(manager, "DeleteButton").PerformClick();
                    Ui.Get<Button>(manager, "Done").PerformClick();
                });
                Ui.Call(viewer, handler, viewer, EventArgs.Empty);

                Assert.Equal(new[] { file }, listed);
                Assert.Empty(Directory.GetFiles(library));
                // Deleting removes the file from the folder and also empties the cache.
                Assert.False(Ui.Get<MediaCache>(main, cache).Any());
                Boards.Close(viewer);
            }
        }

        // MediaRenameDialog accepts a new name only when it is not empty and not registered yet.
        [Theory]
        [InlineData(" ", false)]
        [InlineData("other", false)]
        [InlineData("Other", false)]
        [InlineData("new", true)]
        public void RenameNeedsAFreeName(string name, bool accepted)
        {
            // pic.png is the name being renamed, and other.png is already taken.
            using (var dialog = new MediaRenameDialog
            {
                MediaType = "Image",
                FileName = "pic.png",
                RegisteredFileNameList = new[] { "pic.png", "other.png" }.ToList(),
            })
            {
                dialog.Show();
                Ui.Get<TextBox>(dialog, "NewNameTextBox").Text = name;

                // " " is refused as blank. "other" and "Other" are both refused against other.png,
                // so the check ignores case.
                Assert.Equal(accepted, Ui.Get<Button>(dialog, "DoneButton").Enabled);
                dialog.Close();
            }
        }

        // #49, #50: an added sound plays its copy in the library, also after a rename (which
        // keeps listed names lower-case) and once the chosen file is gone.
        [Fact]
        public void AnAddedSoundPlaysItsLibraryCopy()
        {
            var library = Ui.TempFolder();
            var wave = Boards.Write("beep.wav", Boards.Wave());
            using (Ui.Keep(LibrarySettings))
            {
                var sounds = new SoundCache();
                sounds.Refresh(library);
                // Add copies the file into the library. Deleting the source afterwards checks that
                // the selected sound loads from that copy.
                Assert.True(sounds.Add(wave));
                File.Delete(wave);
                sounds.GetSelectedSound().Load();
                Assert.True(sounds.Rename("beep.wav", "Ding.wav"));

                // The rename to "Ding.wav" is stored as "ding.wav", and the sound's location
                // follows the new name.
                Assert.Equal("ding.wav", sounds.GetSelectedFileName());
                Assert.Equal(Path.Combine(library, "ding.wav"), sounds.GetSelectedSound().SoundLocation);
            }
        }

        // #50: drawing plays the effect sound (none, a system sound or a library .wav); without a
        // sound card every choice stays harmless, also for two items in a row.
        [Theory]
        [InlineData("")]
        [InlineData("Beep")]
        [InlineData("beep.wav")]
        public void DrawingWithAnEffectSoundIsHarmless(string sound)
        {
            var library = Ui.TempFolder();
            File.WriteAllBytes(Path.Combine(library, "beep.wav"), Boards.Wave());
            using (Ui.Keep(LibrarySettings))
            using (var main = new MainForm())
            {
                Ui.Get<MediaCache>(main, "Sounds").Refresh(library);
                Ui.Settings["EffectSound"] = sound;
                var viewer = Ui.Blackboard(main);
                Boards.DrawSquare(viewer, 100, 100);
                Boards.DrawSquare(viewer, 300, 100);
                // Gives any playback time to run. Both squares must still be on the board
                // afterwards.
                Ui.Pump(1000);

                Assert.Equal(2, viewer.CurrentBoard.GetItemCount());
                Boards.Close(viewer);
            }
        }

        // The sound chosen in the Sound Manager becomes the effect sound that the Sound menu shows.
        [Fact]
        public void TheSoundManagerChoiceBecomesTheEffectSound()
        {
            var library = Ui.TempFolder();
            File.WriteAllBytes(Path.Combine(library, "beep.wav"), Boards.Wave());
            using (Ui.Keep(LibrarySettings))
            using (var main = new MainForm())
            {
                Ui.Get<MediaCache>(main, "Sounds").Refresh(library);
                Ui.Settings["EffectSound"] = string.Empty;
                var viewer = Ui.Blackboard(main);
                // Done is clicked without choosing a sound; beep.wav, the library's only file,
                // becomes the effect sound.
                Ui.WhenShown("MediaDialog", manager => Ui.Get<Button>(manager, "Done").PerformClick());
                Ui.Call(viewer, "SoundManagerMenuItem_Click", viewer, EventArgs.Empty);
                // Rebuilds the Sound menu so its text shows the effect sound.
                Ui.Call(viewer, "SetupSoundMenu");

                Assert.Equal("Sound(beep.wav)", Ui.Get<ToolStripMenuItem>(viewer, "SoundMenuItem").Text);
                Boards.Close(viewer);
            }
        }
    }
}
