/*
 * Exercises the Sub Bubble tool on a bubble numbered 4: a click on the bubble opens the sub bubble
 * dialog, and the letter or number chosen there is added to the bubble's label. Each test sets up
 * its dialog answer with answer() before the click, then reads Bubble4_T's text. A test that
 * clicks again first re-arms the tool's state with setBubbleActionState.
 */
using System;
using System.Windows.Forms;
using Xunit;

namespace BubbleExpert.Tests
{
    public class SubBubbleTests
    {
        /// <summary>
        /// Sets the counter so that the one bubble added at 1500 is Bubble4, then selects the Sub
        /// Bubble tool.
        /// </summary>
        static ChildForm bubbleFour(AppForm app)
        {
            ChildForm child = Ui.NewDocument(app);
            child.currentBubbleNumber = 4;
            Ui.AddBubbles(app, child, 1500);
            Ui.Tool(app, "Sub Bubble").PerformClick();
            return child;
        }

        static string label(ChildForm child)
        {
            return (string)Ui.Find(child, "Bubble4_T").AttributeByName("Text").Value;
        }

        /// <summary>
        /// Answers the sub bubble dialog, and counts any further one that opens for the same click.
        /// </summary>
        static int[] answer(Action<frmSubBubble> choose)
        {
            // The count is kept in a one-element array so the dialog callbacks, which run later on
            // timer ticks, update what the caller holds.
            int[] opened = { 0 };
            Ui.WhenShown<frmSubBubble>(f =>
            {
                opened[0]++;
                // A second watcher counts and closes any further dialog, so a doubled dialog shows
                // in the count instead of blocking the test.
                Ui.WhenShown<frmSubBubble>(again => { opened[0]++; again.Close(); });
                choose(f);
            });
            return opened;
        }

        [Fact]
        public void ALetterOnBubbleFourGivesFourA()
        {
            AppForm app = Ui.StartApp();
            ChildForm child = bubbleFour(app);
            bool shown = false;
            int[] opened = answer(f =>
            {
                shown = Ui.Get<TextBox>(f, "textBoxBubbleStartLetter").Visible && Ui.Get<Button>(f, "btnResetStartLetter").Visible;
                // With the start letter reset, the label gains a, making 4a.
                Ui.Get<Button>(f, "btnResetStartLetter").PerformClick();
                Ui.Get<Button>(f, "btnAddSubBubble").PerformClick();
            });

            Ui.Click(child, 1500, 3000);

            Assert.True(shown);
            Assert.Equal("4a", label(child));
            Assert.Equal(1, opened[0]);
            Ui.Close(app);
        }

        [Fact]
        public void ANumberOnBubbleFourGivesFourPointOne()
        {
            AppForm app = Ui.StartApp();
            ChildForm child = bubbleFour(app);
            bool letterHidden = false;
            answer(f =>
            {
                // Choosing the number radio hides the letter box; with 1 in the number box the
                // label becomes 4.1.
                Ui.Get<RadioButton>(f, "radioSubNumber").PerformClick();
                letterHidden = !Ui.Get<TextBox>(f, "textBoxBubbleStartLetter").Visible && Ui.Get<Button>(f, "btnResetStartNumber").Visible;
                Ui.Get<TextBox>(f, "textBoxBubbleStartNumber").Text = "1";
                Ui.Get<Button>(f, "btnAddSubBubble").PerformClick();
            });

            Ui.Click(child, 1500, 3000);

            Assert.True(letterHidden);
            Assert.Equal("4.1", label(child));
            Ui.Close(app);
        }

        [Fact]
        public void AnEmptyBoxOrCancelLeavesTheLabelAndNoBubbleOpensNothing()
        {
            AppForm app = Ui.StartApp();
            ChildForm child = bubbleFour(app);
            // Adding with the letter box left empty leaves the label at 4.
            answer(f => Ui.Get<Button>(f, "btnAddSubBubble").PerformClick());
            Ui.Click(child, 1500, 3000);
            Assert.Equal("4", label(child));

            app.setBubbleActionState(AppForm.bubbleActionStateENUM.addSub);
            answer(f =>
            {
                Ui.Get<TextBox>(f, "textBoxBubbleStartLetter").Text = "a";
                f.Close();
            });
            Ui.Click(child, 1500, 3000);
            Assert.Equal("4", label(child));

            app.setBubbleActionState(AppForm.bubbleActionStateENUM.addSub);
            int[] opened = answer(f => f.Close());
            // A click on an empty spot opens no dialog, so the count stays 0; the watcher left
            // waiting is disposed by StartApp at the next test's start.
            Ui.Click(child, 9000, 9000);
            Assert.Equal(0, opened[0]);
            Ui.Close(app);
        }

        [Fact]
        public void TheLetterBoxTakesOneLowerCaseLetterAndTheNumberBoxDigits()
        {
            AppForm app = Ui.StartApp();
            ChildForm child = bubbleFour(app);
            bool[] refused = null;
            string folded = null;
            answer(f =>
            {
                // An upper-case B is handled by the box itself, which is why it counts as refused,
                // yet the box then holds b.
                bool upper = Ui.KeyRefused(f, "textBoxBubbleStartLetter", 'B');
                folded = Ui.Get<TextBox>(f, "textBoxBubbleStartLetter").Text;
                // Once the box holds a letter, a second one, c, is refused; the number box takes 7
                // and refuses x.
                refused = new[]
                {
                    upper,
                    Ui.KeyRefused(f, "textBoxBubbleStartLetter", 'c'),
                    Ui.KeyRefused(f, "textBoxBubbleStartNumber", '7'),
                    Ui.KeyRefused(f, "textBoxBubbleStartNumber", 'x'),
                };
                // Emptied again, the letter box still refuses a digit.
                Ui.Get<TextBox>(f, "textBoxBubbleStartLetter").Text = "";
                Assert.True(Ui.KeyRefused(f, "textBoxBubbleStartLetter", '3'));
                f.Close();
            });

            Ui.Click(child, 1500, 3000);

            Assert.Equal("b", folded);
            Assert.Equal(new[] { true, true, false, true }, refused);
            Ui.Close(app);
        }
    }
}
