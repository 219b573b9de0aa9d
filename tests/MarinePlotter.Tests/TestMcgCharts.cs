using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace MarinePlotter.Tests
{
    /// <summary>
    /// Test aids for the MCG, symbol and named-location tests: small MCG charts made through the
    /// program's own MCG code, the program's dialogs answered (file dialogs with a path, message
    /// boxes by their text, forms by their type), its menus found by their captions, the plot
    /// clicked as the mouse does, and its private handlers and fields reached as the designer
    /// wires them.
    /// </summary>
    public static class TestMcgCharts
    {
        /// <summary>
        /// Waits until the main form's Invoke goes to the program's UI thread. Just after start-up
        /// Mono's Form.InvokeRequired is false on every thread for a while, so Ui() would run the
        /// program's code on the test thread, whose controls then belong to that thread.
        /// </summary>
        public static void WaitForUiThread(this RunningProgram program)
        {
            RunningProgram.WaitUntil(() => program.Form.InvokeRequired, 60);
        }

        /// <summary>Texts of the message boxes answered through AnswerMessage.</summary>
        public static readonly List<string> Messages = new List<string>();

        /// <summary>
        /// Writes an MCG chart through ClassMcgData: the coverage (N, W, S, E) and its boundary
        /// (the save makes it from the coverage). Runs on the program's UI thread (the save reports
        /// to the editor's progress bar).
        /// </summary>
        public static string Make(RunningProgram program, string folder, string name, double north, double west, double south, double east, Action<ClassMcgData> fill = null)
        {
            Directory.CreateDirectory(folder);
            string pathname = Path.Combine(folder, name + ".mcg");
            bool saved = program.Ui(() =>
            {
                var mcg = new ClassMcgData();
                mcg.title = name;
                mcg.coverage = new ClassRectangleLatLon(north, west, south, east, "");
                fill?.Invoke(mcg);
                return mcg.FileSave(pathname, false);
            });
            if (!saved) throw new InvalidOperationException("the MCG was not saved: " + pathname + "\n" + ErrorLog());
            return pathname;
        }

        /// <summary>The next file dialog (open or save) gets this path typed in and its Open/Save button.</summary>
        public static void AnswerFileDialog(string pathname)
        {
            RunningProgram.Answer(f =>
            {
                ComboBox name = Controls(f).OfType<ComboBox>().FirstOrDefault(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown);
                Button open = Controls(f).OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == "Open" || b.Text.Replace("&", "") == "Save");
                if (name == null || open == null || !Innermost(f)) return null;
                if (pathname != null) name.Text = pathname;
                return open.Text.Replace("&", "");
            });
        }

        /// <summary>The next file dialog keeps the name it proposes; returns that name when answered.</summary>
        public static Func<string> AnswerFileDialogAsProposed()
        {
            string proposed = null;
            RunningProgram.Answer(f =>
            {
                ComboBox name = Controls(f).OfType<ComboBox>().FirstOrDefault(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown);
                Button save = Controls(f).OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == "Save" || b.Text.Replace("&", "") == "Open");
                if (name == null || save == null || !Innermost(f)) return null;
                proposed = name.Text;
                return save.Text.Replace("&", "");
            });
            return () => proposed;
        }

        /// <summary>The next message box whose caption or text holds <paramref name="text"/> gets <paramref name="button"/>.</summary>
        public static void AnswerMessage(string text, string button)
        {
            RunningProgram.Answer(f =>
            {
                if (f.GetType().Name != "MessageBoxForm") return null;
                string message = MessageText(f);
                if (!f.Text.Contains(text) && !message.Contains(text)) return null;
                lock (Messages) Messages.Add(f.Text + ": " + message);
                return button;
            });
        }

        /// <summary>The next modal form of type T that is the innermost dialog gets the button <paramref name="rule"/> names (after it has worked on the form).</summary>
        public static void AnswerForm<T>(Func<T, string> rule) where T : Form
        {
            RunningProgram.Answer(f => f is T t && Innermost(f) ? rule(t) : null);
        }

        public static string MessageText(Form f)
        {
            return (string)f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(f) ?? "";
        }

        private static bool Innermost(Form f)
        {
            return Application.OpenForms.Cast<Form>().LastOrDefault(x => x.Visible && x.Modal) == f;
        }

        public static IEnumerable<Control> Controls(Control c)
        {
            foreach (Control child in c.Controls)
            {
                yield return child;
                foreach (Control inner in Controls(child)) yield return inner;
            }
        }

        /// <summary>A main-menu item found by its captions, e.g. Menu(form, "MCG", "Edit...").</summary>
        public static ToolStripMenuItem Menu(Form form, params string[] captions)
        {
            ToolStripItemCollection items = form.MainMenuStrip.Items;
            ToolStripMenuItem item = null;
            foreach (string caption in captions)
            {
                item = items.OfType<ToolStripMenuItem>().First(i => i.Text.Replace("&", "") == caption);
                items = item.DropDownItems;
            }
            return item;
        }

        /// <summary>Raises a mouse event (MouseDown, MouseMove, MouseUp) on a control as its window does.</summary>
        public static void Mouse(Control control, string what, MouseButtons button, Point p)
        {
            typeof(Control).GetMethod("On" + what, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { new MouseEventArgs(button, 1, p.X, p.Y, 0) });
        }

        /// <summary>The end of the program's error log, for failure messages.</summary>
        public static string ErrorLog()
        {
            string log = Path.Combine(RunningProgram.DataFolder, "Error.log");
            if (!File.Exists(log)) return "";
            string text = File.ReadAllText(log);
            return text.Length > 3000 ? text.Substring(text.Length - 3000) : text;
        }

        public static T Field<T>(object o, string name)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
                if (f != null) return (T)f.GetValue(o);
            }
            throw new MissingFieldException(o.GetType().Name, name);
        }

        public static void SetField(object o, string name, object value)
        {
            o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(o, value);
        }

        public static object Call(object o, string name, params object[] args)
        {
            try
            {
                return o.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(o, args);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }
    }
}
