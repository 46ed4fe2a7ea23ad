/*
 * Drive the marker tools over a new or opened document. A tool is chosen with Ui.Tool, clicks land
 * in page coordinates through Ui.Click, and results are read back by object name. Marker n is
 * Bubblen_S for its shape, Bubblen_T for its text and Bubblen_L for its leader line. With the
 * default 240-wide shape, a marker clicked at x lies at x - 120, which most position checks use.
 * insertAfter and leaderLine bundle the insert dialog and the two clicks of a leader line.
 */
using System.Linq;
using System.Windows.Forms;
using Amyuni.PDFCreator;
using Xunit;

namespace BubbleExpert.Tests
{
    public class MarkerToolTests
    {
        /// <summary>
        /// List index 0 puts the new marker before the first, and index 1 after the first, as the
        /// insert tests show. The handler is set before the click that opens the dialog.
        /// </summary>
        static void insertAfter(int listIndex, bool updateSequence = false, string button = "btnOK")
        {
            Ui.WhenShown<InsertBubbleForm>(f =>
            {
                Ui.Get<ListBox>(f, "listBoxBubbles").SelectedIndex = listIndex;
                Ui.Get<CheckBox>(f, "checkBoxUpdateSequence").Checked = updateSequence;
                Ui.Get<Button>(f, button).PerformClick();
            });
        }

        static void leaderLine(AppForm app, ChildForm child, int fromX, int toX, int toY)
        {
            Ui.Tool(app, "Leader Line").PerformClick();
            // The first click, at height 3000 where AddBubbles places markers, picks the marker;
            // the second click sets the end of the line.
            Ui.Click(child, fromX, 3000);
            Ui.Click(child, toX, toY);
        }

        [Fact]
        public void AddPlacesTheNextMarkerInTheAppFormatAtEachClick()
        {
            AppForm app = Ui.StartApp();
            // Increment 2 numbers the markers 1, 3 and 5. Fill 0xFF112233 is written to the
            // drawing as ABGR 0xFF332211.
            app.bubbleFormat.uNumberIncrement = 2;
            app.bubbleFormat.uFillColor = 0xFF112233;
            ChildForm child = Ui.NewDocument(app);
            Ui.Tool(app, "Add").PerformClick();
            Assert.Equal("click where to add a bubble", app.toolStripTextBoxPrompt.Text);
            // A second press on Add turns the tool off again.
            Ui.Tool(app, "Add").PerformClick();
            Assert.Equal(AppForm.bubbleActionStateENUM.none, app.bubbleActionState.state);

            Ui.AddBubbles(app, child, 1500, 3000, 4500);

            Assert.Equal(new[] { "Bubble1_S", "Bubble1_T", "Bubble3_S", "Bubble3_T", "Bubble5_S", "Bubble5_T" }, Ui.Names(child));
            IacObject shape = Ui.Find(child, "Bubble3_S");
            Assert.Equal(new System.Drawing.Rectangle(3000 - 120, 3000 - 120, 240, 240), shape.Coordinates);
            Assert.Equal(0xFF332211u, (uint)shape.AttributeByName("BackColor").Value);
            Assert.Equal("3", (string)Ui.Find(child, "Bubble3_T").AttributeByName("Text").Value);
            Ui.Close(app);
        }

