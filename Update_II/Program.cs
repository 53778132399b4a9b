/*
 * Starts the Windows Forms message loop on Form1 and holds static objects that the forms share
 * across the process, such as the resource manager, update package and current device used by
 * FormDevSelection.
 */
#region Using Directives

using System;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;

using ValvaNia;

#endregion Using Directives

namespace Update_II
{
  internal static class Program
  {
    #region Main

    /// <summary>
    /// Main entry point of the application
    /// </summary>
    [STAThread]
    private static void Main()
    {
      Application.EnableVisualStyles();
      Application.SetCompatibleTextRenderingDefault(false);
      Application.Run(new Form1());
    }

    #endregion Main

    #region Data Members

    /// <summary>
    /// Looks up localized strings by key from the embedded resources named
    /// "Update_II.WinFormStrings", the same base name the WinFormStrings class uses.
    /// </summary>
    public static ResourceManager g_resMan = new ResourceManager("Update_II.WinFormStrings", Assembly.GetExecutingAssembly());

    public static CUpdate g_curUpdate = new CUpdate();

    public static CCom2Device g_com2Dev = new CCom2Device();

    public static CConnection g_curConnection = new CConnection();

    public static CDevice g_curDevice = new CDevice();

    #endregion Data Members
  }
}
