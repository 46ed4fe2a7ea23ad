/*
 * Runs the main MDI window of the program: it keeps one bubble format, loaded from and saved to a
 * per-user file, and two tool states, and it sends the document commands to whichever ChildForm is
 * active when each command runs. Each tool button carries its enum value in Tag.
 * setBubbleActionState uses that value to check the matching button and show the prompt for the
 * state, and the click handlers cast the same Tag back into a state. Document windows are created
 * with childNotify as their callback and report selection changes through it, which turns the
 * Align menu on or off. The format is written on each OK of the Format dialog and again when the
 * window closes.
 */
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;

namespace BubbleExpert
{
    /// <summary>
    /// The message a document window sends to the main window through its FormNotify callback.
    /// </summary>
    public class NotifyEventArgs : EventArgs
    {
        /// <summary>
        /// childNotify acts only on the text "EnableMultipleSelectionButtons"; any other message is
        /// ignored.
        /// </summary>
        public string Message;
    }

    /// <summary>
    /// The main window: an MDI container of document windows (ChildForm) that holds the bubble
    /// format, the tool states and the commands.
    /// </summary>
    public class AppForm : Form
    {
        /// <summary>
        /// The order of these members is also the order of the prompts in setBubbleActionState,
        /// which indexes that array by (int)state, so a new member needs its prompt added at the
        /// same position.
        /// </summary>
        public enum bubbleActionStateENUM
        {
            none, select, selectCopyPaste, selectCutPaste, leaderline1, leaderline2, add, addSub, insert, delete, cutPaste, copyPaste
        };

        public enum objectActionStateENUM
        {
            none, delete, cut, copypaste
        };

        /// <summary>
        /// A class rather than a bare enum field, so anyone holding this object sees later changes
        /// to state made through it.
        /// </summary>
        public class ActionState<T>
        {
            public T state;
        }

        /// <summary>
        /// Replaced once in the constructor by the saved format. After that, the Format command
        /// passes this same object to BubbleFormat.Copy as its target instead of assigning a new
        /// one.
        /// </summary>
        public BubbleFormat bubbleFormat = new BubbleFormat();
        public ActionState<bubbleActionStateENUM> bubbleActionState = new ActionState<bubbleActionStateENUM>();
        public ActionState<objectActionStateENUM> objectActionState = new ActionState<objectActionStateENUM>();
        /// <summary>
        /// The window whose selected bubbles the copy/paste and cut/paste tools paste next.
        /// </summary>
        public ChildForm lastActiveChild;

        private MenuStrip menuStrip;
        private ToolStripMenuItem editAllToolStripMenuItem;
        private ToolStripMenuItem alignToolStripMenuItem;
        private ToolStrip toolStrip;
        public ToolStripTextBox toolStripTextBoxPrompt;
        public ToolStripButton toolStripButtonBubbleLeaderLine;

        public AppForm()
        {
            InitializeComponent();
            // With no saved file the default new BubbleFormat stays; a read or cast failure is not
            // caught here and leaves the constructor as an exception.
            if (File.Exists(bubbleFormatFile()))
            {
                using (FileStream stream = File.OpenRead(bubbleFormatFile()))
                {
                    bubbleFormat = (BubbleFormat)new BinaryFormatter().Deserialize(stream);
                }
            }
        }

        static string bubbleFormatFile()
        {
            // Per user: the roaming application-data folder plus BubbleExpert\BubbleFormat.bin,
            // the same path for loading and saving.
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "BubbleExpert", "BubbleFormat.bin");
        }

        void saveBubbleFormat()
        {
            // File.Create needs the folder to exist; CreateDirectory does nothing when it already
            // does.
            Directory.CreateDirectory(Path.GetDirectoryName(bubbleFormatFile()));
            using (FileStream stream = File.Create(bubbleFormatFile()))
            {
                new BinaryFormatter().Serialize(stream, bubbleFormat);
            }
        }

        ChildForm activeChild
        {
            get { return ActiveMdiChild as ChildForm; }
        }