        [Fact]
        public void InsertTakesTheNumberAfterTheChosenMarkerAndMovesTheLaterOnesUp()
        {
            AppForm app = Ui.StartApp();
            ChildForm child = Ui.NewDocument(app);
            Ui.AddBubbles(app, child, 1500, 3000, 4500);
            leaderLine(app, child, 4500, 4500, 6000);
            Ui.Tool(app, "Insert").PerformClick();
            // Inserting after marker 1 gives the new marker number 2 at the click 1500,6000. The
            // old 2 and 3 become 3 and 4, and 3's line becomes Bubble4_L. That makes 9 names: four
            // markers of two parts plus the line.
            insertAfter(1);

            Ui.Click(child, 1500, 6000);

            Assert.Equal(6000 - 120, Ui.Find(child, "Bubble2_S").Coordinates.Y);
            Assert.Equal(3000 - 120, Ui.Find(child, "Bubble3_S").Coordinates.X);
            Assert.Equal(4500 - 120, Ui.Find(child, "Bubble4_S").Coordinates.X);
            Assert.NotNull(Ui.Find(child, "Bubble4_L"));
            Assert.Equal(9, Ui.Names(child).Length);
            // AutoRefresh must be back on once the insert is done.
            Assert.True(child.pdfCreator.Document.AutoRefresh);
            Ui.Close(app);
        }

        [Fact]
        public void InsertBeforeTheFirstMarker()
        {
            AppForm app = Ui.StartApp();
            ChildForm child = Ui.NewDocument(app);
            Ui.AddBubbles(app, child, 1500, 3000);
            Ui.Tool(app, "Insert").PerformClick();
            // Index 0 inserts before marker 1, so the new marker is 1 and the others shift to 2
            // and 3.
            insertAfter(0);

            Ui.Click(child, 1500, 6000);

            Assert.Equal(6000 - 120, Ui.Find(child, "Bubble1_S").Coordinates.Y);
            Assert.Equal(1500 - 120, Ui.Find(child, "Bubble2_S").Coordinates.X);
            Assert.Equal(3000 - 120, Ui.Find(child, "Bubble3_S").Coordinates.X);
            Ui.Close(app);
        }

        [Fact]
        public void InsertWithUpdateSequenceClosesTheGapsAfter()
        {
            AppForm app = Ui.StartApp();
            ChildForm child = Ui.NewDocument(app);
            Ui.AddBubbles(app, child, 1500, 3000);
            child.currentBubbleNumber = 5;
            Ui.AddBubbles(app, child, 4500);
            Ui.Tool(app, "Insert").PerformClick();
            // The markers are 1, 2 and 5. Inserting after the third with update sequence gives the
            // new marker 3 and renumbers 5 to 4, so no 5 remains.
            insertAfter(2, true);

            Ui.Click(child, 1500, 6000);

            Assert.Equal(6000 - 120, Ui.Find(child, "Bubble3_S").Coordinates.Y);
            Assert.Equal(4500 - 120, Ui.Find(child, "Bubble4_S").Coordinates.X);
            Assert.Null(Ui.Find(child, "Bubble5_S"));
            Ui.Close(app);
        }

        [Fact]
        public void InsertCancelledInsertsNothing()
        {
            AppForm app = Ui.StartApp();
            ChildForm child = Ui.NewDocument(app);
            Ui.AddBubbles(app, child, 1500);
            Ui.Tool(app, "Insert").PerformClick();
            // After Cancel, the click adds no marker.
            insertAfter(0, false, "btnCancel");

            Ui.Click(child, 1500, 6000);

            Assert.Equal(new[] { "Bubble1_S", "Bubble1_T" }, Ui.Names(child));
            Ui.Close(app);
        }

        [Fact]
        public void DeleteRemovesTheTopmostMarkerUnderTheClickWithItsTextAndLine()
        {
            AppForm app = Ui.StartApp();
            ChildForm child = Ui.NewDocument(app);
            // The shapes at 1500 and 1600 overlap from 1480 to 1620. The line starts at 1700,
            // which is inside marker 2 only. The delete click at 1550 hits both and removes marker
            // 2, the one drawn last, with its text and line.
            Ui.AddBubbles(app, child, 1500, 1600);
            leaderLine(app, child, 1700, 4500, 4500);
            Ui.Key(child, Keys.Escape);
            Ui.Tool(app, "Delete").PerformClick();

            Ui.Click(child, 1550, 3000);

            Assert.Equal(new[] { "Bubble1_S", "Bubble1_T" }, Ui.Names(child));
            Ui.Close(app);
        }

