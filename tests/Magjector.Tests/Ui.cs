using System;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Magjector.Tests
{
    /// <summary>
    /// Drives the program's forms through their own (private) handlers and members, as the
    /// designer wires them.
    /// </summary>
    public static class Ui
    {
        private const BindingFlags ALL = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        public static object Call(object target, string name, params object[] args)
        {
            var type = target as Type ?? target.GetType();
            var method = type.GetMethods(ALL).Single(m => m.Name == name && m.GetParameters().Length == args.Length
                && m.GetParameters().Zip(args, (p, a) => a == null || p.ParameterType.IsInstanceOfType(a)).All(ok => ok));
            try
            {
                return method.Invoke(target is Type ? null : target, args);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        public static T Get<T>(object target, string name)
        {
            for (var type = target.GetType(); type != null; type = type.BaseType)
            {
                var field = type.GetField(name, ALL);
                if (field != null)
                {
                    return (T)field.GetValue(target);
                }
                var property = type.GetProperty(name, ALL);
                if (property != null)
                {
                    return (T)property.GetValue(target);
                }
            }
            throw new MissingMemberException(target.GetType().Name, name);
        }

        public static void Set(object target, string name, object value)
        {
            for (var type = target.GetType(); type != null; type = type.BaseType)
            {
                var field = type.GetField(name, ALL);
                if (field != null)
                {
                    field.SetValue(target, value);
                    return;
                }
                var property = type.GetProperty(name, ALL);
                if (property != null)
                {
                    property.SetValue(target, value);
                    return;
                }
            }
            throw new MissingMemberException(target.GetType().Name, name);
        }

        /// <summary>Lets the forms handle their pending messages (Load, Shown, paints).</summary>
        public static void Pump(int milliseconds = 100)
        {
            var end = DateTime.Now.AddMilliseconds(milliseconds);
            do
            {
                Application.DoEvents();
            } while (DateTime.Now < end);
        }

        /// <summary>
        /// Holds modifier keys (Shift, Control, Alt) for Control.ModifierKeys, as Mono's X11
        /// keyboard state would after real key presses, until disposed.
        /// </summary>
        public static IDisposable Hold(Keys modifiers)
        {
            var x11 = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUIX11");
            var keyboard = x11.GetField("Keyboard", ALL).GetValue(null);
            var table = (byte[])keyboard.GetType().GetField("key_state_table", ALL).GetValue(keyboard);
            var codes = new[] { Keys.Shift, Keys.Control, Keys.Alt }.Where(m => (modifiers & m) == m)
                .Select(m => m == Keys.Shift ? 0x10 : m == Keys.Control ? 0x11 : 0x12).ToList();
            codes.ForEach(c => table[c] |= 0x80);
            return new Release(() => codes.ForEach(c => table[c] &= 0x7F));
        }

        private class Release : IDisposable
        {
            private readonly Action action;
            public Release(Action action) { this.action = action; }
            public void Dispose() { this.action(); }
        }

        /// <summary>
        /// Runs the action on the next form of type T (a modal dialog or message box, by type
        /// name) once it shows; the action ends the dialog, e.g. by clicking a button.
        /// </summary>
        public static void WhenShown(string typeName, Action<Form> action)
        {
            IDisposable answer = null;
            answer = Answer(typeName, form =>
            {
                answer.Dispose();
                action(form);
            });
        }

        /// <summary>Like WhenShown, but for every form of the type that shows (once each), until disposed.</summary>
        public static IDisposable Answer(string typeName, Action<Form> action)
        {
            var done = new HashSet<Form>();
            var timer = new Timer() { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                var form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.GetType().Name == typeName && f.Visible);
                if (form != null && done.Add(form))
                {
                    action(form);
                }
            };
            timer.Start();
            return new Release(() => { timer.Stop(); timer.Dispose(); });
        }

        /// <summary>
        /// Runs the action with any message box closed as it shows, so that an error message
        /// fails the test instead of waiting for a user.
        /// </summary>
        public static void ClosingMessageBoxes(Action action)
        {
            using (Answer("MessageBoxForm", box => box.Close()))
            {
                action();
            }
        }

        /// <summary>Runs the call that opens a message box, closes the box and returns its text.</summary>
        public static string MessageOf(Action call)
        {
            string text = null;
            WhenShown("MessageBoxForm", box =>
            {
                text = MessageText(box);
                box.Close();
            });
            call();
            return text;
        }

        /// <summary>The text of a message box.</summary>
        public static string MessageText(Form box)
        {
            return Get<string>(box, "msgbox_text");
        }

        /// <summary>Clicks the button of the form (e.g. a message box) that shows the text.</summary>
        public static void ClickButton(Form form, string text)
        {
            form.Controls.OfType<Button>().Single(b => b.Text == text).PerformClick();
        }

        /// <summary>
        /// Answers the next open or save file dialog (Mono's own) with the path, once the dialog
        /// has listed its folder (it lists it in the background). The dialog starts in the path's
        /// folder, not in the last folder Mono remembers; should Mono still tell in a message box
        /// that a folder is gone, that box is closed.
        /// </summary>
        public static void ChooseFile(string path)
        {
            typeof(Form).Assembly.GetType("System.Windows.Forms.MWFConfig").GetMethod("SetValue")
                .Invoke(null, new object[] { "FileDialog", "LastFolder", Path.GetDirectoryName(path) });
            var timer = new Timer() { Interval = 100 };
            var shown = DateTime.MaxValue;
            var listed = -1;
            timer.Tick += (sender, e) =>
            {
                var forms = Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToList();
                var box = forms.LastOrDefault(f => f.GetType().Name == "MessageBoxForm");
                var form = forms.LastOrDefault(f => f.GetType().Name == "DialogForm");
                if (box != null || form == null)
                {
                    box?.Close();
                    return;
                }
                // half a second at least, and until the listing stays the same for a tick
                shown = shown == DateTime.MaxValue ? DateTime.Now : shown;
                var count = All(form).OfType<ListView>().Sum(v => v.Items.Count);
                if (count != listed || DateTime.Now < shown.AddMilliseconds(500))
                {
                    listed = count;
                    return;
                }
                timer.Stop();
                timer.Dispose();
                var dialog = Get<FileDialog>(form, "owner");
                Get<ComboBox>(dialog, "fileNameComboBox").Text = path;
                Get<Button>(dialog, "openSaveButton").PerformClick();
            };
            timer.Start();
        }

        private static IEnumerable<Control> All(Control parent)
        {
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
        }

        /// <summary>The viewer that opened last.</summary>
        public static ViewerDialog Viewer()
        {
            return Application.OpenForms.OfType<ViewerDialog>().Last();
        }

        /// <summary>A blackboard opened from the toolbar (its B button).</summary>
        public static ViewerDialog Blackboard(MainForm main)
        {
            Call(main, "BlackboardButton_Click", main, EventArgs.Empty);
            Pump(500);
            return Viewer();
        }

        /// <summary>Opens files as MainForm opens them; the viewer that opened, or null.</summary>
        public static ViewerDialog Open(MainForm main, bool presentation, params string[] paths)
        {
            var before = Application.OpenForms.OfType<ViewerDialog>().ToList();
            main.OpenFiles(paths, presentation, false);
            Pump(500);
            return Application.OpenForms.OfType<ViewerDialog>().Except(before).SingleOrDefault();
        }

        public static void CloseViewers()
        {
            Application.OpenForms.OfType<ViewerDialog>().ToList().ForEach(v => v.Close());
        }

        /// <summary>
        /// A key pressed and released on a viewer, with the modifiers in it (Shift, Control, Alt)
        /// held, e.g. Keys.T | Keys.Shift.
        /// </summary>
        public static void Key(ViewerDialog viewer, Keys key)
        {
            using (Hold(key & Keys.Modifiers))
            {
                Call(viewer, "ViewerDialog_KeyDown", viewer, new KeyEventArgs(key & Keys.KeyCode));
                Call(viewer, "ViewerDialog_KeyUp", viewer, new KeyEventArgs(key & Keys.KeyCode));
                Pump();
            }
        }

        /// <summary>The pointer resting on a viewer's client point, with no button down.</summary>
        public static void Hover(ViewerDialog viewer, Point point)
        {
            Call(viewer, "ViewerDialog_MouseMove", viewer, new MouseEventArgs(MouseButtons.None, 0, point.X, point.Y, 0));
        }

        /// <summary>A mouse drag on a viewer's client area through the given points.</summary>
        public static void Drag(ViewerDialog viewer, MouseButtons button, params Point[] points)
        {
            Call(viewer, "ViewerDialog_MouseDown", viewer, new MouseEventArgs(button, 1, points[0].X, points[0].Y, 0));
            foreach (var p in points.Skip(1))
            {
                Cursor.Position = viewer.PointToScreen(p);
                Call(viewer, "ViewerDialog_MouseMove", viewer, new MouseEventArgs(button, 0, p.X, p.Y, 0));
            }
            var last = points.Last();
            Call(viewer, "ViewerDialog_MouseUp", viewer, new MouseEventArgs(button, 1, last.X, last.Y, 0));
            Pump();
        }

        /// <summary>The program's settings (Properties.Settings.Default, an internal class).</summary>
        public static ApplicationSettingsBase Settings
        {
            get { return (ApplicationSettingsBase)typeof(MainForm).Assembly.GetType("Magjector.Properties.Settings").GetProperty("Default").GetValue(null); }
        }

        public static T Setting<T>(string name)
        {
            return (T)Settings[name];
        }

        /// <summary>
        /// Puts the named settings (every setting when none is named) back as they are now, and
        /// saves them, when disposed.
        /// </summary>
        public static IDisposable Keep(params string[] names)
        {
            var settings = Settings;
            var values = (names.Any() ? names : settings.Properties.Cast<SettingsProperty>().Select(p => p.Name))
                .ToDictionary(n => n, n => settings[n]);
            return new Release(() =>
            {
                foreach (var value in values)
                {
                    settings[value.Key] = value.Value;
                }
                settings.Save();
            });
        }

        /// <summary>
        /// Resident mode (as from the tray) until disposed: the program then hides and shows the
        /// tray icon around its dialogs and captures rather than the toolbar, which a test never
        /// shows (showing it would load it).
        /// </summary>
        public static IDisposable Resident()
        {
            var keep = Keep("StayNotify");
            Settings["StayNotify"] = true;
            return keep;
        }

        /// <summary>A new temp folder with a lower-case path, as the program lower-cases some paths.</summary>
        public static string TempFolder()
        {
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath().ToLower(), "magjector_" + Guid.NewGuid().ToString("N"))).FullName;
        }

        /// <summary>A picture file in a new temp folder, its left half in one colour and its right half in another.</summary>
        public static string PictureFile(string name, int width, int height, Color left, Color right)
        {
            var path = Path.Combine(TempFolder(), name);
            using (var bitmap = new Bitmap(width, height))
            using (var g = Graphics.FromImage(bitmap))
            {
                g.Clear(left);
                g.FillRectangle(new SolidBrush(right), width / 2, 0, width - width / 2, height);
                bitmap.Save(path);
            }
            return path;
        }
    }

    /// <summary>
    /// A viewer opened as the program opens it (through a MainForm that is not shown) and driven
    /// by its handlers, with the settings of the process put back when it is disposed.
    /// </summary>
    internal class BoardRun : IDisposable
    {
        public MainForm Main { get; private set; }
        public ViewerDialog Viewer { get; private set; }
        public Board Board { get { return this.Viewer.CurrentBoard; } }
        public List<DrawItem> Items { get { return this.Board.OrderItems.SelectMany(o => o).ToList(); } }
        public ViewerDialog.UIStatus Status { get { return Ui.Get<ViewerDialog.UIStatus>(this.Viewer, "Status"); } }
        public int UndoCount { get { return Ui.Get<System.Collections.ICollection>(this.Viewer, "UndoHistoryStack").Count; } }

        private readonly IDisposable kept;

        private BoardRun(Action<MainForm> open, Action before = null)
        {
            this.kept = Ui.Keep();
            before?.Invoke();
            this.Main = new MainForm();
            open(this.Main);
            Ui.Pump(500);
            this.Viewer = Ui.Viewer();
        }

        private BoardRun(MainForm main)
        {
            this.Main = main;
            this.Viewer = Ui.Blackboard(main);
        }

        /// <summary>A blackboard from the toolbar's B button, opened after the action (e.g. a setting).</summary>
        public static BoardRun Blackboard(Action before = null)
        {
            return new BoardRun(m => Ui.Call(m, "BlackboardButton_Click", m, EventArgs.Empty), before);
        }

        /// <summary>Another blackboard of the same program; the first one closes it.</summary>
        public static BoardRun Blackboard(MainForm main)
        {
            return new BoardRun(main);
        }

        /// <summary>A picture board: an image file opened with Ctrl held, so it shows whole at 100 %.</summary>
        public static BoardRun Picture(Size size)
        {
            return Picture(size.Width, size.Height);
        }

        public static BoardRun Picture(int width, int height)
        {
            var path = Ui.PictureFile("board.png", width, height, Color.Red, Color.Blue);
            return new BoardRun(m =>
            {
                using (Ui.Hold(Keys.Control))
                {
                    Ui.Call(m, "OpenFiles", new[] { path }, false, false);
                }
            });
        }

        /// <summary>A size in screens, so that a board is larger or smaller than the window.</summary>
        public static Size Screens(double width, double height)
        {
            var screen = Screen.PrimaryScreen.Bounds.Size;
            return new Size((int)(screen.Width * width), (int)(screen.Height * height));
        }

        /// <summary>A text board: a text file of numbered lines.</summary>
        public static BoardRun Text(int lines)
        {
            var path = Path.Combine(Ui.TempFolder(), "lines.txt");
            File.WriteAllLines(path, Enumerable.Range(1, lines).Select(i => "line " + i + " of the text board"));
            return new BoardRun(m => Ui.Call(m, "OpenFiles", new[] { path }, false, false));
        }

        public void Key(Keys key, Keys modifiers = Keys.None)
        {
            Ui.Key(this.Viewer, key | modifiers);
        }

        /// <summary>A drag with the frame shown on the screen before the button goes up.</summary>
        public void Drag(MouseButtons button, Point from, Point to)
        {
            Ui.Call(this.Viewer, "ViewerDialog_MouseDown", this.Viewer, new MouseEventArgs(button, 1, from.X, from.Y, 0));
            foreach (var p in new[] { new Point((from.X + to.X) / 2, (from.Y + to.Y) / 2), to })
            {
                Cursor.Position = this.Viewer.PointToScreen(p);
                Ui.Call(this.Viewer, "ViewerDialog_MouseMove", this.Viewer, new MouseEventArgs(button, 0, p.X, p.Y, 0));
            }
            Ui.Pump();
            Ui.Call(this.Viewer, "ViewerDialog_MouseUp", this.Viewer, new MouseEventArgs(button, 1, to.X, to.Y, 0));
            Ui.Pump();
        }

        /// <summary>A left-button drag through the points, as Ui.Drag makes it.</summary>
        public void Drag(params Point[] points)
        {
            Ui.Drag(this.Viewer, MouseButtons.Left, points);
        }

        /// <summary>The pointer moved with no button held.</summary>
        public void Move(Point p)
        {
            Cursor.Position = this.Viewer.PointToScreen(p);
            Ui.Call(this.Viewer, "ViewerDialog_MouseMove", this.Viewer, new MouseEventArgs(MouseButtons.None, 0, p.X, p.Y, 0));
            Ui.Pump();
        }

        public void Click(MouseButtons button, Point p)
        {
            Cursor.Position = this.Viewer.PointToScreen(p);
            Ui.Call(this.Viewer, "ViewerDialog_MouseDown", this.Viewer, new MouseEventArgs(button, 1, p.X, p.Y, 0));
            Ui.Call(this.Viewer, "ViewerDialog_MouseUp", this.Viewer, new MouseEventArgs(button, 1, p.X, p.Y, 0));
            Ui.Pump();
        }

        /// <summary>A file dragged from another program and dropped at a client point.</summary>
        public void Drop(string path, Point p)
        {
            var screen = this.Viewer.PointToScreen(p);
            var e = new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { path }), 0, screen.X, screen.Y, DragDropEffects.Copy, DragDropEffects.Copy);
            Ui.Call(this.Viewer, "ViewerDialog_DragEnter", this.Viewer, e);
            Assert.Equal(DragDropEffects.Copy, e.Effect);
            Ui.Call(this.Viewer, "ViewerDialog_DragDrop", this.Viewer, e);
            Ui.Pump();
        }

        /// <summary>Squares drawn one below another with the Square tool, in drawing order.</summary>
        public List<DrawItem> Squares(int count)
        {
            this.Key(Keys.S);
            foreach (var i in Enumerable.Range(0, count))
            {
                this.Drag(new Point(40, 20 + i * 60), new Point(60, 40 + i * 60), new Point(80, 60 + i * 60));
            }
            return this.Items;
        }

        /// <summary>The viewer's client area as it paints it now.</summary>
        public Bitmap Paint()
        {
            var bitmap = new Bitmap(this.Viewer.ClientSize.Width, this.Viewer.ClientSize.Height);
            using (var g = Graphics.FromImage(bitmap))
            {
                Ui.Call(this.Viewer, "ViewerDialog_Paint", this.Viewer, new PaintEventArgs(g, this.Viewer.ClientRectangle));
            }
            return bitmap;
        }

        /// <summary>The text of an edit menu item as the menu shows it when it opens.</summary>
        public string MenuText(string item)
        {
            Ui.Call(this.Viewer, "SetupEditMenu");
            return Ui.Get<ToolStripMenuItem>(this.Viewer, item).Text;
        }

        public static ToolStripMenuItem MenuItem(ToolStripMenuItem parent, string text)
        {
            return parent.DropDownItems.OfType<ToolStripMenuItem>().First(i => i.Text.EndsWith(text));
        }

        public void Dispose()
        {
            Ui.CloseViewers();
            this.Main.Dispose();
            this.kept.Dispose();
        }
    }
}
