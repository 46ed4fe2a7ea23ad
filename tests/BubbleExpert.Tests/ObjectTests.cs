/*
 * Exercises the drawing-object commands end to end: objects are drawn from the control's
 * right-button menu, then copied, cut, pasted, found, selected, deleted, unlocked and inserted
 * through tools, menus and the Find Object dialog. Each test starts its own main window and new
 * document, so the object numbers it expects are counted from that document alone. Answers to
 * dialogs and message boxes are set up with WhenShown or Answer before the menu call that opens
 * them, because that call waits while the modal window is open.
 */
using System.Linq;
using System.Windows.Forms;
using Amyuni.PDFCreator;
using Xunit;

namespace BubbleExpert.Tests
{
    public class ObjectTests
    {
        /// <summary>
        /// Draws an object as a user does, through the control's right-button menu.
        /// </summary>
        static IacObject draw(ChildForm child, string kind, int x, int y)
        {
            // The right-button press opens the control's object menu; coordinates are page twips,
            // which MouseDown divides by 15 into pixels, so 3000 becomes 200.
            Ui.MouseDown(child, x, y, MouseButtons.Right);
            // Single throws unless exactly one menu item has this text, so a renamed or duplicated
            // item fails the test here.
            Ui.Get<ContextMenuStrip>(child.pdfCreator, "objectMenu").Items.Cast<ToolStripItem>().Single(i => i.Text == kind).PerformClick();
            // DoEvents lets the click's handlers finish before lastCreatedObject is read.
            Application.DoEvents();
            return child.lastCreatedObject;
        }

        /// <summary>
        /// Sets up an answer to the Find Object dialog that selects the list row at index and
        /// presses the named button; call it before the menu command that opens the dialog.
        /// </summary>
        static void findObjects(int index, string button)
        {
            Ui.WhenShown<FindObjectForm>(f =>
            {
                Ui.Get<ListBox>(f, "listBoxItems").SetSelected(index, true);
                Ui.Get<Button>(f, button).PerformClick();
            });
        }

        [Fact]
        public void AnObjectDrawnThroughTheRightButtonMenuTakesTheAppsShapeFormatAndName()
        {
            AppForm app = Ui.StartApp();
            ChildForm child = Ui.NewDocument(app);
            // The stroke colour is set as 0xFF112233 and is read back below as 0xFF332211, with
            // the two outer colour bytes swapped.
            app.bubbleFormat.uStrokeColorShape = 0xFF112233;
            app.bubbleFormat.fStrokeWidthShape = 3;
            app.bubbleFormat.uFillStyleShape = 1;
            Ui.Tool(app, "Add").PerformClick();

            // Drawing leaves the Add tool's state at none, and names the object with a running
            // number and its kind; its location is the clicked point.
            IacObject o = draw(child, "Rectangle", 3000, 3000);

            Assert.Equal(AppForm.bubbleActionStateENUM.none, app.bubbleActionState.state);
            Assert.Equal("BubbleExpertObject-1-rectangle", o.Name);
            Assert.Equal(new System.Drawing.Point(3000, 3000), o.Coordinates.Location);
            Assert.Equal(0xFF332211u, (uint)o.AttributeByName("StrokeColor").Value);
            Assert.Equal(3f, (float)o.AttributeByName("StrokeWidth").Value);
            Assert.Equal(1, (int)o.AttributeByName("FillStyle").Value);
            // The second object drawn takes the next number, 2.
            Assert.Equal("BubbleExpertObject-2-ellipse", draw(child, "Ellipse", 6000, 6000).Name);
            Ui.Close(app);
        }

        [Fact]
        public void TheDeleteObjectToolDeletesTheObjectUnderTheClick()
        {
            AppForm app = Ui.StartApp();
            ChildForm child = Ui.NewDocument(app);
            // The bubble placed at 3500 overlaps the ellipse drawn at 3000, so the click below
            // lands on both; only the ellipse is removed and the bubble's two parts remain.
            draw(child, "Ellipse", 3000, 3000);
            Ui.AddBubbles(app, child, 3500);
            Ui.Tool(app, "Delete Object").PerformClick();
            Assert.Equal(AppForm.objectActionStateENUM.delete, app.objectActionState.state);

            Ui.Click(child, 3500, 3000);

            Assert.Equal(new[] { "Bubble1_S", "Bubble1_T" }, Ui.Names(child));
            Ui.Close(app);
        }