        [Fact]
        public void LeaderLineRunsFromTheMarkerEdgeToTheClickAndTheToolGoesOn()
        {
            AppForm app = Ui.StartApp();
            ChildForm child = Ui.NewDocument(app);
            Ui.AddBubbles(app, child, 1500, 4500);

            leaderLine(app, child, 1500, 3000, 3000);
            Ui.Click(child, 4500, 3000);
            Ui.Click(child, 6000, 3000);

            IacObject line = Ui.Find(child, "Bubble1_L");
            Assert.Equal(IacObjectType.actObjectTypeArrow, (IacObjectType)line.AttributeByName("ObjectType").Value);
            // Marker 1 spans 1380 to 1620, so the arrow starts at its right edge, 1620, and is
            // 1380 long to x 3000. Marker 2's arrow runs from 4620 to 6000.
            Assert.Equal(new System.Drawing.Rectangle(1620, 3000, 1380, 0), line.Coordinates);
            Assert.Equal(new System.Drawing.Rectangle(4620, 3000, 1380, 0), Ui.Find(child, "Bubble2_L").Coordinates);
            Assert.Equal(AppForm.bubbleActionStateENUM.leaderline1, app.bubbleActionState.state);
            Assert.True(app.toolStripButtonBubbleLeaderLine.Checked);

            // Clicks away from any marker add no line, which leaves two markers of two parts and
            // two lines: 6 names.
            Ui.Click(child, 9000, 9000);
            Ui.Click(child, 9000, 6000);

            Assert.Equal(6, Ui.Names(child).Length);
            Ui.Close(app);
        }

        [Fact]
        public void SelectTakesTheMarkerUnderTheClickWithAllItsParts()
        {
            AppForm app = Ui.StartApp();
            ChildForm child = Ui.NewDocument(app);
            Ui.AddBubbles(app, child, 1500, 4500);
            leaderLine(app, child, 1500, 3000, 6000);
            Ui.Key(child, Keys.Escape);
            Ui.Tool(app, "Select").PerformClick();

            Ui.Click(child, 1500, 3000);

            // A click on the shape selects its text and its leader line as well.
            Assert.Equal(new[] { "Bubble1_S", "Bubble1_T", "Bubble1_L" }, Ui.Selected(child));
            Ui.Close(app);
        }

        [Fact]
        public void SelectOverOverlappingMarkersAsksAllOrTop()
        {
            AppForm app = Ui.StartApp();
            ChildForm child = Ui.NewDocument(app);
            Ui.AddBubbles(app, child, 1500, 1550);
            Ui.Tool(app, "Select").PerformClick();
            string[] buttons = null;
            Ui.Answer("Top", seen => buttons = seen);

            // 1520 lies inside both marker 1 (1380 to 1620) and marker 2 (1430 to 1670), so the
            // app asks All or Top. Top selects marker 2 only.
            Ui.Click(child, 1520, 3000);

            Assert.Equal(new[] { "All", "Top" }, buttons);
            Assert.Equal(new[] { "Bubble2_S", "Bubble2_T" }, Ui.Selected(child));
            Ui.Close(app);
        }

        [Fact]
        public void EscClearsTheSelectionAndTheTool()
        {
            AppForm app = Ui.StartApp();
            ChildForm child = Ui.NewDocument(app);
            Ui.AddBubbles(app, child, 1500);
            Ui.Tool(app, "Select").PerformClick();
            Ui.Click(child, 1500, 3000);

            Ui.Key(child, Keys.Escape);

            Assert.Empty(Ui.Selected(child));
            Assert.Equal(AppForm.bubbleActionStateENUM.none, app.bubbleActionState.state);
            Assert.False(Ui.Tool(app, "Select").Checked);
            Ui.Close(app);
        }

