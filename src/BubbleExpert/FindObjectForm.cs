using System.Collections.Generic;

namespace BubbleExpert
{
    /// <summary>
    /// The find dialog for objects that are not bubbles: the objects chosen are selected in the
    /// document, Delete sets state to delete and Copy to copypaste.
    /// </summary>
    public class FindObjectForm : FindBubbleForm
    {
        public new AppForm.objectActionStateENUM state = AppForm.objectActionStateENUM.none;

        public FindObjectForm(SortedList<int, string> items, ChildForm parent) : base(items, parent)
        {
            this.checkBoxUpdate.Visible = false;
            this.btnCopy.Visible = true;
            this.Name = "FindObjectForm";
            this.Text = "Find Object";
        }

        protected override void selectItem(string name, bool bSelect)
        {
            m_parent.selectObject(name, bSelect, false);
        }

        protected override void chooseAction(object button)
        {
            state = button == btnCopy ? AppForm.objectActionStateENUM.copypaste : AppForm.objectActionStateENUM.delete;
        }
    }
}
