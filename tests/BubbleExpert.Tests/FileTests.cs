/*
 * Drive the document windows through the file commands. Each test starts the app with Ui.StartApp,
 * creates or opens a ChildForm and adds markers with Ui.AddBubbles. It then checks object names,
 * coordinates, the Modified flag and the files on disk. Answers to message boxes and file dialogs
 * are queued through Ui.Answer and Ui.ChooseFile before the command that raises them, and each
 * test ends with Ui.Close.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace BubbleExpert.Tests
{
    public class FileTests
    {
        [Fact]
        public void NewOpensABlankOnePageDocumentWindow()
        {
            AppForm app = Ui.StartApp();
            ChildForm child = Ui.NewDocument(app);

            Assert.Single(app.MdiChildren);
            Assert.Equal(1, child.pdfCreator.Document.PageCount);
            Assert.Empty(Ui.Names(child));
            Ui.Close(app);
        }

        [Fact]
        public void OpenLocksTheDrawingAndNumbersOnFromTheHighestBubble()
        {
            string path = Ui.TempFile("drawing.be");
            AppForm app = Ui.StartApp();
            ChildForm child = Ui.NewDocument(app);
            // Line1 is a non-marker object, so after reopening it is expected to be locked while
            // the marker shape Bubble1_S stays unlocked.
            child.pdfCreator.Document.CurrentPage.CreateObject(Amyuni.PDFCreator.IacObjectType.actObjectTypeLine, "Line1");
            Ui.AddBubbles(app, child, 1500, 3000);
            Assert.True(child.Save(path));
            child.closeChild();

            child = Ui.Open(app, path);

            Assert.Equal(path, child.Text);
            Assert.Equal(path, child.m_filename);
            Assert.True((bool)child.pdfCreator.Document.ObjectByName("Line1").AttributeByName("Locked").Value);
            Assert.False((bool)child.pdfCreator.Document.ObjectByName("Bubble1_S").AttributeByName("Locked").Value);
            // Markers 1 and 2 exist after reopening, so the next number is 3, one past the highest
            // found in the file.
            Assert.Equal(3u, child.currentBubbleNumber);
            Assert.Equal("2 bubbles, 3 other objects", app.toolStripTextBoxPrompt.Text);
            Ui.Close(app);
        }

        [Fact]
        public void AFileThatCannotBeOpenedGivesItsMessageAndNoWindow()
        {
            AppForm app = Ui.StartApp();
            string[] seen = null;
            // seen is only set when a message box is answered, so the NotNull below shows that the
            // failure was reported to the user.
            Ui.Answer("OK", buttons => seen = buttons);

            // The folder does not exist, so OpenFile returns null and no child window is added.
            Assert.Null(app.OpenFile(Path.Combine(Ui.Folder, "no such folder", "plan.pdf")));

            Assert.NotNull(seen);
            Assert.Empty(app.MdiChildren);
            Ui.Close(app);
        }

        [Fact]
        public void SaveWritesADrawingAsBeAndItOpensAgainWithTheSameMarkersOnTheSamePages()
        {
            string pdf = Ui.TwoPagePdf("plan.pdf");
            string be = Ui.TempFile("plan.be");
            AppForm app = Ui.StartApp();
            ChildForm child = Ui.Open(app, pdf);
            Assert.Equal(2, child.pdfCreator.Document.PageCount);
            // The marker at 1500 goes on page 1. PageDown moves to page 2, and the marker at 4500
            // there takes number 2, so numbering runs across pages.
            Ui.AddBubbles(app, child, 1500);
            Ui.Key(child, Keys.PageDown);
            Ui.AddBubbles(app, child, 4500);

            // Saving a document opened from plan.pdf is expected to write plan.be, which is the
            // file opened next.
            Ui.Menu(app, "File", "Save");
            child.closeChild();
            child = Ui.Open(app, be);

            Assert.Equal(new[] { "Bubble1_S", "Bubble1_T" }, Ui.Names(child, 1));
            Assert.Equal(new[] { "Bubble2_S", "Bubble2_T" }, Ui.Names(child, 2));
            // The shape is 240 wide and centred on the click, so its X is 4500 - 120 = 4380.
            Assert.Equal(4500 - 120, child.pdfCreator.Document.ObjectByName("Bubble2_S").Coordinates.X);
            Assert.Equal("2", (string)child.pdfCreator.Document.ObjectByName("Bubble2_T").AttributeByName("Text").Value);
            Assert.Equal(1f, (float)child.pdfCreator.Document.ObjectByName("Bubble2_S").AttributeByName("StrokeWidth").Value);
            Assert.False(child.pdfCreator.Document.Modified);
            Ui.Close(app);
        }

        [Fact]
        public void SaveOfANewDocumentAsksForAName()
        {
            string be = Ui.TempFile("new.be");
            AppForm app = Ui.StartApp();
            ChildForm child = Ui.NewDocument(app);
            Ui.AddBubbles(app, child, 1500);
            // The file dialog answer is queued before Save because a document that was never saved
            // has no name to save under.
            Ui.ChooseFile(be);

            Ui.Menu(app, "File", "Save");

            Assert.Equal(be, child.Text);
            Assert.False(child.pdfCreator.Document.Modified);
            Assert.True(new FileInfo(be).Length > 0);
            Ui.Close(app);
        }

        [Theory]
        [InlineData("Save As BE...", "copy.be")]
        [InlineData("Save As PDF...", "copy.pdf")]
        public void SaveAsWritesTheChosenFile(string command, string name)
        {
            string path = Ui.TempFile(name);
            AppForm app = Ui.StartApp();
            ChildForm child = Ui.NewDocument(app);
            Ui.AddBubbles(app, child, 1500);
            Ui.ChooseFile(path);

            Ui.Menu(app, "File", command);

            // After Save As, the window's file name follows the chosen file. Reopening that file
            // shows the marker kept in both the BE and the PDF form.
            Assert.Equal(path, child.m_filename);
            child.closeChild();
            Assert.Equal(new[] { "Bubble1_S", "Bubble1_T" }, Ui.Names(Ui.Open(app, path)));
            Ui.Close(app);
        }

        [Fact]
        public void CloseAsksToSaveAChangedDocumentCancelKeepsItAndYesSavesIt()
        {
            string path = Ui.TempFile("close.be");
            AppForm app = Ui.StartApp();
            ChildForm child = Ui.NewDocument(app);
            child.pdfCreator.Document.CurrentPage.CreateObject(Amyuni.PDFCreator.IacObjectType.actObjectTypeLine, "Line1");
            child.Save(path);
            child.closeChild();
            child = Ui.Open(app, path);
            Ui.AddBubbles(app, child, 1500);
            // Cancel at the save prompt must keep the window open, its changes and the lock on
            // Line1.
            Ui.Answer("Cancel");

            Ui.Menu(app, "File", "Close");

            Assert.Same(child, app.ActiveMdiChild);
            Assert.True(child.pdfCreator.Document.Modified);
            Assert.True((bool)Ui.Find(child, "Line1").AttributeByName("Locked").Value);
            long saved = new FileInfo(path).Length;
            Ui.Menu(app, "File", "Save");
            // The file grows because the saved copy now holds the added marker.
            Assert.True(new FileInfo(path).Length > saved);
            Ui.AddBubbles(app, child, 3000);
            // Yes saves before closing, so the reopened file lists Line1 and both markers in that
            // order.
            Ui.Answer("Yes");

            Ui.Menu(app, "File", "Close");

            Assert.Empty(app.MdiChildren);
            Assert.Equal(new[] { "Line1", "Bubble1_S", "Bubble1_T", "Bubble2_S", "Bubble2_T" }, Ui.Names(Ui.Open(app, path)));
            Ui.Close(app);
        }

        [Fact]
        public void ExitAsksForEveryChangedWindowAndCloses()
        {
            AppForm app = Ui.StartApp();
            Ui.AddBubbles(app, Ui.NewDocument(app), 1500);
            Ui.AddBubbles(app, Ui.NewDocument(app), 1500);
            int asked = 0;
            // Cancel answers the first prompt, which stops the exit. The "No" queued inside its
            // callback is therefore still waiting, so asked stays at 1 and both windows remain.
            Ui.Answer("Cancel", buttons => { asked++; Ui.Answer("No", more => asked++); });

            Ui.Menu(app, "File", "Exit");

            Assert.Equal(1, asked);
            Assert.Equal(2, app.MdiChildren.Length);
            Assert.True(app.Visible);
            Ui.Answer("No", buttons => asked++);

            // The second Exit asks once per changed window. The "No" left over from the callback
            // and the one queued just above each add 1, giving 3.
            Ui.Menu(app, "File", "Exit");

            Assert.Equal(3, asked);
            Assert.True(app.IsDisposed || !app.Visible);
        }
    }
}