        [Fact]
        public void DeleteKeyAsksThenDeletesTheSelectedMarkersAndObjects()
        {
            AppForm app = Ui.StartApp();
            ChildForm child = Ui.NewDocument(app);
            Ui.AddBubbles(app, child, 1500, 3000);
            // The NON_BUBBLE_NAME prefix marks the rectangle as a non-marker object.
            IacObject o = child.pdfCreator.Document.CurrentPage.CreateObject(IacObjectType.actObjectTypeRectangle, ChildForm.NON_BUBBLE_NAME + "-0-rectangle");
            Ui.Tool(app, "Select").PerformClick();
            Ui.Click(child, 1500, 3000);
            o.Selected = true;
            // Three Yes answers are queued for the prompts that the Delete key raises.
            Ui.Answer("Yes");
            Ui.Answer("Yes");
            Ui.Answer("Yes");

            Ui.Key(child, Keys.Delete);

            Assert.Equal(new[] { "Bubble1_S", "Bubble1_T" }, Ui.Names(child));
            // Marker 1 and the rectangle are deleted, and the marker at 3000 is renumbered to 1.
            Assert.Equal(3000 - 120, Ui.Find(child, "Bubble1_S").Coordinates.X);
            Ui.Close(app);
        }

        [Fact]
        public void ArrowKeysNudgeTheSelectionOnADocumentOfSeveralPages()
        {
            AppForm app = Ui.StartApp();
            ChildForm child = Ui.Open(app, Ui.TwoPagePdf("nudge.pdf"));
            Ui.AddBubbles(app, child, 1500);
            Ui.Tool(app, "Select").PerformClick();
            Ui.Click(child, 1500, 3000);

            Ui.Key(child, Keys.Right);
            Ui.Key(child, Keys.Up);

            // Right adds 12 to X and Up takes 12 from Y: 1380 + 12 = 1392 and 2880 - 12 = 2868.
            Assert.Equal(new System.Drawing.Point(1500 - 120 + 12, 3000 - 120 - 12), Ui.Find(child, "Bubble1_S").Coordinates.Location);
            Ui.Close(app);
        }

        [Fact]
        public void TheMousePositionShowsInTheXAndYBoxes()
        {
            AppForm app = Ui.StartApp();
            ChildForm child = Ui.NewDocument(app);

            Ui.Move(child, 1500, 3000);

            // The boxes show page coordinates, the same units that Ui.Move was given.
            Assert.Equal("1500", Ui.Get<TextBox>(child, "textBoxMouseX").Text);
            Assert.Equal("3000", Ui.Get<TextBox>(child, "textBoxMouseY").Text);
            Ui.Close(app);
        }

        [Fact]
        public void PastedDuplicatesTakeTheNextFreeNumbers()
        {
            AppForm app = Ui.StartApp();
            ChildForm child = Ui.NewDocument(app);
            Ui.AddBubbles(app, child, 1500, 3000);
            Ui.Find(child, "Bubble1_S").Selected = true;
            Ui.Find(child, "Bubble1_T").Selected = true;
            child.pdfCreator.DoCommandTool(IacCommandTool.actXCommandToolClipboardCopy);
            child.pdfCreator.DoCommandTool(IacCommandTool.actXCommandToolClipboardPaste);
            // The paste copies the names with a suffix, so Bubble1_S1 exists before any
            // renumbering.
            Assert.NotNull(Ui.Find(child, "Bubble1_S1"));

            // updateBubbleDuplicates gives the pasted pair the next free number, 3, rewrites its
            // text to "3" and moves the counter on to 4.
            child.updateBubbleDuplicates();

            Assert.Equal(new[] { "Bubble1_S", "Bubble1_T", "Bubble2_S", "Bubble2_T", "Bubble3_S", "Bubble3_T" }, Ui.Names(child).OrderBy(n => n).ToArray());
            Assert.Equal("3", (string)Ui.Find(child, "Bubble3_T").AttributeByName("Text").Value);
            Assert.Equal(4u, child.currentBubbleNumber);
            Ui.Close(app);
        }
    }
}
