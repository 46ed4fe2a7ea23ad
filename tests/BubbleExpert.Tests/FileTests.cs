using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace BubbleExpert.Tests
{
    public class FileTests
    {
        /// <summary>
        /// A PDF drawing of two pages, as the stand-in reads it: two blank pages.
        /// </summary>
        static string twoPagePdf(string name)
        {
            string path = Ui.TempFile(name);
            File.WriteAllText(path, "%PDF-1.4\n1 0 obj << /Type /Pages /Kids [2 0 R 3 0 R] /Count 2 >> endobj\n"
                + "2 0 obj << /Type /Page /Parent 1 0 R >> endobj\n3 0 obj << /Type /Page /Parent 1 0 R >> endobj\n%%EOF\n");
            return path;
        }

        static ChildForm open(AppForm app, string path)
        {
            Ui.ChooseFile(path, "Open");
            Ui.Menu(app, "File", "Open...");
            return (ChildForm)app.ActiveMdiChild;
        }

        static void addBubbles(AppForm app, ChildForm child, params int[] xs)
        {
            Ui.Tool(app, "Add").PerformClick();
            foreach (int x in xs)
            {
                Ui.Click(child, x, 3000);
            }
            app.setBubbleActionStateNone();
        }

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
            child.pdfCreator.Document.CurrentPage.CreateObject(Amyuni.PDFCreator.IacObjectType.actObjectTypeLine, "Line1");
            addBubbles(app, child, 1500, 3000);
            child.selectedBubble = null;
            child.updateBubbleDuplicates();
            Assert.True(child.Save(path));
            child.closeChild();

            child = open(app, path);

            Assert.Equal(path, child.Text);
            Assert.Equal(path, child.m_filename);
            Assert.True((bool)child.pdfCreator.Document.ObjectByName("Line1").AttributeByName("Locked").Value);
            Assert.False((bool)child.pdfCreator.Document.ObjectByName("Bubble1_S").AttributeByName("Locked").Value);
            Assert.Equal(3u, child.currentBubbleNumber);
            Assert.Equal("2 bubbles, 3 other objects", app.toolStripTextBoxPrompt.Text);
            Ui.Close(app);
        }

        [Fact]
        public void AFileThatCannotBeOpenedGivesItsMessageAndNoWindow()
        {
            AppForm app = Ui.StartApp();
            string[] seen = null;
            Ui.Answer("OK", buttons => seen = buttons);

            Assert.Null(app.OpenFile(Path.Combine(Ui.Folder, "no such folder", "plan.pdf")));

            Assert.NotNull(seen);
            Assert.Empty(app.MdiChildren);
            Ui.Close(app);
        }

        [Fact]
        public void SaveWritesADrawingAsBeAndItOpensAgainWithTheSameMarkersOnTheSamePages()
        {
            string pdf = twoPagePdf("plan.pdf");
            string be = Ui.TempFile("plan.be");
            AppForm app = Ui.StartApp();
            ChildForm child = open(app, pdf);
            Assert.Equal(2, child.pdfCreator.Document.PageCount);
            addBubbles(app, child, 1500);
            Ui.Key(child, Keys.PageDown);
            addBubbles(app, child, 4500);

            Ui.Menu(app, "File", "Save");
            child.closeChild();
            child = open(app, be);

            Assert.Equal(new[] { "Bubble1_S", "Bubble1_T" }, Ui.Names(child, 1));
            Assert.Equal(new[] { "Bubble2_S", "Bubble2_T" }, Ui.Names(child, 2));
            Assert.Equal(4500 - 120, child.pdfCreator.Document.ObjectByName("Bubble2_S").Coordinates.X);
            Assert.False(child.pdfCreator.Document.Modified);
            Ui.Close(app);
        }

        [Fact]
        public void SaveOfANewDocumentAsksForAName()
        {
            string be = Ui.TempFile("new.be");
            AppForm app = Ui.StartApp();
            ChildForm child = Ui.NewDocument(app);
            addBubbles(app, child, 1500);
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
            addBubbles(app, child, 1500);
            Ui.ChooseFile(path);

            Ui.Menu(app, "File", command);

            Assert.Equal(path, child.m_filename);
            child.closeChild();
            Assert.Equal(new[] { "Bubble1_S", "Bubble1_T" }, Ui.Names(open(app, path)));
            Ui.Close(app);
        }

        [Fact]
        public void CloseAsksToSaveAChangedDocumentAndYesSavesIt()
        {
            string path = Ui.TempFile("close.be");
            AppForm app = Ui.StartApp();
            ChildForm child = Ui.NewDocument(app);
            child.Save(path);
            child.closeChild();
            child = open(app, path);
            addBubbles(app, child, 1500);
            Ui.Answer("Yes");

            Ui.Menu(app, "File", "Close");

            Assert.Empty(app.MdiChildren);
            Assert.Equal(new[] { "Bubble1_S", "Bubble1_T" }, Ui.Names(open(app, path)));
            Ui.Close(app);
        }

        [Fact]
        public void ExitAsksForEveryChangedWindowAndCloses()
        {
            AppForm app = Ui.StartApp();
            addBubbles(app, Ui.NewDocument(app), 1500);
            addBubbles(app, Ui.NewDocument(app), 1500);
            int asked = 0;
            Ui.Answer("No", buttons => asked++);
            Ui.Answer("No", buttons => asked++);

            Ui.Menu(app, "File", "Exit");

            Assert.Equal(2, asked);
            Assert.True(app.IsDisposed || !app.Visible);
        }
    }
}