        [Fact]
        public void CopyAndCutObjectToolsThenPasteObjectsPutsThemOnTheCurrentPageSelectedEachUnderItsOwnName()
        {
            AppForm app = Ui.StartApp();
            // A two-page file is opened so that the last paste can go to page 2.
            ChildForm child = Ui.Open(app, Ui.TwoPagePdf("objects.pdf"));
            draw(child, "Ellipse", 3000, 3000);
            draw(child, "Rectangle", 6000, 6000);
            Ui.Tool(app, "Copy Object").PerformClick();
            // With the Copy Object tool each click acts on the object under it, here the ellipse
            // and then the rectangle.
            Ui.Click(child, 3500, 3300);
            Ui.Click(child, 6500, 6300);

            // Two pastes leave six objects, numbered 1 to 6 in creation order; only the last
            // pasted pair stays selected and the prompt counts it.
            Ui.Menu(app, "Objects", "Paste Objects");
            Ui.Menu(app, "Objects", "Paste Objects");

            string[] pasted = { "BubbleExpertObject-5-ellipse", "BubbleExpertObject-6-rectangle" };
            Assert.Equal(new[] { "BubbleExpertObject-1-ellipse", "BubbleExpertObject-2-rectangle", "BubbleExpertObject-3-ellipse", "BubbleExpertObject-4-rectangle" }.Concat(pasted), Ui.Names(child));
            Assert.Equal(pasted, Ui.Selected(child));
            Assert.Equal("2 objects pasted", app.toolStripTextBoxPrompt.Text);
            // Row 3 of the Find Object list is the fourth object, so the list follows the page's
            // object order; OK leaves only that object selected.
            findObjects(3, "btnOK");
            Ui.Menu(app, "Objects", "Find Object...");
            Assert.Equal(new[] { "BubbleExpertObject-4-rectangle" }, Ui.Selected(child));
            // Escape clears the selection before the cut.
            Ui.Key(child, Keys.Escape);
            Ui.Tool(app, "Cut Object").PerformClick();
            // Three ellipses now sit at the same spot; the cut removes number 5, the last one
            // created.
            Ui.Click(child, 3500, 3300);
            Assert.DoesNotContain("BubbleExpertObject-5-ellipse", Ui.Names(child));
            // PageDown makes page 2 current; the paste then puts the cut ellipse there, selected,
            // numbered 1 as that page's first object.
            Ui.Key(child, Keys.PageDown);

            Ui.Menu(app, "Objects", "Paste Objects");

            Assert.Equal(new[] { "BubbleExpertObject-1-ellipse" }, Ui.Names(child, 2));
            Assert.True(((IacObject)child.getCurrentObjectList(2)[0]).Selected);
            Ui.Close(app);
        }

        [Fact]
        public void FindObjectSelectsTheChosenObjectsAndItsDeleteAsksFirst()
        {
            AppForm app = Ui.StartApp();
            ChildForm child = Ui.NewDocument(app);
            draw(child, "Ellipse", 3000, 3000);
            draw(child, "Line", 6000, 6000);
            // whileOpen records the selection while the dialog is still open, showing that
            // choosing a list row selects its object at once.
            string[] whileOpen = null;
            Ui.WhenShown<FindObjectForm>(f =>
            {
                Ui.Get<ListBox>(f, "listBoxItems").SetSelected(1, true);
                whileOpen = Ui.Selected(child);
                Ui.Get<Button>(f, "btnDelete").PerformClick();
            });
            // The Yes answer is set up before the dialog opens, for the confirmation that the
            // dialog's delete button shows.
            Ui.Answer("Yes");

            Ui.Menu(app, "Objects", "Find Object...");

            Assert.Equal(new[] { "BubbleExpertObject-2-line" }, whileOpen);
            Assert.Equal(new[] { "BubbleExpertObject-1-ellipse" }, Ui.Names(child));
            Ui.Close(app);
        }

        [Fact]
        public void FindObjectCopyCopiesAndPastesTheChosenObjects()
        {
            AppForm app = Ui.StartApp();
            ChildForm child = Ui.NewDocument(app);
            draw(child, "Ellipse", 3000, 3000);
            findObjects(0, "btnCopy");

            Ui.Menu(app, "Objects", "Find Object...");

            // Copy in the dialog pastes a second object straight away, and neither object stays
            // selected.
            Assert.Equal(2, Ui.Names(child).Length);
            Assert.Empty(Ui.Selected(child));
            Ui.Close(app);
        }

