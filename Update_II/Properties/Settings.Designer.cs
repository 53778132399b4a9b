namespace Update_II.Properties
{
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "15.9.0.0")]
  internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase
  {
    private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

    public static Settings Default
    {
      get { return defaultInstance; }
    }

    [global::System.Configuration.UserScopedSettingAttribute()]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Configuration.DefaultSettingValueAttribute("1033")]
    public uint uiLangCode
    {
      get { return ((uint)(this["uiLangCode"])); }
      set { this["uiLangCode"] = value; }
    }

    [global::System.Configuration.UserScopedSettingAttribute()]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Configuration.DefaultSettingValueAttribute("COM1")]
    public string strLastCOMPort
    {
      get { return ((string)(this["strLastCOMPort"])); }
      set { this["strLastCOMPort"] = value; }
    }

    [global::System.Configuration.UserScopedSettingAttribute()]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Configuration.DefaultSettingValueAttribute("4800")]
    public uint uiLastBaudrate_Baud
    {
      get { return ((uint)(this["uiLastBaudrate_Baud"])); }
      set { this["uiLastBaudrate_Baud"] = value; }
    }
  }
}
