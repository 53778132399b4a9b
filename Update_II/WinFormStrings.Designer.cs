namespace Update_II
{
  /// <summary>
  /// A strongly-typed resource class, for looking up localized strings, etc.
  /// </summary>
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  internal class WinFormStrings
  {
    private static global::System.Resources.ResourceManager resourceMan;

    private static global::System.Globalization.CultureInfo resourceCulture;

    internal WinFormStrings()
    {
    }

    /// <summary>
    /// Returns the cached ResourceManager instance used by this class.
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    internal static global::System.Resources.ResourceManager ResourceManager
    {
      get
      {
        if (object.ReferenceEquals(resourceMan, null))
        {
          global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Update_II.WinFormStrings", typeof(WinFormStrings).Assembly);
          resourceMan = temp;
        }
        return resourceMan;
      }
    }

    /// <summary>
    /// Overrides the current thread's CurrentUICulture property for all
    /// resource lookups using this strongly typed resource class.
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    internal static global::System.Globalization.CultureInfo Culture
    {
      get { return resourceCulture; }
      set { resourceCulture = value; }
    }

    internal static string strAboutCaption
    {
      get { return ResourceManager.GetString("strAboutCaption", resourceCulture); }
    }

    internal static string strAboutEMail
    {
      get { return ResourceManager.GetString("strAboutEMail", resourceCulture); }
    }

    internal static string strAboutInternet
    {
      get { return ResourceManager.GetString("strAboutInternet", resourceCulture); }
    }

    internal static string strAboutSoftVersion
    {
      get { return ResourceManager.GetString("strAboutSoftVersion", resourceCulture); }
    }

    internal static string strCommonCancel
    {
      get { return ResourceManager.GetString("strCommonCancel", resourceCulture); }
    }

    internal static string strCommonOK
    {
      get { return ResourceManager.GetString("strCommonOK", resourceCulture); }
    }

    internal static string strCommonPleaseWait
    {
      get { return ResourceManager.GetString("strCommonPleaseWait", resourceCulture); }
    }

    internal static string strDevice
    {
      get { return ResourceManager.GetString("strDevice", resourceCulture); }
    }

    internal static string strDeviceGetIdentity
    {
      get { return ResourceManager.GetString("strDeviceGetIdentity", resourceCulture); }
    }

    internal static string strDevName
    {
      get { return ResourceManager.GetString("strDevName", resourceCulture); }
    }

    internal static string strDevPCBNo
    {
      get { return ResourceManager.GetString("strDevPCBNo", resourceCulture); }
    }

    internal static string strDevProgVers
    {
      get { return ResourceManager.GetString("strDevProgVers", resourceCulture); }
    }

    internal static string strDevSelectionCaption
    {
      get { return ResourceManager.GetString("strDevSelectionCaption", resourceCulture); }
    }

    internal static string strDevSerNo
    {
      get { return ResourceManager.GetString("strDevSerNo", resourceCulture); }
    }

    internal static string strDevSoftVers
    {
      get { return ResourceManager.GetString("strDevSoftVers", resourceCulture); }
    }

    internal static string strErrNoDevice
    {
      get { return ResourceManager.GetString("strErrNoDevice", resourceCulture); }
    }

    internal static string strErrPackageInvalid
    {
      get { return ResourceManager.GetString("strErrPackageInvalid", resourceCulture); }
    }

    internal static string strErrProgFileVersion
    {
      get { return ResourceManager.GetString("strErrProgFileVersion", resourceCulture); }
    }

    internal static string strErrSoftVersionEqual
    {
      get { return ResourceManager.GetString("strErrSoftVersionEqual", resourceCulture); }
    }

    internal static string strErrSoftVersionLower
    {
      get { return ResourceManager.GetString("strErrSoftVersionLower", resourceCulture); }
    }

    internal static string strErrSystem
    {
      get { return ResourceManager.GetString("strErrSystem", resourceCulture); }
    }

    internal static string strErrUpdate
    {
      get { return ResourceManager.GetString("strErrUpdate", resourceCulture); }
    }

    internal static string strErrUpdatePhotoLab
    {
      get { return ResourceManager.GetString("strErrUpdatePhotoLab", resourceCulture); }
    }

    internal static string strErrURL
    {
      get { return ResourceManager.GetString("strErrURL", resourceCulture); }
    }

    internal static string strErrWrongDevice
    {
      get { return ResourceManager.GetString("strErrWrongDevice", resourceCulture); }
    }

    internal static string strLoginSearchDevice
    {
      get { return ResourceManager.GetString("strLoginSearchDevice", resourceCulture); }
    }

    internal static string strMenuAbout
    {
      get { return ResourceManager.GetString("strMenuAbout", resourceCulture); }
    }

    internal static string strMenuClose
    {
      get { return ResourceManager.GetString("strMenuClose", resourceCulture); }
    }

    internal static string strMenuExit
    {
      get { return ResourceManager.GetString("strMenuExit", resourceCulture); }
    }

    internal static string strMenuFile
    {
      get { return ResourceManager.GetString("strMenuFile", resourceCulture); }
    }

    internal static string strMenuHelp
    {
      get { return ResourceManager.GetString("strMenuHelp", resourceCulture); }
    }

    internal static string strMenuLanguage
    {
      get { return ResourceManager.GetString("strMenuLanguage", resourceCulture); }
    }

    internal static string strMenuReadMe
    {
      get { return ResourceManager.GetString("strMenuReadMe", resourceCulture); }
    }

    internal static string strMsgBoxError
    {
      get { return ResourceManager.GetString("strMsgBoxError", resourceCulture); }
    }

    internal static string strMsgBoxInfo
    {
      get { return ResourceManager.GetString("strMsgBoxInfo", resourceCulture); }
    }

    internal static string strNoteAppropriateDevice
    {
      get { return ResourceManager.GetString("strNoteAppropriateDevice", resourceCulture); }
    }

    internal static string strNoteAssureVoltage
    {
      get { return ResourceManager.GetString("strNoteAssureVoltage", resourceCulture); }
    }

    internal static string strNoteStart
    {
      get { return ResourceManager.GetString("strNoteStart", resourceCulture); }
    }

    internal static string strNoteStartUSB
    {
      get { return ResourceManager.GetString("strNoteStartUSB", resourceCulture); }
    }

    internal static string strUpdateAskPrograms
    {
      get { return ResourceManager.GetString("strUpdateAskPrograms", resourceCulture); }
    }

    internal static string strUpdateDateTime
    {
      get { return ResourceManager.GetString("strUpdateDateTime", resourceCulture); }
    }

    internal static string strUpdateDuration
    {
      get { return ResourceManager.GetString("strUpdateDuration", resourceCulture); }
    }

    internal static string strUpdateManufacturer
    {
      get { return ResourceManager.GetString("strUpdateManufacturer", resourceCulture); }
    }

    internal static string strUpdateProgramming
    {
      get { return ResourceManager.GetString("strUpdateProgramming", resourceCulture); }
    }

    internal static string strUpdateSuccess
    {
      get { return ResourceManager.GetString("strUpdateSuccess", resourceCulture); }
    }

    internal static string strUpdateSuccessNotePHotoFlex
    {
      get { return ResourceManager.GetString("strUpdateSuccessNotePHotoFlex", resourceCulture); }
    }

    internal static string strUpdateSuccessNoteTurb
    {
      get { return ResourceManager.GetString("strUpdateSuccessNoteTurb", resourceCulture); }
    }

    internal static string strUpdateWriting2EEPROM
    {
      get { return ResourceManager.GetString("strUpdateWriting2EEPROM", resourceCulture); }
    }
  }
}
