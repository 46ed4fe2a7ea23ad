/*
 * Exercise the bubble format dialog and the BubbleFormat values it edits. The format helper hooks
 * the dialog with Ui.WhenShown, lets the test edit its controls, then presses OK (btnChange) or
 * Cancel. The assertions then read app.bubbleFormat or the markers drawn afterwards. Colour, size
 * and width boxes are committed by raising OnLeave through type, while the start number and
 * increment are set through Text alone. Other tests check Copy and equality on BubbleFormat and
 * ChildForm's ARGB to ABGR conversion.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace BubbleExpert.Tests
{
    public class FormatTests
    {
        /// <summary>
        /// Format... with edit done in the dialog, then OK (btnChange) or Cancel.
        /// </summary>
        static void format(AppForm app, Action<BubbleFormatForm> edit, string button = "btnChange")
        {
            // The handler is set up before the menu command so that it is in place when the dialog
            // opens. It runs the edit and then clicks the given button.
            Ui.WhenShown<BubbleFormatForm>(f =>
            {
                edit(f);
                Ui.Get<Button>(f, button).PerformClick();
            });
            Ui.Menu(app, "Bubbles", "Format...");
        }

        static void type(BubbleFormatForm f, string box, string text)
        {
            TextBox textBox = Ui.Get<TextBox>(f, box);
            textBox.Text = text;
            // Setting Text does not raise Leave, and these boxes are taken and checked when focus
            // leaves, so type raises OnLeave itself.
            Ui.Raise(textBox, "OnLeave", EventArgs.Empty);
        }

        [Fact]
        public void OKWithChangeFutureBubblesAppliesToNewBubblesOnly()
        {
            AppForm app = Ui.StartApp();
            ChildForm child = Ui.NewDocument(app);
            Ui.AddBubbles(app, child, 1500);

            format(app, f => type(f, "textBoxBubbleShapeWidth", "480"));
            Ui.AddBubbles(app, child, 4500);

            // The default shape keeps height equal to width, so typing a width of 480 also shows
            // in fShapeHeight. Marker 1, drawn before the change, keeps its 240; marker 2, drawn
            // after, is 480 high.
            Assert.Equal(480f, app.bubbleFormat.fShapeHeight);
            Assert.Equal(240, Ui.Find(child, "Bubble1_S").Coordinates.Width);
            Assert.Equal(480, Ui.Find(child, "Bubble2_S").Coordinates.Height);
            Ui.Close(app);
        }

        [Fact]
        public void OKWithChangeAllBubblesRedrawsEveryBubbleKeepingItsNumber()
        {
            AppForm app = Ui.StartApp();
            ChildForm child = Ui.NewDocument(app);
            Ui.AddBubbles(app, child, 1500, 3000);
            Ui.Tool(app, "Leader Line").PerformClick();
            // The click at 3000,3000 lands on marker 2, so the leader line is named Bubble2_L.
            Ui.Click(child, 3000, 3000);
            Ui.Click(child, 6000, 6000);
            app.setBubbleActionStateNone();

            format(app, f =>
            {
                type(f, "textBoxBubbleFillColor", "FF0000FF");
                Ui.Get<RadioButton>(f, "radioBtnBubbleChangeAll").Checked = true;
            });

            // The sorted names show that numbers and the leader line survive the redraw, and the X
            // checks show that positions stay centred on the original clicks.
            Assert.Equal(new[] { "Bubble1_S", "Bubble1_T", "Bubble2_L", "Bubble2_S", "Bubble2_T" }, Ui.Names(child).OrderBy(n => n));
            Assert.Equal(1500 - 120, Ui.Find(child, "Bubble1_S").Coordinates.X);
            Assert.Equal(3000 - 120, Ui.Find(child, "Bubble2_S").Coordinates.X);
            // FF0000FF, typed as ARGB (alpha FF, blue FF), is written to the drawing as ABGR, so
            // the attribute reads 0xFFFF0000.
            Assert.Equal(0xFFFF0000u, (uint)Ui.Find(child, "Bubble1_S").AttributeByName("BackColor").Value);
            Assert.Equal(0xFFFF0000u, (uint)Ui.Find(child, "Bubble2_S").AttributeByName("BackColor").Value);
            Ui.Close(app);
        }

        [Fact]
        public void CancelLeavesTheFormatAsItWas()
        {
            AppForm app = Ui.StartApp();
            DialogResult closedBy = DialogResult.None;
            // This answer is for a message box raised while the dialog is open.
            Ui.Answer("OK");

            format(app, f =>
            {
                type(f, "textBoxBubbleShapeWidth", "480");
                type(f, "textBoxBubbleStrokeColor", "FFFF0000");
                Ui.Get<TextBox>(f, "textBoxBubbleNumberIncrement").Text = "70000";
                // closedBy keeps only the first result the form closes with. It coming out Cancel
                // shows that btnChange, with an increment of 70000, did not close the dialog, and
                // the helper's later btnCancel did.
                f.FormClosing += (sender, e) => { if (closedBy == DialogResult.None) closedBy = f.DialogResult; };
                Ui.Get<Button>(f, "btnChange").PerformClick();
            }, "btnCancel");

            Assert.Equal(DialogResult.Cancel, closedBy);
            // None of the typed values reach app.bubbleFormat: the width stays 240 and the stroke
            // colour stays opaque black.
            Assert.Equal(240f, app.bubbleFormat.fShapeWidth);
            Assert.Equal(0xFF000000u, app.bubbleFormat.uStrokeColor);
            Ui.Close(app);
        }

        [Fact]
        public void TheColourButtonsOpenThePickerAndItsCustomColoursAreKeptBetweenRuns()
        {
            AppForm app = Ui.StartApp();
            bool picked = false;
            format(app, f =>
            {
                // The picker's OK is queued before the colour button is pressed, and picked shows
                // that the picker came up.
                Ui.PressInDialog("OK", picker => picked = true);
                Ui.Get<Button>(f, "btnBubbleStrokeColorLL").PerformClick();
            });
            Assert.True(picked);
            Assert.NotNull(app.bubbleFormat.customColors);
            // The width is changed directly just before Close. A fresh AppForm reading 300 and the
            // same custom colours shows that both are stored at close and loaded at start.
            app.bubbleFormat.fShapeWidth = 300;
            app.Close();

            AppForm restarted = new AppForm();

            Assert.Equal(app.bubbleFormat.customColors, restarted.bubbleFormat.customColors);
            Assert.Equal(300f, restarted.bubbleFormat.fShapeWidth);
            restarted.Dispose();
        }

        [Fact]
        public void AColourBoxWithFewerThanEightDigitsIsRefused()
        {
            AppForm app = Ui.StartApp();
            string text = null;
            Ui.Answer("OK");

            format(app, f =>
            {
                // FF00 has only four digits, so on leave the box falls back to the previous stroke
                // colour FF000000, and the format keeps 0xFF000000.
                type(f, "textBoxBubbleStrokeColor", "FF00");
                text = Ui.Get<TextBox>(f, "textBoxBubbleStrokeColor").Text;
            });

            Assert.Equal("FF000000", text);
            Assert.Equal(0xFF000000u, app.bubbleFormat.uStrokeColor);
            Ui.Close(app);
        }

        [Fact]
        public void TheSliderSetsTheFillAlpha()
        {
            AppForm app = Ui.StartApp();
            string text = null;

            format(app, f =>
            {
                TrackBar slider = Ui.Get<TrackBar>(f, "sliderBubbleFillTransparency");
                // A slider value of 10 becomes alpha 0x0A in the top byte. The low six digits keep
                // the existing fill colour, giving 0AFFFFFF.
                slider.Value = 10;
                Ui.Raise(slider, "OnScroll", EventArgs.Empty);
                text = Ui.Get<TextBox>(f, "textBoxBubbleFillColor").Text;
            });

            Assert.Equal("0AFFFFFF", text);
            Assert.Equal(0x0AFFFFFFu, app.bubbleFormat.uFillColor);
            Ui.Close(app);
        }

        [Fact]
        public void RegularShapesKeepTheHeightEqualToTheWidth()
        {
            AppForm app = Ui.StartApp();
            bool triangleLocked = false, ellipseLocked = true;

            format(app, f =>
            {
                // Ellipse leaves the height box editable. Triangle makes it read-only and ties it
                // to the width, so typing 300 for the width gives a height of 300, replacing the
                // 100 typed while ellipse was chosen.
                Ui.Get<RadioButton>(f, "radioBtnBubbleShapeEllipse").PerformClick();
                ellipseLocked = Ui.Get<TextBox>(f, "textBoxBubbleShapeHeight").ReadOnly;
                type(f, "textBoxBubbleShapeHeight", "100");
                Ui.Get<RadioButton>(f, "radioBtnBubbleShapeTriangle").PerformClick();
                triangleLocked = Ui.Get<TextBox>(f, "textBoxBubbleShapeHeight").ReadOnly;
                type(f, "textBoxBubbleShapeWidth", "300");
            });

            Assert.False(ellipseLocked);
            Assert.True(triangleLocked);
            Assert.Equal(BubbleFormat.shapesENUM.triangle, app.bubbleFormat.shape);
            Assert.Equal(300f, app.bubbleFormat.fShapeHeight);
            Ui.Close(app);
        }

        [Fact]
        public void ANewStartNumberAndIncrementApplyToTheNextBubble()
        {
            AppForm app = Ui.StartApp();
            ChildForm child = Ui.NewDocument(app);

            format(app, f =>
            {
                // With start 10 and increment 5, the first two markers are numbered 10 and 15.
                Ui.Get<TextBox>(f, "textBoxBubbleStartNumber").Text = "10";
                Ui.Get<TextBox>(f, "textBoxBubbleNumberIncrement").Text = "5";
            });
            Ui.AddBubbles(app, child, 1500, 3000);

            Assert.Equal(new[] { "Bubble10_S", "Bubble10_T", "Bubble15_S", "Bubble15_T" }, Ui.Names(child));
            Ui.Close(app);
        }

        [Fact]
        public void BChangedTellsWhetherOKChangedTheFormat()
        {
            AppForm app = Ui.StartApp();
            BubbleFormatForm dialog = null;
            // The first call sets the width to 210 so that the later dialogs start from a known
            // format. Pressing OK with no edit leaves bChanged false; a stroke width of 2 sets it.
            format(app, f => type(f, "textBoxBubbleShapeWidth", "210"));

            format(app, f => dialog = f);
            Assert.False(dialog.bChanged);

            format(app, f => { dialog = f; type(f, "textBoxBubbleStrokeWidth", "2"); });
            Assert.True(dialog.bChanged);
            Ui.Close(app);
        }

        [Fact]
        public void TheKeyValidatorsRefuseWhatTheBoxCannotHold()
        {
            AppForm app = Ui.StartApp();
            bool[] refused = null;

            format(app, f =>
            {
                // Expected results in order: A is refused in the stroke colour box, which already
                // holds eight digits. A decimal point is taken in the stroke width and a digit in
                // the start number. Backspace is taken even in the full colour box. G is refused
                // as not hexadecimal, x is refused in the shape width, and a decimal point is
                // refused in the increment.
                refused = new[]
                {
                    Ui.KeyRefused(f, "textBoxBubbleStrokeColor", 'A'),
                    Ui.KeyRefused(f, "textBoxBubbleStrokeWidth", '.'),
                    Ui.KeyRefused(f, "textBoxBubbleStartNumber", '7'),
                    Ui.KeyRefused(f, "textBoxBubbleStrokeColor", '\b'),
                    Ui.KeyRefused(f, "textBoxBubbleStrokeColor", 'G'),
                    Ui.KeyRefused(f, "textBoxBubbleShapeWidth", 'x'),
                    Ui.KeyRefused(f, "textBoxBubbleNumberIncrement", '.'),
                };
                // Cutting the fill colour to two digits leaves room, and a lowercase f is then
                // accepted. So A is refused for the full box, not for being a hex letter.
                Ui.Get<TextBox>(f, "textBoxBubbleFillColor").Text = "12";
                Assert.False(Ui.KeyRefused(f, "textBoxBubbleFillColor", 'f'));
            });

            Assert.Equal(new[] { true, false, false, false, true, true, true }, refused);
            Ui.Close(app);
        }

        [Fact]
        public void CopyTakesEveryFieldAndEqualityComparesTheListedOnes()
        {
            BubbleFormat from = new BubbleFormat { fShapeWidth = 300, cStartLetter = 'x', bSubBubble = true, uFillColorShape = 1, uFillStyleShape = 2, customColors = new[] { 1, 2 } };
            BubbleFormat to = new BubbleFormat();

            BubbleFormat.Copy(from, to);

            Assert.Equal(300f, to.fShapeWidth);
            Assert.Equal('x', to.cStartLetter);
            // Copy shares the customColors array rather than copying its contents.
            Assert.Same(from.customColors, to.customColors);
            Assert.True(to.bSubBubble);
            Assert.Equal(1u, to.uFillColorShape);
            Assert.Equal(2u, to.uFillStyleShape);
            Assert.True(from == to && from.Equals(to) && !(from != to));
            // == and != handle null on either side without throwing.
            Assert.True(from != null && !(from == null) && (BubbleFormat)null == null);
            to.cStartLetter = 'y';
            // cStartLetter is not among the compared fields, so changing it keeps from == to.
            Assert.True(from == to);
            to.customColors = new[] { 1, 2 };
            // customColors is compared by reference: a new array with equal contents makes the
            // formats unequal.
            Assert.True(from != to && !from.Equals(to));
            Assert.False(from.Equals(null));
        }

        [Fact]
        public void ColoursAreWrittenAsABGRAndReadBackAsARGB()
        {
            AppForm app = Ui.StartApp();
            ChildForm child = Ui.NewDocument(app);

            // UintToABGR swaps the red and blue bytes and keeps alpha, so 0xFF112233 becomes
            // 0xFF332211.
            Assert.Equal(0xFF332211u, child.UintToABGR(0xFF112233));
            Assert.Equal(System.Drawing.Color.FromArgb(0x80, 0x11, 0x22, 0x33), child.UintToColor(0x80112233));
            app.bubbleFormat.uStrokeColor = 0x80112233;
            Ui.AddBubbles(app, child, 1500);
            child.currentBubbleNumber = 5;
            Ui.AddBubbles(app, child, 3000);
            app.bubbleFormat.uStrokeColor = 0xFF000000;
            // The counter set to 5 made the second marker Bubble5. updateBubbleSequence renumbers
            // it to 2, but its stroke stays 0x80332211, the colour it was drawn with, not the
            // later 0xFF000000.
            child.updateBubbleSequence(false);

            Assert.Equal(0x80332211u, (uint)Ui.Find(child, "Bubble2_S").AttributeByName("StrokeColor").Value);
            Ui.Close(app);
        }
    }
}