        /// <summary>
        /// One tool at a time: the button of the tool is checked and every other one cleared, and
        /// the prompt says what the tool waits for.
        /// </summary>
        public void setBubbleActionState(bubbleActionStateENUM state)
        {
            bubbleActionState.state = state;
            // Picking a bubble tool drops the object tool, but none keeps it.
            // toolStripButtonObject_Click needs this: it sets the object state first and then
            // calls setBubbleActionStateNone, and the loop below then checks that object button.
            if (state != bubbleActionStateENUM.none)
            {
                objectActionState.state = objectActionStateENUM.none;
            }
            // the second steps of a tool keep its button checked
            object tool = state == bubbleActionStateENUM.leaderline2 ? bubbleActionStateENUM.leaderline1 :
                          state == bubbleActionStateENUM.copyPaste ? bubbleActionStateENUM.selectCopyPaste :
                          state == bubbleActionStateENUM.cutPaste ? bubbleActionStateENUM.selectCutPaste : state;
            // Tags are compared with Equals on boxed enums, so values of the two enums never match
            // each other even when their numbers agree: the Select button (select is 1) stays
            // cleared while the object state is delete (also 1). Separators and the prompt box are
            // not ToolStripButtons and are skipped.
            foreach (ToolStripItem item in toolStrip.Items)
            {
                if (item is ToolStripButton && item.Tag != null)
                {
                    ((ToolStripButton)item).Checked = item.Tag.Equals(tool) || item.Tag.Equals(objectActionState.state);
                }
            }
            string[] prompts =
            {
                "", "click a bubble to select it", "select the bubbles to copy", "select the bubbles to cut",
                "click the bubble to draw a leader line from", "click where the leader line points to", "click where to add a bubble",
                "click the bubble to add a sub bubble to", "click where to insert a bubble", "click the bubble to delete",
                "click where to paste the cut bubbles", "click where to paste the copied bubbles"
            };
            // For example leaderline2 is 5, which gives "click where the leader line points to";
            // none gives an empty prompt.
            toolStripTextBoxPrompt.Text = prompts[(int)state];
        }

        public void setBubbleActionStateNone()
        {
            setBubbleActionState(bubbleActionStateENUM.none);
        }

        public void DoOperationSave()
        {
            ChildForm child = activeChild;
            // With no active document there is nothing to save. A null m_filename means the window
            // has no file yet, so Save As runs instead.
            if (child == null)
            {
                return;
            }
            if (child.m_filename != null)
            {
                child.SaveBE();
            }
            else
            {
                child.SaveAsBE();
            }
        }

        public void DoOperationBubbleCopyPaste()
        {
            // Taken from the window active now, before the state changes; it is null when no
            // document window is active.
            lastActiveChild = activeChild;
            setBubbleActionState(bubbleActionStateENUM.copyPaste);
        }

        public void DoOperationBubbleCutPaste()
        {
            lastActiveChild = activeChild;
            setBubbleActionState(bubbleActionStateENUM.cutPaste);
        }

        /// <summary>
        /// The callback each document window is given: the align commands need two or more
        /// selected objects.
        /// </summary>
        void childNotify(EventArgs args)
        {
            // The cast needs every caller to pass a NotifyEventArgs; any other EventArgs throws
            // InvalidCastException.
            if (((NotifyEventArgs)args).Message == "EnableMultipleSelectionButtons")
            {
                // The callback carries no sender, so the active window is asked; with none, Align
                // is disabled.
                ChildForm child = activeChild;
                alignToolStripMenuItem.Enabled = child != null && child.SelectedCnt("", 2) >= 2;
            }
        }

        ChildForm newChild()
        {
            // Passing childNotify and setting MdiParent here is what lets the window report back
            // and appear in activeChild and MdiChildren.
            ChildForm child = new ChildForm(childNotify);
            child.MdiParent = this;
            return child;
        }

