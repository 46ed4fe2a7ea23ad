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
    }
}
