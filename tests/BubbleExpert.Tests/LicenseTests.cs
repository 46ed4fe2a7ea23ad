using System.Linq;
using System.Windows.Forms;
using LicenseServerStandIn;
using Xunit;

namespace BubbleExpert.Tests
{
    public class LicenseTests
    {
        [Fact]
        public void LicenseDetailsShowsTheServersRefusalWithTheNameAndKey()
        {
            AppForm app = Ui.StartApp();
            string[] fields = null;
            Ui.WhenShown<FrmActivationDetails>(f =>
            {
                fields = new[] { "text_name", "text_key", "text_item_name", "text_success", "text_license_status", "text_activations" }.Select(n => Ui.Get<TextBox>(f, n).Text).ToArray();
                f.Close();
            });

            using (new LicenseServer("http://127.0.0.1:8317/"))
            {
                Ui.Menu(app, "Help", "License Details...");
            }

            Assert.Equal(new[] { "Bubble Expert", "TEST-KEY", "Bubble Expert", "false", "invalid", "0" }, fields);
            Ui.Close(app);
        }

        [Fact]
        public void WithNoServerListeningTheErrorShowsInAMessageBox()
        {
            AppForm app = Ui.StartApp();
            bool told = false;
            Ui.Answer("OK", buttons => told = true);

            // With no server listening the request fails, and the error is shown in a message box.
            Ui.Menu(app, "Help", "License Details...");

            Assert.True(told);
            Ui.Close(app);
        }
    }
}