        [Fact]
        public void FindObjectCancelChangesNothing()
        {
            AppForm app = Ui.StartApp();
            ChildForm child = Ui.NewDocument(app);
            draw(child, "Ellipse", 3000, 3000);
            findObjects(0, "btnCancel");

            Ui.Menu(app, "Objects", "Find Object...");

            Assert.Single(Ui.Names(child));
            Assert.Empty(Ui.Selected(child));
            Ui.Close(app);
        }

        [Fact]
        public void SelectAllObjectsThenDeleteTheSelectedObjectsAfterAsking()
        {
            AppForm app = Ui.StartApp();
            ChildForm child = Ui.NewDocument(app);
            draw(child, "Ellipse", 3000, 3000);
            draw(child, "Text", 6000, 6000);
            // A bubble added alongside the drawn objects shows that Select All Objects leaves
            // bubbles out.
            Ui.AddBubbles(app, child, 1500);

            Ui.Menu(app, "Objects", "Select All Objects");
            Assert.Equal(new[] { "BubbleExpertObject-1-ellipse", "BubbleExpertObject-2-text" }, Ui.Selected(child));
            Ui.Answer("Yes");
            Ui.Menu(app, "Objects", "Delete Selected Objects");

            Assert.Equal(new[] { "Bubble1_S", "Bubble1_T" }, Ui.Names(child));
            Ui.Close(app);
        }

        [Fact]
        public void EditAllUnlocksEveryObjectAndLocksTheDrawingAgain()
        {
            // The line is created through the document, saved to a .be file and reopened, so the
            // test works on objects as a loaded drawing has them.
            string path = Ui.TempFile("edit-all.be");
            AppForm app = Ui.StartApp();
            ChildForm child = Ui.NewDocument(app);
            child.pdfCreator.Document.CurrentPage.CreateObject(IacObjectType.actObjectTypeLine, "Line1");
            child.Save(path);
            child.closeChild();
            child = Ui.Open(app, path);
            // Edit All starts unchecked on the opened file; each use toggles its check mark and
            // the objects' Locked attribute together.
            Assert.False(Ui.MenuItem(app, "Objects", "Edit All").Checked);

            Ui.Menu(app, "Objects", "Edit All");
            Assert.True(Ui.MenuItem(app, "Objects", "Edit All").Checked);
            Assert.False((bool)Ui.Find(child, "Line1").AttributeByName("Locked").Value);

            Ui.Menu(app, "Objects", "Edit All");
            Assert.False(Ui.MenuItem(app, "Objects", "Edit All").Checked);
            Assert.True((bool)Ui.Find(child, "Line1").AttributeByName("Locked").Value);

            // Edit All is left on for this document while another new one becomes active; bringing
            // this one back and opening the Objects menu shows the mark again, so the mark follows
            // the active document.
            Ui.Menu(app, "Objects", "Edit All");
            Ui.NewDocument(app);
            child.BringToFront();       // as a click on its title bar or page does
            Application.DoEvents();
            Assert.Same(child, app.ActiveMdiChild);
            Ui.MenuItem(app, "Objects").ShowDropDown();
            Assert.True(Ui.MenuItem(app, "Objects", "Edit All").Checked);
            Ui.MenuItem(app, "Objects").HideDropDown();
            Ui.Close(app);
        }

        [Fact]
        public void InsertTablePlacesATableOfTheDefaultsOnTheCurrentPage()
        {
            AppForm app = Ui.StartApp();
            ChildForm child = Ui.NewDocument(app);

            Ui.Menu(app, "Objects", "Insert Table");

            // In a document with no other objects the table is named with number 0; its rectangle
            // (1440, 1440, 2880, 1440) is one inch from the page's top left and two inches by one,
            // at 1440 twips to the inch.
            IacObject table = Ui.Find(child, "BubbleExpertObject-0-table");
            Assert.Equal(IacObjectType.acObjectTypeTable, (IacObjectType)table.AttributeByName("ObjectType").Value);
            Assert.Equal(new System.Drawing.Rectangle(1440, 1440, 2880, 1440), table.Coordinates);
            Assert.Equal(1, (int)table.AttributeByName("Rows").Value);
            // A cell is reached by name as the table's name plus .Cells[row,col], and a new cell's
            // text is its own index, here [0,0].
            Assert.Equal("[0,0]", (string)child.pdfCreator.Document.ObjectByName("BubbleExpertObject-0-table.Cells[0,0]").AttributeByName("Text").Value);
            Ui.Close(app);
        }
    }
}
