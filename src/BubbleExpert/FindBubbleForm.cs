/*
 * Shows a list of names and, through the virtual selectItem, copies its selection into the
 * document as the user picks. An action button calls the virtual chooseAction to record the
 * outcome in state and bUpdate before closing with OK. FindObjectForm overrides both methods to
 * act on objects and to tell the Copy button from Delete.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace BubbleExpert
{
    /// <summary>
    /// Lists the bubbles by number; the bubbles chosen in the list are selected in the document.
    /// OK keeps them selected, Delete sets state to delete, Cancel clears the choice.
    /// </summary>
    public class FindBubbleForm : Form
    {
        /// <summary>
        /// Stays none when the dialog closes through OK or Cancel; only an action button changes
        /// it.
        /// </summary>
        public AppForm.bubbleActionStateENUM state = AppForm.bubbleActionStateENUM.none;
        public bool bUpdate;
        protected ChildForm m_parent;
        protected ListBox listBoxItems;
        protected CheckBox checkBoxUpdate;
        protected Button btnOK;
        protected Button btnDelete;
        protected Button btnCopy;
        protected Button btnCancel;

        public FindBubbleForm(SortedList<int, string> items, ChildForm parent)
        {
            InitializeComponent();
            m_parent = parent;
            foreach (string name in items.Values)
            {
                listBoxItems.Items.Add(name);
            }
        }

        public ListBox.SelectedObjectCollection selectedItems
        {
            get { return listBoxItems.SelectedItems; }
        }

        protected virtual void selectItem(string name, bool bSelect)
        {
            m_parent.selectBubble(name, bSelect, false);
        }

        protected virtual void chooseAction(object button)
        {
            // This version records delete whichever button was clicked; the Copy button is hidden
            // here.
            state = AppForm.bubbleActionStateENUM.delete;
            bUpdate = checkBoxUpdate.Checked;
        }

        private void listBoxItems_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Every item is applied again on each change, not just the one that changed, so the
            // document follows the whole list selection.
            for (int i = 0; i < listBoxItems.Items.Count; i++)
            {
                selectItem((string)listBoxItems.Items[i], listBoxItems.GetSelected(i));
            }
        }

        private void btnAction_Click(object sender, EventArgs e)
        {
            // With nothing chosen the dialog stays open and no state is set.
            if (listBoxItems.SelectedItems.Count == 0)
            {
                MessageBox.Show(this, "Choose one or more items first.");
                return;
            }
            chooseAction(sender);
            DialogResult = DialogResult.OK;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Deselects every listed name, including names selected before the dialog opened.
            // Escape runs this too, through CancelButton.
            foreach (string name in listBoxItems.Items)
            {
                selectItem(name, false);
            }
        }

        private void InitializeComponent()
        {
            this.listBoxItems = new ListBox();
            this.checkBoxUpdate = new CheckBox();
            this.btnOK = new Button();
            this.btnDelete = new Button();
            this.btnCopy = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // listBoxItems
            // 
            this.listBoxItems.Location = new Point(12, 12);
            this.listBoxItems.Name = "listBoxItems";
            this.listBoxItems.SelectionMode = SelectionMode.MultiExtended;
            this.listBoxItems.Size = new Size(250, 186);
            this.listBoxItems.TabIndex = 0;
            this.listBoxItems.SelectedIndexChanged += new EventHandler(this.listBoxItems_SelectedIndexChanged);
            // 
            // checkBoxUpdate
            // 
            this.checkBoxUpdate.AutoSize = true;
            this.checkBoxUpdate.Location = new Point(12, 206);
            this.checkBoxUpdate.Name = "checkBoxUpdate";
            this.checkBoxUpdate.TabIndex = 1;
            this.checkBoxUpdate.Text = "update sequence";
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(12, 234);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(58, 23);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            // 
            // btnDelete
            // 
            this.btnDelete.Location = new Point(76, 234);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new Size(58, 23);
            this.btnDelete.TabIndex = 3;
            this.btnDelete.Text = "Delete";
            this.btnDelete.Click += new EventHandler(this.btnAction_Click);
            // 
            // btnCopy
            // 
            this.btnCopy.Location = new Point(140, 206);
            this.btnCopy.Name = "btnCopy";
            this.btnCopy.Size = new Size(58, 23);
            this.btnCopy.TabIndex = 4;
            this.btnCopy.Text = "Copy";
            this.btnCopy.Visible = false;
            this.btnCopy.Click += new EventHandler(this.btnAction_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(204, 234);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(58, 23);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // FindBubbleForm
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(274, 269);
            this.Controls.Add(this.listBoxItems);
            this.Controls.Add(this.checkBoxUpdate);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.btnCopy);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FindBubbleForm";
            this.Text = "Find Bubble";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
