/*
 * Modal dialog that asks for the label of a sub bubble, either one lowercase letter or a number.
 * The two radio buttons switch which input box and reset button are visible, and KeyPress handlers
 * filter what can be typed into each box. The add button writes the public subLabel and sets
 * DialogResult to OK, so the caller reads subLabel after the dialog closes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace BubbleExpert
{
    public class frmSubBubble : Form
    {
        private ChildForm m_parent;
        private IContainer components;
        private Button btnResetStartLetter;
        private ToolTip toolTips;
        private RadioButton radioSubLetter;
        private TextBox textBoxBubbleStartLetter;
        private Button btnResetStartNumber;
        private RadioButton radioSubNumber;
        private TextBox textBoxBubbleStartNumber;
        private GroupBox groupBoxRadio;
        private Button btnAddSubBubble;
        /// <summary>
        /// Remains "" until the add button builds it, and keeps an earlier value if the number box
        /// is empty on a later click.
        /// </summary>
        public string subLabel = "";

        public frmSubBubble(ChildForm parent)
        {
            InitializeComponent();
            m_parent = parent;
        }

        /// <summary>
        /// An uppercase key is lowered and written into the box directly. The filter then
        /// suppresses the keystroke, since the box is no longer empty. For example, pressing B on
        /// an empty box or over "a" leaves exactly "b".
        /// </summary>
        private void textBoxBubbleStartLetter_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (char.IsUpper(e.KeyChar))
            {
                e.KeyChar = char.ToLower(e.KeyChar);
                textBoxBubbleStartLetter.Text = e.KeyChar.ToString();
            }
            // A true result suppresses the key, so the box never receives it.
            e.Handled = validateSingleLetterLC(e.KeyChar, textBoxBubbleStartLetter);
        }

        private void textBoxBubbleStartNumber_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = validateInteger(e.KeyChar);
        }

        /// <summary>
        /// Returns true, meaning reject, for every key except backspace when the box already holds
        /// a character or the key is not a to z. Typing therefore yields at most one lowercase
        /// letter: with "a" in the box, pressing c is dropped, and backspace then empties it.
        /// </summary>
        private bool validateSingleLetterLC(char c, TextBox txtBox)
        {
            if (c != '\b')
                return txtBox.Text.Length >= 1 || !Regex.IsMatch(c.ToString(), "^[a-z]");
            return false;
        }

        /// <summary>
        /// Only single digits and backspace pass, so "12" can be typed but "-1" or "1.5" cannot.
        /// </summary>
        private bool validateInteger(char c)
        {
            if (c != '\b')
                return !Regex.IsMatch(c.ToString(), "^[0-9]+$");
            return false;
        }

        /// <summary>
        /// Shows the letter input and hides the number input, so only the chosen mode can be
        /// edited.
        /// </summary>
        private void radioSubLetter_Click(object sender, EventArgs e)
        {
            textBoxBubbleStartLetter.Visible = true;
            btnResetStartLetter.Visible = true;
            textBoxBubbleStartNumber.Visible = false;
            btnResetStartNumber.Visible = false;
        }

        private void radioSubNumber_Click(object sender, EventArgs e)
        {
            textBoxBubbleStartLetter.Visible = false;
            btnResetStartLetter.Visible = false;
            textBoxBubbleStartNumber.Visible = true;
            btnResetStartNumber.Visible = true;
        }

        /// <summary>
        /// Puts back the starting letter "a".
        /// </summary>
        private void btnResetStartLetter_Click(object sender, EventArgs e)
        {
            textBoxBubbleStartLetter.Text = "a";
        }

        /// <summary>
        /// Puts back the starting number "1".
        /// </summary>
        private void btnResetStartNumber_Click(object sender, EventArgs e)
        {
            textBoxBubbleStartNumber.Text = "1";
        }

        /// <summary>
        /// Hands back the sub label: the letter as it is, a number after a point; an empty box
        /// gives no label.
        /// </summary>
        private void btnAddSubBubble_Click(object sender, EventArgs e)
        {
            // In letter mode the box text is taken even when empty. A number such as "3" becomes
            // ".3".
            if (radioSubLetter.Checked)
                subLabel = textBoxBubbleStartLetter.Text;
            else if (textBoxBubbleStartNumber.Text != "")
                subLabel = "." + textBoxBubbleStartNumber.Text;
            // Setting DialogResult closes a form shown with ShowDialog and hands OK back to the
            // caller.
            DialogResult = DialogResult.OK;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Starts in letter mode: the letter radio is checked, and the letter box and its reset
        /// button are visible while the number ones are hidden, matching what radioSubLetter_Click
        /// sets.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof (frmSubBubble));
            btnResetStartLetter = new Button();
            radioSubLetter = new RadioButton();
            textBoxBubbleStartLetter = new TextBox();
            btnResetStartNumber = new Button();
            radioSubNumber = new RadioButton();
            textBoxBubbleStartNumber = new TextBox();
            toolTips = new ToolTip(components);
            groupBoxRadio = new GroupBox();
            btnAddSubBubble = new Button();
            groupBoxRadio.SuspendLayout();
            SuspendLayout();
            btnResetStartLetter.BackColor = Color.White;
            btnResetStartLetter.Image = Properties.Resources.reset24;
            btnResetStartLetter.Location = new Point(113, 12);
            btnResetStartLetter.Name = "btnResetStartLetter";
            btnResetStartLetter.Size = new Size(31, 28);
            btnResetStartLetter.TabIndex = 14;
            toolTips.SetToolTip(btnResetStartLetter, "reset start layer");
            btnResetStartLetter.UseVisualStyleBackColor = false;
            btnResetStartLetter.Visible = true;
            btnResetStartLetter.Click += btnResetStartLetter_Click;
            radioSubLetter.AutoSize = true;
            radioSubLetter.Checked = true;
            radioSubLetter.Location = new Point(6, 17);
            radioSubLetter.Name = "radioSubLetter";
            radioSubLetter.Size = new Size(48, 17);
            radioSubLetter.TabIndex = 12;
            radioSubLetter.TabStop = true;
            radioSubLetter.Text = "letter";
            radioSubLetter.UseVisualStyleBackColor = true;
            radioSubLetter.Click += radioSubLetter_Click;
            textBoxBubbleStartLetter.Location = new Point(74, 16);
            textBoxBubbleStartLetter.Name = "textBoxBubbleStartLetter";
            textBoxBubbleStartLetter.Size = new Size(31, 20);
            textBoxBubbleStartLetter.TabIndex = 13;
            textBoxBubbleStartLetter.Visible = true;
            textBoxBubbleStartLetter.KeyPress += textBoxBubbleStartLetter_KeyPress;
            btnResetStartNumber.BackColor = Color.White;
            btnResetStartNumber.Image = (Image) componentResourceManager.GetObject("btnResetStartNumber.Image");
            btnResetStartNumber.Location = new Point(113, 38);
            btnResetStartNumber.Name = "btnResetStartNumber";
            btnResetStartNumber.Size = new Size(31, 28);
            btnResetStartNumber.TabIndex = 17;
            toolTips.SetToolTip(btnResetStartNumber, "reset start number");
            btnResetStartNumber.UseVisualStyleBackColor = false;
            btnResetStartNumber.Visible = false;
            btnResetStartNumber.Click += btnResetStartNumber_Click;
            textBoxBubbleStartNumber.KeyPress += textBoxBubbleStartNumber_KeyPress;
            radioSubNumber.AutoSize = true;
            radioSubNumber.Location = new Point(6, 43);
            radioSubNumber.Name = "radioSubNumber";
            radioSubNumber.Size = new Size(60, 17);
            radioSubNumber.TabIndex = 15;
            radioSubNumber.TabStop = true;
            radioSubNumber.Text = "number";
            radioSubNumber.UseVisualStyleBackColor = true;
            radioSubNumber.Click += radioSubNumber_Click;
            textBoxBubbleStartNumber.Location = new Point(74, 42);
            textBoxBubbleStartNumber.Name = "textBoxBubbleStartNumber";
            textBoxBubbleStartNumber.Size = new Size(31, 20);
            textBoxBubbleStartNumber.TabIndex = 16;
            textBoxBubbleStartNumber.Visible = false;
            groupBoxRadio.Controls.Add(radioSubNumber);
            groupBoxRadio.Controls.Add(btnResetStartNumber);
            groupBoxRadio.Controls.Add(radioSubLetter);
            groupBoxRadio.Controls.Add(textBoxBubbleStartNumber);
            groupBoxRadio.Controls.Add(textBoxBubbleStartLetter);
            groupBoxRadio.Controls.Add(btnResetStartLetter);
            groupBoxRadio.Location = new Point(12, 12);
            groupBoxRadio.Name = "groupBoxRadio";
            groupBoxRadio.Size = new Size(158, 75);
            groupBoxRadio.TabIndex = 18;
            groupBoxRadio.TabStop = false;
            btnAddSubBubble.BackColor = Color.White;
            btnAddSubBubble.Image = (Image) componentResourceManager.GetObject("btnAddSubBubble.Image");
            btnAddSubBubble.Location = new Point(70, 96);
            btnAddSubBubble.Name = "btnAddSubBubble";
            btnAddSubBubble.Size = new Size(47, 50);
            btnAddSubBubble.TabIndex = 19;
            toolTips.SetToolTip(btnAddSubBubble, "Add Sub Bubble");
            btnAddSubBubble.UseVisualStyleBackColor = false;
            btnAddSubBubble.Click += btnAddSubBubble_Click;
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(176, 158);
            Controls.Add(btnAddSubBubble);
            Controls.Add(groupBoxRadio);
            Icon = (Icon) componentResourceManager.GetObject("$this.Icon");
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmSubBubble";
            Text = "Sub Bubble";
            groupBoxRadio.ResumeLayout(false);
            groupBoxRadio.PerformLayout();
            ResumeLayout(false);
        }
    }
}
