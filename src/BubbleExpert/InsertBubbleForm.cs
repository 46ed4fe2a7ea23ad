/*
 * Lists the given bubble names after a leading "before the first bubble" row and, on OK, turns the
 * chosen row into selectedIdx and reads the update-sequence check box.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace BubbleExpert
{
    /// <summary>
    /// Lists the bubbles so that the user chooses the one a new bubble goes after. selectedIdx is
    /// the index of the chosen bubble in the list given, or -1 for before the first one.
    /// </summary>
    public class InsertBubbleForm : Form
    {
        public int selectedIdx = -1;
        public bool bUpdateBubbleSequence;
        private ListBox listBoxBubbles;
        private CheckBox checkBoxUpdateSequence;
        private Button btnOK;
        private Button btnCancel;

        public InsertBubbleForm(SortedList<int, string> bubbles)
        {
            InitializeComponent();
            listBoxBubbles.Items.Add("before the first bubble");
            foreach (string name in bubbles.Values)
            {
                listBoxBubbles.Items.Add(name);
            }
            // inserting after the last bubble unless another one is chosen
            listBoxBubbles.SelectedIndex = listBoxBubbles.Items.Count - 1;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // The leading row shifts every index by one: with bubbles A, B, C the list has four
            // rows, the default row 3 gives 2 (C) and the first row gives -1. Cancel skips this
            // and leaves -1 too, so callers must check DialogResult.
            selectedIdx = listBoxBubbles.SelectedIndex - 1;
            bUpdateBubbleSequence = checkBoxUpdateSequence.Checked;
        }

        private void InitializeComponent()
        {
            this.listBoxBubbles = new ListBox();
            this.checkBoxUpdateSequence = new CheckBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // listBoxBubbles
            // 
            this.listBoxBubbles.Location = new Point(12, 12);
            this.listBoxBubbles.Name = "listBoxBubbles";
            this.listBoxBubbles.Size = new Size(200, 160);
            this.listBoxBubbles.TabIndex = 0;
            // 
            // checkBoxUpdateSequence
            // 
            this.checkBoxUpdateSequence.AutoSize = true;
            this.checkBoxUpdateSequence.Location = new Point(12, 180);
            this.checkBoxUpdateSequence.Name = "checkBoxUpdateSequence";
            this.checkBoxUpdateSequence.TabIndex = 1;
            this.checkBoxUpdateSequence.Text = "update sequence";
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(56, 208);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(137, 208);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            // 
            // InsertBubbleForm
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(224, 243);
            this.Controls.Add(this.listBoxBubbles);
            this.Controls.Add(this.checkBoxUpdateSequence);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "InsertBubbleForm";
            this.Text = "Insert Bubble After";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
