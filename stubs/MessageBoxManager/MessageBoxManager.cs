// Stand-in for the MessageBoxManager class, outside code that can't be had here: between Register()
// and Unregister() the OK and Cancel buttons of each message box that the program shows carry the
// texts in OK and Cancel. A message box is a form of the program's own while it shows, so a timer
// relabels its buttons.
namespace System.Windows.Forms
{
    public static class MessageBoxManager
    {
        public static string OK = "OK";
        public static string Cancel = "Cancel";

        static Timer timer;

        public static void Register()
        {
            Unregister();
            timer = new Timer { Interval = 20 };
            timer.Tick += (sender, e) =>
            {
                foreach (Form form in Application.OpenForms)
                    if (form.GetType().FullName.Contains("MessageBox"))
                        foreach (Control control in form.Controls)
                            relabel(control as Button);
            };
            timer.Start();
        }

        public static void Unregister()
        {
            if (timer != null) timer.Dispose();
            timer = null;
        }

        static void relabel(Button button)
        {
            if (button == null) return;
            if (button.DialogResult == DialogResult.OK || button.Text == "OK") button.Text = OK;
            if (button.DialogResult == DialogResult.Cancel || button.Text == "Cancel") button.Text = Cancel;
        }
    }
}
