using System;
using System.Drawing;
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
            var timer = new Timer() { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                var form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.GetType().Name == typeName && f.Visible);
                if (form == null)
                {
                    return;
                }
                timer.Stop();
                timer.Dispose();
                action(form);
            };
            timer.Start();
        }

        /// <summary>The viewer that opened last.</summary>
        public static ViewerDialog Viewer()
        {
            return Application.OpenForms.OfType<ViewerDialog>().Last();
        }

        /// <summary>A key pressed and released on a viewer, with no modifier held.</summary>
        public static void Key(ViewerDialog viewer, Keys key)
        {
            Call(viewer, "ViewerDialog_KeyDown", viewer, new KeyEventArgs(key));
            Call(viewer, "ViewerDialog_KeyUp", viewer, new KeyEventArgs(key));
            Pump();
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
    }
}
