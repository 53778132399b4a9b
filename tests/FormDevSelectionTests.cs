/*
 * Exercises the device selection dialog on the shared UI thread that UiThread.Run supplies. The
 * first test checks that the dialog starts with the radio button for the type it was given, that
 * Cancel leaves Program.g_curDevice.DevType alone, and that OK writes the newly checked type into
 * it. The second test checks that the captions change while a ProgDevice.ini naming manufacturer 1
 * lies beside the executable.
 */
using System.Windows.Forms;
using ValvaNia;
using Xunit;

namespace Update_II.Tests
{
    public class FormDevSelectionTests
    {
        [Fact]
        public void OK_SetsTheCheckedTypeAndCancelLeavesTheDevice()
        {
            UiThread.Run(() =>
            {
                // Starting from a type other than the dialog's own makes an unchanged value after
                // Cancel show that Cancel wrote nothing.
                Program.g_curDevice.DevType = EDeviceType.DEV_PHOTOFLEX;
                using (FormDevSelection frm = new FormDevSelection(EDeviceType.DEV_TURB_430_T))
                {
                    frm.Show();
                    Assert.True(UiThread.Field<RadioButton>(frm, "radTurb430T").Checked);
                    // Picking another radio before Cancel shows that a changed selection is thrown
                    // away, not just an untouched one.
                    UiThread.Field<RadioButton>(frm, "radPHotoFlexTurb").Checked = true;
                    UiThread.Field<Button>(frm, "cmdCancel").PerformClick();
                    Assert.Equal(DialogResult.Cancel, frm.DialogResult);
                }
                Assert.Equal(EDeviceType.DEV_PHOTOFLEX, Program.g_curDevice.DevType);

                using (FormDevSelection frm = new FormDevSelection(EDeviceType.DEV_PHOTOFLEX))
                {
                    frm.Show();
                    Assert.True(UiThread.Field<RadioButton>(frm, "radPHotoFlex").Checked);
                    UiThread.Field<RadioButton>(frm, "radTurb430IR").Checked = true;
                    UiThread.Field<Button>(frm, "cmdOK").PerformClick();
                    Assert.Equal(DialogResult.OK, frm.DialogResult);
                }
                Assert.Equal(EDeviceType.DEV_TURB_430_IR, Program.g_curDevice.DevType);
            });
        }

        [Fact]
        public void Shown_UsesThePartnerCaptionsWhenThePackageNamesManufacturer1()
        {
            UiThread.Run(() =>
            {
                // Disposing the package deletes the ini before the second form, so that form shows
                // the default captions.
                using (new TestPackage("ProgDevice.ini", TestPackage.Ini("1")))
                using (FormDevSelection frm = new FormDevSelection(EDeviceType.DEV_PHOTOFLEX))
                {
                    frm.Show();
                    // Shown comes from a posted message after Show, so the queue must be pumped
                    // before the captions are read.
                    Application.DoEvents();
                    Assert.Equal("V-3000 / V-3000 Pro", UiThread.Field<RadioButton>(frm, "radPHotoFlex").Text);
                    Assert.Equal("V-3000 Turb", UiThread.Field<RadioButton>(frm, "radPHotoFlexTurb").Text);
                }
                using (FormDevSelection frm = new FormDevSelection(EDeviceType.DEV_PHOTOFLEX))
                {
                    frm.Show();
                    Application.DoEvents();
                    Assert.Equal("pHotoFlex STD / pHotoFlex pH", UiThread.Field<RadioButton>(frm, "radPHotoFlex").Text);
                }
            });
        }
    }
}
