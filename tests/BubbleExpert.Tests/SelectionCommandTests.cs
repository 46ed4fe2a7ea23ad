/*
 * Exercises the bubble selection commands: select all and remove from selection, delete with
 * renumbering, Align, Update Sequence, the Find Bubble dialog, and the Copy/Paste and Cut/Paste
 * tools. Bubbles are placed with Ui.AddBubbles at y 3000, and each bubble is a pair of objects,
 * BubbleN_S and BubbleN_T, plus BubbleN_L once it has a leader line. A bubble's shape starts 120
 * twips left of and above its click point, so a click at 4500 gives an X of 4380; this is how the
 * tests tell that a bubble kept its place while its number changed.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Amyuni.PDFCreator;
using Xunit;

namespace BubbleExpert.Tests
{
    public class SelectionCommandTests
    {
        /// <summary>
        /// Sets up an answer to the Find Bubble dialog: choose gets its list and its
        /// update-sequence check box, then the named button is pressed.
        /// </summary>
        static void findBubbles(Action<ListBox, CheckBox> choose, string button)
        {
            Ui.WhenShown<FindBubbleForm>(f =>
            {
                choose(Ui.Get<ListBox>(f, "listBoxItems"), Ui.Get<CheckBox>(f, "checkBoxUpdate"));
                Ui.Get<Button>(f, button).PerformClick();
            });
        }

        [Fact]
        public void SelectAllBubblesThenTakeThemOutOfTheSelection()
        {
            AppForm app = Ui.StartApp();
            ChildForm child = Ui.NewDocument(app);
            Ui.AddBubbles(app, child, 1500, 3000);
            // The line is made through the document rather than a tool, so it is a plain object
            // beside the bubbles.
            IacObject o = child.pdfCreator.Document.CurrentPage.CreateObject(IacObjectType.actObjectTypeLine, "Line1");

            Ui.Menu(app, "Bubbles", "Select All Bubbles");
            Assert.Equal(new[] { "Bubble1_S", "Bubble1_T", "Bubble2_S", "Bubble2_T" }, Ui.Selected(child));

            // With the line added to the selection, removing the bubbles leaves it as the only
            // selected object.
            o.Selected = true;
            Ui.Menu(app, "Bubbles", "Remove Bubbles From Selection");
            Assert.Equal(new[] { "Line1" }, Ui.Selected(child));
            Ui.Close(app);
        }

        [Fact]
        public void DeleteSelectedBubblesAsksThenDeletesAndClosesTheGap()
        {
            AppForm app = Ui.StartApp();
            ChildForm child = Ui.NewDocument(app);
            Ui.AddBubbles(app, child, 1500, 3000, 4500);
            Ui.Tool(app, "Select").PerformClick();
            // A click with the Select tool on the middle bubble selects it; the two Yes answers
            // cover the two message boxes the delete shows.
            Ui.Click(child, 3000, 3000);
            Ui.Answer("Yes");
            Ui.Answer("Yes");

            Ui.Menu(app, "Bubbles", "Delete Selected Bubbles");

            // Bubble3 is renumbered to Bubble2 and keeps its place, X 4500 − 120.
            Assert.Equal(new[] { "Bubble1_S", "Bubble1_T", "Bubble2_S", "Bubble2_T" }, Ui.Names(child));
            Assert.Equal(4500 - 120, Ui.Find(child, "Bubble2_S").Coordinates.X);
            Ui.Close(app);
        }

        [Fact]
        public void AlignIsEnabledWhileTwoOrMoreObjectsAreSelected()
        {
            AppForm app = Ui.StartApp();
            ChildForm child = Ui.NewDocument(app);
            Ui.AddBubbles(app, child, 1500);
            Ui.Tool(app, "Select").PerformClick();
            // With nothing selected Align is off; one selected bubble counts as two objects, its
            // _S and _T, which is enough to enable it.
            Assert.False(Ui.MenuItem(app, "Bubbles", "Align").Enabled);

            Ui.Click(child, 1500, 3000);
            Assert.True(Ui.MenuItem(app, "Bubbles", "Align").Enabled);

            // A click on an empty spot clears the selection.
            Ui.Click(child, 9000, 9000);
            Assert.False(Ui.MenuItem(app, "Bubbles", "Align").Enabled);

            Ui.Menu(app, "Bubbles", "Select All Bubbles");
            Assert.True(Ui.MenuItem(app, "Bubbles", "Align").Enabled);

            Ui.Menu(app, "Bubbles", "Remove Bubbles From Selection");
            Assert.False(Ui.MenuItem(app, "Bubbles", "Align").Enabled);
            Ui.Close(app);
        }

        [Theory]
        [InlineData("Left", 1380, 4260)]
        [InlineData("Center", 1260, 4260)]
        [InlineData("Right", 1140, 4260)]
        [InlineData("Top", 2760, 2880)]
        [InlineData("Middle", 2760, 2760)]
        [InlineData("Bottom", 2760, 2640)]
        public void AlignMovesTheSelectedBubblesToTheFirst(string side, int x, int y)
        {
            AppForm app = Ui.StartApp();
            ChildForm child = Ui.NewDocument(app);
            // Bubble1 is 240 twips square at (1380, 2880); Bubble2 is added directly, 480 square
            // around (3000, 4500), so before aligning it sits at (2760, 4260).
            Ui.AddBubbles(app, child, 1500);
            app.bubbleFormat.fShapeWidth = app.bubbleFormat.fShapeHeight = 480;
            child.addBubble(3000, 4500, 2, 1, app.bubbleFormat);
            Ui.Menu(app, "Bubbles", "Select All Bubbles");

            // Align moves Bubble2 against Bubble1, the first: Left matches left edges, 1380;
            // Center puts its centre on 1500, 1500 − 240 = 1260; Right matches right edges, 1620 −
            // 480 = 1140; Top, Middle and Bottom do the same vertically, giving 2880, 3000 − 240 =
            // 2760 and 3120 − 480 = 2640, while the other axis stays put.
            Ui.Menu(app, "Bubbles", "Align", side);

            Assert.Equal(new System.Drawing.Point(x, y), Ui.Find(child, "Bubble2_S").Coordinates.Location);
            Assert.Equal(new System.Drawing.Point(1380, 2880), Ui.Find(child, "Bubble1_S").Coordinates.Location);
            Ui.Close(app);
        }

        [Fact]
        public void UpdateSequenceAsksThenClosesTheGapsKeepingLookAndLeaderLine()
        {
            AppForm app = Ui.StartApp();
            ChildForm child = Ui.NewDocument(app);
            Ui.AddBubbles(app, child, 1500, 3000);
            app.bubbleFormat.uFillColor = 0xFF0000FF;
            app.bubbleFormat.shape = BubbleFormat.shapesENUM.hexagon;
            // Setting the counter to 5 leaves numbers 3 and 4 unused before the hexagon bubble.
            child.currentBubbleNumber = 5;
            Ui.AddBubbles(app, child, 4500);
            // The Leader Line tool takes two clicks, on the bubble and then at the line's far end,
            // and gives the bubble a _L part.
            Ui.Tool(app, "Leader Line").PerformClick();
            Ui.Click(child, 4500, 3000);
            Ui.Click(child, 6000, 6000);
            System.Drawing.Rectangle line = Ui.Find(child, "Bubble5_L").Coordinates;
            System.Drawing.Rectangle hexagon = Ui.Find(child, "Bubble5_S").Coordinates;
            // The app's format is changed before the update so the test can see that renumbering
            // keeps each bubble's own look rather than taking the current format.
            app.bubbleFormat.uFillColor = 0xFFFFFFFF;
            app.bubbleFormat.shape = BubbleFormat.shapesENUM.circle;
            Ui.Answer("Yes");

            Ui.Menu(app, "Bubbles", "Update Sequence");

            Assert.Null(Ui.Find(child, "Bubble5_S"));
            Assert.Null(Ui.Find(child, "Bubble5_L"));
            Assert.Equal(hexagon, Ui.Find(child, "Bubble3_S").Coordinates);
            // The fill set as 0xFF0000FF reads back as 0xFFFF0000, the outer colour bytes swapped.
            Assert.Equal(0xFFFF0000u, (uint)Ui.Find(child, "Bubble3_S").AttributeByName("BackColor").Value);
            Assert.Equal("3", (string)Ui.Find(child, "Bubble3_T").AttributeByName("Text").Value);
            Assert.Equal(line, Ui.Find(child, "Bubble3_L").Coordinates);
            // After the bubble becomes number 3 the counter holds 4, the number the next bubble
            // takes.
            Assert.Equal(4u, child.currentBubbleNumber);
            Ui.Close(app);
        }

        [Fact]
        public void FindBubbleSelectsTheChosenBubblesAndOKKeepsThem()
        {
            AppForm app = Ui.StartApp();
            ChildForm child = Ui.NewDocument(app);
            Ui.AddBubbles(app, child, 1500, 3000, 4500);
            string[] whileOpen = null;
            findBubbles((list, update) =>
            {
                // List rows follow bubble numbers, so rows 0 and 2 are Bubble1 and Bubble3.
                list.SetSelected(0, true);
                list.SetSelected(2, true);
                whileOpen = Ui.Selected(child);
            }, "btnOK");

            Ui.Menu(app, "Bubbles", "Find Bubble...");

            // While the dialog is open only the chosen bubbles' _S parts are selected; OK then
            // selects their _T parts too.
            Assert.Equal(new[] { "Bubble1_S", "Bubble3_S" }, whileOpen);
            Assert.Equal(new[] { "Bubble1_S", "Bubble1_T", "Bubble3_S", "Bubble3_T" }, Ui.Selected(child));
            Ui.Close(app);
        }

        [Fact]
        public void FindBubbleDeleteWithUpdateSequenceDeletesTheChosenAndClosesTheGaps()
        {
            AppForm app = Ui.StartApp();
            ChildForm child = Ui.NewDocument(app);
            Ui.AddBubbles(app, child, 1500, 3000, 4500, 6000, 7500);
            findBubbles((list, update) =>
            {
                list.SetSelected(1, true);
                list.SetSelected(3, true);
                // Checking the update box makes the delete renumber the remaining bubbles.
                update.Checked = true;
            }, "btnDelete");

            Ui.Menu(app, "Bubbles", "Find Bubble...");

            // Deleting Bubble2 and Bubble4 of five renumbers Bubble3 to 2 and Bubble5 to 3, each
            // at its old place; the names are sorted because their order in the page list is not
            // what is tested.
            Assert.Equal(new[] { "Bubble1_S", "Bubble1_T", "Bubble2_S", "Bubble2_T", "Bubble3_S", "Bubble3_T" }, Ui.Names(child).OrderBy(n => n));
            Assert.Equal(4500 - 120, Ui.Find(child, "Bubble2_S").Coordinates.X);
            Assert.Equal(7500 - 120, Ui.Find(child, "Bubble3_S").Coordinates.X);
            Ui.Close(app);
        }

        [Fact]
        public void FindBubbleDeleteWithNothingChosenSaysSoAndCancelChangesNothing()
        {
            AppForm app = Ui.StartApp();
            ChildForm child = Ui.NewDocument(app);
            Ui.AddBubbles(app, child, 1500, 3000);
            bool told = false;
            Ui.WhenShown<FindBubbleForm>(f =>
            {
                // This message box comes from pressing Delete with no row chosen; its callback
                // runs before OK is pressed, picks a row, and uses Later to press Cancel on a
                // later timer tick, after the message box has closed.
                Ui.Answer("OK", buttons =>
                {
                    told = true;
                    Ui.Get<ListBox>(f, "listBoxItems").SetSelected(0, true);
                    Ui.Later(() => Ui.Get<Button>(f, "btnCancel").PerformClick());
                });
                Ui.Get<Button>(f, "btnDelete").PerformClick();
            });

            Ui.Menu(app, "Bubbles", "Find Bubble...");

            Assert.True(told);
            Assert.Equal(4, Ui.Names(child).Length);
            // The row picked after the message is dropped by Cancel, so nothing stays selected.
            Assert.Equal(new string[0], Ui.Selected(child));
            Ui.Close(app);
        }

        [Fact]
        public void CopyPasteSelectsBubblesAndTheNextClickPastesThemThereWithNewNumbers()
        {
            AppForm app = Ui.StartApp();
            ChildForm child = Ui.NewDocument(app);
            Ui.AddBubbles(app, child, 1500, 3000);
            Ui.Tool(app, "Copy/Paste").PerformClick();

            // The click on Bubble1 selects it and arms the paste: the state turns copyPaste and
            // the window is kept as lastActiveChild.
            Ui.Click(child, 1500, 3000);
            Assert.Equal(AppForm.bubbleActionStateENUM.copyPaste, app.bubbleActionState.state);
            Assert.Same(child, app.lastActiveChild);
            Ui.Click(child, 6000, 6000);

            // The pasted bubble takes the next free number, 3, centred within 240 twips of the
            // second click; with six objects, two bubbles plus one copy, only the clicked bubble
            // was copied.
            IacObject pasted = Ui.Find(child, "Bubble3_S");
            Assert.InRange(pasted.Coordinates.X + 120, 6000 - 240, 6000 + 240);
            Assert.InRange(pasted.Coordinates.Y + 120, 6000 - 240, 6000 + 240);
            Assert.Equal(1500 - 120, Ui.Find(child, "Bubble1_S").Coordinates.X);
            Assert.Equal(6, Ui.Names(child).Length);
            Ui.Close(app);
        }

        [Fact]
        public void CutPasteMovesBubblesIntoAnotherWindow()
        {
            AppForm app = Ui.StartApp();
            ChildForm from = Ui.NewDocument(app);
            Ui.AddBubbles(app, from, 1500, 3000);
            ChildForm to = Ui.NewDocument(app);
            Ui.AddBubbles(app, to, 1500);
            Ui.Tool(app, "Cut/Paste").PerformClick();
            Ui.Click(from, 1500, 3000);
            // The cut shows a message box, answered Yes.
            Ui.Answer("Yes");

            Ui.Click(to, 6000, 6000);

            // The source keeps one bubble, its former Bubble2 renumbered to 1 at X 3000 − 120; the
            // target gains the moved bubble as Bubble2 near the click, four objects in all.
            Assert.Equal(new[] { "Bubble1_S", "Bubble1_T" }, Ui.Names(from));
            Assert.Equal(3000 - 120, Ui.Find(from, "Bubble1_S").Coordinates.X);
            Assert.Equal(4, Ui.Names(to).Length);
            Assert.InRange(Ui.Find(to, "Bubble2_S").Coordinates.X + 120, 6000 - 240, 6000 + 240);
            Ui.Close(app);
        }
    }
}
