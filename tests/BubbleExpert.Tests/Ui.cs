using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Amyuni.PDFCreator;
using BubbleExpert;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BubbleExpert.Tests
{
    /// <summary>
    /// Drives the program as a user does: menus, tool buttons, clicks and keys on a document's
    /// control (in page twips, 15 to a pixel), and the dialogs and message boxes it shows.
    /// </summary>
    static class Ui
    {
        public static readonly string Folder = Path.Combine(Path.GetTempPath(), "bubble-expert-tests");

        /// <summary>
        /// The main window as the program starts it, with the default format: its saved format is
        /// kept in a folder of the tests' own.
        /// </summary>
        public static AppForm StartApp()
        {
            foreach (Timer pending in timers)
            {
                pending.Dispose();
            }
            timers.Clear();
            Directory.CreateDirectory(Folder);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Folder);
            File.Delete(Path.Combine(Folder, "BubbleExpert", "BubbleFormat.bin"));
            AppForm app = new AppForm();
            app.Show();
            Application.DoEvents();
            return app;
        }

        public static void Close(AppForm app)
        {
            foreach (Form child in app.MdiChildren)
            {
                Get<Amyuni.PDFCreator.PDFCreator>(child, "pdfCreator").Document.Modified = false;
            }
            app.Close();
            app.Dispose();
        }

        public static ToolStripMenuItem MenuItem(AppForm app, params string[] path)
        {
            ToolStripItemCollection items = Get<MenuStrip>(app, "menuStrip").Items;
            ToolStripMenuItem item = null;
            foreach (string text in path)
            {
                item = items.OfType<ToolStripMenuItem>().Single(i => i.Text.Replace("&", "") == text);
                items = item.DropDownItems;
            }
            return item;
        }

        public static void Menu(AppForm app, params string[] path)
        {
            MenuItem(app, path).PerformClick();
            Application.DoEvents();
        }

        public static ToolStripButton Tool(AppForm app, string text)
        {
            return Get<ToolStrip>(app, "toolStrip").Items.OfType<ToolStripButton>().Single(b => b.Text == text);
        }

        public static ChildForm NewDocument(AppForm app)
        {
            Menu(app, "File", "New");
            return (ChildForm)app.ActiveMdiChild;
        }

        /// <summary>
        /// A PDF drawing of two pages, as the stand-in reads it: two blank pages.
        /// </summary>
        public static string TwoPagePdf(string name)
        {
            string path = TempFile(name);
            File.WriteAllText(path, "%PDF-1.4\n1 0 obj << /Type /Pages /Kids [2 0 R 3 0 R] /Count 2 >> endobj\n"
                + "2 0 obj << /Type /Page /Parent 1 0 R >> endobj\n3 0 obj << /Type /Page /Parent 1 0 R >> endobj\n%%EOF\n");
            return path;
        }

        /// <summary>
        /// File > Open... of the path.
        /// </summary>
        public static ChildForm Open(AppForm app, string path)
        {
            ChooseFile(path, "Open");
            Menu(app, "File", "Open...");
            return (ChildForm)app.ActiveMdiChild;
        }

        /// <summary>
        /// Places bubbles with the Add tool, at y = 3000 and each x given.
        /// </summary>
        public static void AddBubbles(AppForm app, ChildForm child, params int[] xs)
        {
            Tool(app, "Add").PerformClick();
            foreach (int x in xs)
            {
                Click(child, x, 3000);
            }
            app.setBubbleActionStateNone();
        }

        public static void Raise(Control control, string method, EventArgs args)
        {
            control.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { args });
            Application.DoEvents();
        }

        public static void MouseDown(ChildForm child, int x, int y, MouseButtons button = MouseButtons.Left)
        {
            child.Activate();
            Raise(child.pdfCreator, "OnMouseDown", new MouseEventArgs(button, 1, x / 15, y / 15, 0));
        }

        public static void Click(ChildForm child, int x, int y, MouseButtons button = MouseButtons.Left)
        {
            MouseDown(child, x, y, button);
            Raise(child.pdfCreator, "OnMouseUp", new MouseEventArgs(button, 1, x / 15, y / 15, 0));
        }

        public static void Drag(ChildForm child, int x, int y, int toX, int toY)
        {
            MouseDown(child, x, y);
            Raise(child.pdfCreator, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, toX / 15, toY / 15, 0));
            Raise(child.pdfCreator, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, toX / 15, toY / 15, 0));
        }

        public static void Move(ChildForm child, int x, int y)
        {
            Raise(child.pdfCreator, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, x / 15, y / 15, 0));
        }

        /// <summary>
        /// Types the key into the text box of the form, and tells whether the box refused it.
        /// </summary>
        public static bool KeyRefused(Form form, string box, char key)
        {
            KeyPressEventArgs e = new KeyPressEventArgs(key);
            Raise(Get<TextBox>(form, box), "OnKeyPress", e);
            return e.Handled;
        }

        public static void Key(ChildForm child, Keys key)
        {
            Raise(child.pdfCreator, "OnKeyDown", new KeyEventArgs(key));
            Raise(child.pdfCreator, "OnKeyUp", new KeyEventArgs(key));
        }

        /// <summary>
        /// Acts on the next form of type T that shows, such as a modal dialog, while the program
        /// waits for it.
        /// </summary>
        public static void WhenShown<T>(Action<T> act) where T : Form
        {
            WhenShown(f => f is T, f => act((T)f));
        }

        static HashSet<Form> handled = new HashSet<Form>();
        static List<Timer> timers = new List<Timer>();

        /// <summary>
        /// Runs the action once the program waits again, such as in a dialog it shows.
        /// </summary>
        public static void Later(Action act)
        {
            WhenShown(f => true, f => act());
        }

        static void WhenShown(Func<Form, bool> match, Action<Form> act)
        {
            Timer timer = new Timer { Interval = 50 };
            timers.Add(timer);
            timer.Tick += (sender, e) =>
            {
                Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && !handled.Contains(f) && match(f));
                if (form != null)
                {
                    timer.Dispose();
                    handled.Add(form);
                    act(form);
                }
            };
            timer.Start();
        }

        /// <summary>
        /// Answers the next message box with the button of that text, and gives its buttons'
        /// texts to seen.
        /// </summary>
        public static void Answer(string button, Action<string[]> seen = null)
        {
            WhenShown(f => f.GetType().Name.Contains("MessageBox"), form =>
            {
                Timer wait = new Timer { Interval = 100 };
                wait.Tick += (sender, e) =>
                {
                    wait.Dispose();
                    Button[] buttons = form.Controls.OfType<Button>().ToArray();
                    if (seen != null) seen(buttons.Select(b => b.Text).ToArray());
                    buttons.First(b => b.Text.Replace("&", "") == button).PerformClick();
                };
                wait.Start();
            });
        }

        /// <summary>
        /// Presses the button of that text in the next common dialog (file, colour) that shows,
        /// after doing before to it.
        /// </summary>
        public static void PressInDialog(string button, Action<Form> before = null)
        {
            WhenShown(f => f.GetType().Name == "DialogForm", form =>
            {
                if (before != null) before(form);
                form.Controls.OfType<Button>().First(b => b.Text == button).PerformClick();
            });
        }

        /// <summary>
        /// Types the path into the next file dialog and presses its Save or Open button.
        /// </summary>
        public static void ChooseFile(string path, string button = "Save")
        {
            PressInDialog(button, form => form.Controls.OfType<ComboBox>().First(c => c.DropDownStyle != ComboBoxStyle.DropDownList).Text = path);
        }

        public static T Get<T>(object o, string field)
        {
            for (Type type = o.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo info = type.GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
                if (info != null) return (T)info.GetValue(o);
            }
            throw new MissingFieldException(field);
        }

        public static IacObject Find(ChildForm child, string name)
        {
            return child.pdfCreator.Document.ObjectByName(name);
        }

        public static string[] Selected(ChildForm child)
        {
            return Names(child).Where(n => Find(child, n).Selected).ToArray();
        }

        public static string[] Names(ChildForm child, int page = 1)
        {
            return child.getCurrentObjectList(page).Cast<Amyuni.PDFCreator.IacObject>().Select(o => o.Name).ToArray();
        }

        public static string TempFile(string name)
        {
            Directory.CreateDirectory(Folder);
            string path = Path.Combine(Folder, name);
            File.Delete(path);
            return path;
        }
    }
}
