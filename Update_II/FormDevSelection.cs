/*
 * Lets the user pick one of four device models in a modal dialog, starting with the radio button
 * that matches the device type passed to the constructor. The constructor sets fixed-dialog
 * behaviour, loads localized captions through the shared resource manager and then calls
 * AdaptControls. When the form is shown, two options are relabelled if the current update package
 * reports a particular manufacturer. OK maps the checked button back to a device type, stores it
 * in the shared current device and closes with DialogResult.OK; Cancel closes without touching the
 * shared device.
 */
#region Using Directives

using System;
using System.Windows.Forms;

using ValvaNia;

#endregion Using Directives

namespace Update_II
{
  public partial class FormDevSelection : Form
  {

    #region Construction and Destruction

    /// <summary>
    /// Constructor with given device type
    /// </summary>
    /// <param name="devType"></param>
    public FormDevSelection(EDeviceType devType)
    {
      InitializeComponent();

      m_devType = devType;

      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.ShowInTaskbar = false;
      this.FormBorderStyle = FormBorderStyle.FixedDialog;
      this.StartPosition = FormStartPosition.CenterParent;

      this.Text = Program.g_resMan.GetString("strDevSelectionCaption");
      cmdCancel.Text = Program.g_resMan.GetString("strCommonCancel");
      cmdOK.Text = Program.g_resMan.GetString("strCommonOK");

      grpDevice.Text = Program.g_resMan.GetString("strDevice");
      radPHotoFlex.Text = "pHotoFlex STD / pHotoFlex pH";
      radPHotoFlexTurb.Text = "pHotoFlex Turb";
      radTurb430IR.Text = "Turb 430 IR";
      radTurb430T.Text = "Turb 430 T";

      // The designer set tab indices 12, 13 and 14; resetting them puts OK first in the tab order,
      // then Cancel, then the group.
      this.cmdOK.TabIndex = 0;
      this.cmdCancel.TabIndex = 1;
      this.grpDevice.TabIndex = 2;

      // Must come after m_devType is assigned, because AdaptControls reads it to decide which
      // radio button starts checked.
      this.AdaptControls();
    }

    #endregion Construction and Destruction

    #region Events

    /// <summary>
    /// Show event of device selection form
    /// </summary>
    /// <param name="sender">Sending object</param>
    /// <param name="e">Event data</param>
    private void FormDevSelection_Shown(object sender, EventArgs e)
    {
      ValvaNia.EManufacturerType deviceManufacturerType = ValvaNia.EManufacturerType.MAN_QUALAREL;
      // The initial value is only there to satisfy ref; if the lookup returns false, the labels
      // set in the constructor stay as they are.
      if (Program.g_curUpdate.GetManufacturerFromPackage(ref deviceManufacturerType))
      {
        if (deviceManufacturerType == ValvaNia.EManufacturerType.MAN_CHEMETRICS)
        {
          this.radPHotoFlex.Text = "V-3000 / V-3000 Pro";
          this.radPHotoFlexTurb.Text = "V-3000 Turb";
        }
      }
    }

    /// <summary>
    /// Click event of cancel button
    /// </summary>
    /// <param name="sender">Sending object</param>
    /// <param name="e">Event data</param>
    private void cmdCancel_Click(object sender, System.EventArgs e)
    {
      this.DialogResult = DialogResult.Cancel;
      this.Close();
    }

    /// <summary>
    /// Click event of ok button
    /// </summary>
    /// <param name="sender">Sending object</param>
    /// <param name="e">Event data</param>
    private void cmdOK_Click(object sender, System.EventArgs e)
    {
      // The four buttons share one group and AdaptControls always checks one, so one branch
      // normally matches; if none did, m_devType keeps the constructor's value.
      if (this.radPHotoFlex.Checked)
      {
        m_devType = EDeviceType.DEV_PHOTOFLEX;
      }
      else if (this.radPHotoFlexTurb.Checked)
      {
        m_devType = EDeviceType.DEV_PHOTOFLEX_TURB;
      }
      else if (this.radTurb430IR.Checked)
      {
        m_devType = EDeviceType.DEV_TURB_430_IR;
      }
      else if (this.radTurb430T.Checked)
      {
        m_devType = EDeviceType.DEV_TURB_430_T;
      }

      // The selection reaches the rest of the program only through this shared object, not through
      // anything exposed by the form.
      Program.g_curDevice.DevType = this.m_devType;
      this.DialogResult = DialogResult.OK;

      this.Close();
    }

    #endregion Events

    #region Privates

    /// <summary>
    /// Adapt controls
    /// </summary>
    /// <returns>true, if successful; otherwise false</returns>
    private bool AdaptControls()
    {
      if (m_devType == EDeviceType.DEV_PHOTOFLEX)
      {
        this.radPHotoFlex.Checked = true;
      }
      else if (m_devType == EDeviceType.DEV_TURB_430_IR)
      {
        this.radTurb430IR.Checked = true;
      }
      else if (m_devType == EDeviceType.DEV_TURB_430_T)
      {
        this.radTurb430T.Checked = true;
      }
      else
      {
        // Any other type, including DEV_PHOTOFLEX_TURB, falls back to radPHotoFlexTurb, so one
        // button is always checked.
        this.radPHotoFlexTurb.Checked = true;
      }

      // Always true; the constructor ignores the result.
      return true;
    }

    #endregion Privates

    #region Data Members

    private EDeviceType m_devType;

    #endregion Data Members
  }
}