        /// <summary>
        /// Opens a PDF or BE file in a new document window: the drawing is locked, the bubbles
        /// are not, and numbering goes on from the highest bubble. No window is left when the file
        /// can't be opened.
        /// </summary>
        public ChildForm OpenFile(string filename)
        {
            ChildForm child = newChild();
            // On failure the window, not yet shown, is disposed and null returned.
            // openToolStripMenuItem_Click ignores the result, so a failed open just leaves no
            // window.
            if (!child.Open(filename))
            {
                child.Dispose();
                return null;
            }
            child.Text = child.m_filename = filename;
            child.Show();
            child.setReadOnly(true);
            child.setCurrentBubbleNumberNext();
            // The prompt reports both counts, e.g. "12 bubbles, 3 other objects".
            toolStripTextBoxPrompt.Text = child.getBubbleCount() + " bubbles, " + child.getNonBubbleCount() + " other objects";
            return child;
        }

        private void newToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ChildForm child = newChild();
            // MdiParent is already set, so the count includes the new window: with no other window
            // open the title is "New document 1". The count falls when windows close, so a title
            // can repeat.
            child.Text = "New document " + MdiChildren.Length;
            child.Show();
            child.setCurrentBubbleNumberNext();
        }

        private void openToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog openFileDialog = new OpenFileDialog())
            {
                openFileDialog.Filter = "PDF and BE files (*.pdf;*.be)|*.pdf;*.be|All files (*.*)|*.*";
                if (openFileDialog.ShowDialog(this) == DialogResult.OK)
                {
                    OpenFile(openFileDialog.FileName);
                }
            }
        }

        private void saveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DoOperationSave();
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // MdiChildren is a separate array, so closing windows inside the loop does not change
            // what it walks over.
            foreach (ChildForm child in MdiChildren)
            {
                child.Activate();
                child.closeChild();
                if (!child.IsDisposed)
                {
                    return;     // the user cancelled: the program stays open
                }
            }
            // Close raises FormClosing, which saves the bubble format.
            Close();
        }

        private void formatToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using (BubbleFormatForm frm = new BubbleFormatForm())
            {
                // The dialog edits a copy made by the BubbleFormat copy constructor, so Cancel
                // leaves bubbleFormat as it was.
                frm.Set(new BubbleFormat(bubbleFormat));
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    BubbleFormat.Copy(frm.bubbleFormat, bubbleFormat);
                    saveBubbleFormat();
                    foreach (ChildForm child in MdiChildren)
                    {
                        // Every open window renumbers from the new format. Existing bubbles are
                        // changed only when the dialog reports bChanged and bChangeFuture is
                        // false.
                        child.setCurrentBubbleNumberNext();
                        if (frm.bChanged && !bubbleFormat.bChangeFuture)
                        {
                            child.modifyBubbles();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Edit All unlocks every object of the document, and locks the drawing again.
        /// </summary>
        private void editAll(ChildForm child)
        {
            // The check mark is read back from the window after setReadOnly, so it shows the
            // window's bEditAll rather than a flag kept here.
            child.setReadOnly(child.bEditAll);
            editAllToolStripMenuItem.Checked = child.bEditAll;
        }

        private void insertTable(ChildForm child)
        {
            Table table = new Table(child);
            // The name counts the window's current object list: with four objects it is
            // NON_BUBBLE_NAME followed by "-4-table". The position and size below are the same for
            // every new table.
            table.name = ChildForm.NON_BUBBLE_NAME + "-" + child.getCurrentObjectList().Count + "-table";
            table.x = 1440;
            table.y = 1440;
            table.width = 2880;
            table.height = 1440;
            table.create();
        }

        private void licenseDetailsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // A key missing from appSettings comes back as null and is passed on as null. Any
            // exception from the check or the dialog ends in a message box, and the program goes
            // on.
            NameValueCollection settings = ConfigurationManager.AppSettings;
            try
            {
                AppLicense license = AppLicenseJsonHandler.CheckLicense(settings["LicenseServer"], settings["LicenseName"], settings["LicenseKey"]);
                using (FrmActivationDetails frm = new FrmActivationDetails(settings["LicenseName"], settings["LicenseKey"], license))
                {
                    frm.ShowDialog(this);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void toolStripButtonBubble_Click(object sender, EventArgs e)
        {
            ToolStripButton button = (ToolStripButton)sender;
            // The buttons are not CheckOnClick, so Checked still shows the state before this
            // click, and a checked button turns its tool off. During leaderline2 the Leader Line
            // button is checked, so clicking it also cancels the second step.
            if (button.Checked)
            {
                setBubbleActionStateNone();
            }
            else
            {
                setBubbleActionState((bubbleActionStateENUM)button.Tag);
            }
        }

        /// <summary>
        /// The object tools work while no bubble tool is active.
        /// </summary>
        private void toolStripButtonObject_Click(object sender, EventArgs e)
        {
            ToolStripButton button = (ToolStripButton)sender;
            // Same toggle for the object tools. setBubbleActionStateNone then redraws every check
            // mark, and since none does not clear the object state, this button ends up checked.
            objectActionState.state = button.Checked ? objectActionStateENUM.none : (objectActionStateENUM)button.Tag;
            setBubbleActionStateNone();
        }

        private void AppForm_MdiChildActivate(object sender, EventArgs e)
        {
            ChildForm child = activeChild;
            // Also runs when the Objects menu drops down, so the check follows the active window.
            editAllToolStripMenuItem.Checked = child != null && child.bEditAll;
        }

        private void AppForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Saved on every close, whether or not the format changed.
            saveBubbleFormat();
        }

        private ToolStripButton toolButton(string text, object state, EventHandler click)
        {
            ToolStripButton button = new ToolStripButton(text, null, click);
            // This Tag value is what setBubbleActionState compares and the click handlers cast
            // back; its enum type decides which tool state it belongs to.
            button.Tag = state;
            return button;
        }

        /// <summary>
        /// A command on the active document window.
        /// </summary>
        private EventHandler onChild(Action<ChildForm> command)
        {
            return (sender, e) =>
            {
                // The active window is looked up when the command runs, not when the menu was
                // built; with none the command does nothing.
                if (activeChild != null)
                {
                    command(activeChild);
                }
            };
        }

        /// <summary>
        /// editAllToolStripMenuItem gets its OwnerItem only once it is added to the Objects menu,
        /// so the DropDownOpening hookup must stay after that menu is built. Align starts disabled
        /// until childNotify enables it.
        /// </summary>
        private void InitializeComponent()
        {
            this.menuStrip = new MenuStrip();
            this.toolStrip = new ToolStrip();
            this.toolStripTextBoxPrompt = new ToolStripTextBox();
            this.toolStripButtonBubbleLeaderLine = toolButton("Leader Line", bubbleActionStateENUM.leaderline1, toolStripButtonBubble_Click);
            this.editAllToolStripMenuItem = new ToolStripMenuItem("&Edit All", null, onChild(editAll));
            this.alignToolStripMenuItem = new ToolStripMenuItem("&Align");
            this.menuStrip.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip
            // 
            this.menuStrip.Items.Add(new ToolStripMenuItem("&File", null,
                new ToolStripMenuItem("&New", null, newToolStripMenuItem_Click, Keys.Control | Keys.N),
                new ToolStripMenuItem("&Open...", null, openToolStripMenuItem_Click, Keys.Control | Keys.O),
                new ToolStripMenuItem("&Save", null, saveToolStripMenuItem_Click, Keys.Control | Keys.S),
                new ToolStripMenuItem("Save As &BE...", null, onChild(child => child.SaveAsBE())),
                new ToolStripMenuItem("Save As &PDF...", null, onChild(child => child.SaveAsPDF())),
                new ToolStripMenuItem("&Close", null, onChild(child => child.closeChild())),
                new ToolStripMenuItem("E&xit", null, exitToolStripMenuItem_Click)));
            this.alignToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
                new ToolStripMenuItem("&Left", null, onChild(child => child.alignBubbles(1))),
                new ToolStripMenuItem("&Center", null, onChild(child => child.alignBubbles(2))),
                new ToolStripMenuItem("&Right", null, onChild(child => child.alignBubbles(3))),
                new ToolStripMenuItem("&Top", null, onChild(child => child.alignBubbles(4))),
                new ToolStripMenuItem("&Middle", null, onChild(child => child.alignBubbles(5))),
                new ToolStripMenuItem("&Bottom", null, onChild(child => child.alignBubbles(6))) });
            this.alignToolStripMenuItem.Enabled = false;
            this.menuStrip.Items.Add(new ToolStripMenuItem("&Bubbles", null,
                new ToolStripMenuItem("&Format...", null, formatToolStripMenuItem_Click),
                new ToolStripMenuItem("Select &All Bubbles", null, onChild(child => child.selectAllBubbles())),
                new ToolStripMenuItem("&Remove Bubbles From Selection", null, onChild(child => child.removeBubblesFromSelection())),
                new ToolStripMenuItem("&Delete Selected Bubbles", null, onChild(child => child.deleteSelectedBubbles())),
                this.alignToolStripMenuItem,
                new ToolStripMenuItem("&Update Sequence", null, onChild(child => child.updateBubbleSequence())),
                new ToolStripMenuItem("Fi&nd Bubble...", null, onChild(child => child.findBubble()))));
            this.menuStrip.Items.Add(new ToolStripMenuItem("&Objects", null,
                new ToolStripMenuItem("Select &All Objects", null, onChild(child => child.selectAllNonBubbles())),
                new ToolStripMenuItem("&Delete Selected Objects", null, onChild(child => child.deleteSelectedObjects())),
                new ToolStripMenuItem("Fi&nd Object...", null, onChild(child => child.findObject())),
                new ToolStripMenuItem("&Paste Objects", null, onChild(child => child.pasteObjects())),
                this.editAllToolStripMenuItem,
                new ToolStripMenuItem("Insert &Table", null, onChild(insertTable))));
            // the check shows the active window's Edit All whenever the menu opens
            ((ToolStripMenuItem)this.editAllToolStripMenuItem.OwnerItem).DropDownOpening += new EventHandler(this.AppForm_MdiChildActivate);
            this.menuStrip.Items.Add(new ToolStripMenuItem("&Help", null,
                new ToolStripMenuItem("&License Details...", null, licenseDetailsToolStripMenuItem_Click)));
            this.menuStrip.Name = "menuStrip";
            // 
            // toolStrip
            // 
            this.toolStripTextBoxPrompt.Name = "toolStripTextBoxPrompt";
            this.toolStripTextBoxPrompt.ReadOnly = true;
            this.toolStripTextBoxPrompt.Size = new System.Drawing.Size(260, 25);
            this.toolStripTextBoxPrompt.TextBox.MinimumSize = new System.Drawing.Size(260, 0);    // an empty box keeps its width
            this.toolStrip.Items.AddRange(new ToolStripItem[] {
                toolButton("Select", bubbleActionStateENUM.select, toolStripButtonBubble_Click),
                toolButton("Add", bubbleActionStateENUM.add, toolStripButtonBubble_Click),
                toolButton("Sub Bubble", bubbleActionStateENUM.addSub, toolStripButtonBubble_Click),
                toolButton("Insert", bubbleActionStateENUM.insert, toolStripButtonBubble_Click),
                toolButton("Delete", bubbleActionStateENUM.delete, toolStripButtonBubble_Click),
                this.toolStripButtonBubbleLeaderLine,
                toolButton("Copy/Paste", bubbleActionStateENUM.selectCopyPaste, toolStripButtonBubble_Click),
                toolButton("Cut/Paste", bubbleActionStateENUM.selectCutPaste, toolStripButtonBubble_Click),
                new ToolStripSeparator(),
                toolButton("Delete Object", objectActionStateENUM.delete, toolStripButtonObject_Click),
                toolButton("Cut Object", objectActionStateENUM.cut, toolStripButtonObject_Click),
                toolButton("Copy Object", objectActionStateENUM.copypaste, toolStripButtonObject_Click),
                new ToolStripSeparator(),
                this.toolStripTextBoxPrompt });
            this.toolStrip.Name = "toolStrip";
            // 
            // AppForm
            // 
            this.ClientSize = new System.Drawing.Size(1200, 800);
            this.Controls.Add(this.toolStrip);
            this.Controls.Add(this.menuStrip);
            this.IsMdiContainer = true;
            this.MainMenuStrip = this.menuStrip;
            this.Name = "AppForm";
            this.Text = "Bubble Expert";
            this.MdiChildActivate += new EventHandler(this.AppForm_MdiChildActivate);
            this.FormClosing += new FormClosingEventHandler(this.AppForm_FormClosing);
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
