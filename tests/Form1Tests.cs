using System.Windows.Forms;
using Update_II.Properties;
using ValvaNia;
using Xunit;

namespace Update_II.Tests
{
    public class Form1Tests
    {
        [Fact]
        public void MainWindow_ShowsTheResourceTextsInEnglishAndAfterTheGermanMenuItemInGerman()
        {
            UiThread.Run(() =>
            {
                // 1033 and 1031 are the Windows locale IDs for English (United States) and German
                // (Germany), the two languages the menu switches between.
                Settings.Default.uiLangCode = 1033;
                using (Form1 frm = new Form1())
                {
                    frm.Show();
                    // DoEvents lets the shown form handle its pending messages before the texts
                    // are read.
                    Application.DoEvents();

                    Assert.StartsWith("Update II", frm.Text);
                    Assert.Equal("OK", UiThread.Field<Button>(frm, "cmdStartUpdate").Text);
                    Assert.Equal("Device", UiThread.Field<GroupBox>(frm, "grpDevice").Text);
                    Assert.StartsWith("Connect the device to the serial port", UiThread.Field<Label>(frm, "lblNote").Text);

                    UiThread.Field<ToolStripMenuItem>(frm, "mtsMenuLangGerman").PerformClick();

                    Assert.Equal(1031u, Settings.Default.uiLangCode);
                    Assert.True(UiThread.Field<ToolStripMenuItem>(frm, "mtsMenuLangGerman").Checked);
                    Assert.Equal("Gerät", UiThread.Field<GroupBox>(frm, "grpDevice").Text);
                    Assert.Equal("&Sprache", UiThread.Field<ToolStripMenuItem>(frm, "mtsMenuLanguage").Text);
                    Assert.StartsWith("Gerät an die serielle Schnittstelle", UiThread.Field<Label>(frm, "lblNote").Text);
                    // Back to English, since the other test checks English texts and the setting
                    // is shared.
                    Settings.Default.uiLangCode = 1033;
                }
            });
        }

        [Fact]
        public void StartButton_UpdatesADeviceAt105ToThePackageAt106()
        {
            using (TestDevice device = new TestDevice(24))
            using (new TestPackage("ProgDevice.ini", TestPackage.Ini("0"), "pHotoFlex.mot", TestPackage.Image("1.06"),
                                   "pHotoFlexEEP.mot", TestPackage.Image("1.01")))
            {
                UiThread.Run(() =>
                {
                    Settings.Default.strLastCOMPort = device.Port;
                    // A control touched from the progress dialogs' worker thread throws, and the
                    // step fails.
                    Control.CheckForIllegalCrossThreadCalls = true;
                    try
                    {
                        using (Form1 frm = new Form1())
                        {
                            frm.Show();
                            Application.DoEvents();

                            UiThread.Field<Button>(frm, "cmdStartUpdate").PerformClick();

                            Assert.Equal("UPDATE_SUCCESS", UiThread.Field<object>(frm, "m_curState").ToString());
                            Assert.StartsWith("Update successful.", UiThread.Field<Label>(frm, "lblNote").Text);
                            Assert.Contains("Switch the pHotoFlex off and on again.", UiThread.Field<Label>(frm, "lblNote").Text);
                            Assert.Equal("1.06", UiThread.Field<Label>(frm, "lblDevSoftVersVal").Text);
                        }
                    }
                    finally
                    {
                        // CheckForIllegalCrossThreadCalls is static, so it is reset even when an
                        // assertion fails, leaving other tests unaffected.
                        Control.CheckForIllegalCrossThreadCalls = false;
                    }
                });
                // The shared Program.g_curDevice keeps the new version after the form is gone.
                Assert.Equal("1.06", Program.g_curDevice.Identity.m_strSoftVersion);
            }
        }
    }
}
