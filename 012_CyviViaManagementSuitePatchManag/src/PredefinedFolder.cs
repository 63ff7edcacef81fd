/*
 * Converts folder paths between absolute form and a macro form such as %WINDIR%\System32. Each
 * instance builds a ListDictionary that maps uppercase macro names to values read from the process
 * environment at construction time. FullPath expands a leading macro through that dictionary, and
 * MacroPath replaces the longest matching folder prefix with its macro. Both read FolderPath, so
 * it must be non-null before either is used. MacroList is a shared, lazily built list of the macro
 * names in %NAME% form.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace CyviVia.ManagementSuite.PatchManagement
{
  public class PredefinedFolder
  {
    #region Constructors
    public PredefinedFolder()
    {
      BuildFolderDictionary();
    }
    public PredefinedFolder(string path)
    {
      FolderPath = path;
      BuildFolderDictionary();
    }
    #endregion
    #region Properties

    /// <summary>
    /// Built once on first read and cached in _macroList. It holds the EnvVarList names followed by
    /// the MacroVarList names, each uppercased and wrapped in percent signs, so "Temp" becomes
    /// "%TEMP%".
    /// </summary>
    public static string[] MacroList {
      get {
        if( _macroList == null ) {
          _macroList = new string[EnvVarList.Length + MacroVarList.Length];
          EnvVarList.CopyTo(_macroList, 0);
          MacroVarList.CopyTo(_macroList, EnvVarList.Length);

          for( int i = 0; i < _macroList.Length; i++ ) {
            _macroList[i] = String.Format("%{0}%", _macroList[i].ToUpper());
          }
        }
        return _macroList;
      }
    }
    #endregion

    #region FolderPath Property
    private string _folderpath;
    public string FolderPath
    {
      get
      {
        return _folderpath;
      }
      set
      {
        _folderpath = value;
      }
    }

    /// <summary>
    /// Returns the full path from the FolderPath and FolderDictionary objects
    /// </summary>
    public string FullPath
    {
      get
      {
        return GetFullPath();
      }
    }

    /// <summary>
    /// Returns the macro path
    /// </summary>
    public string MacroPath
    {
      get
      {
        return GetMacroPath();
      }
    }

    /// <summary>
    ///  Returns the dictionary object
    /// </summary>
    public System.Collections.Specialized.ListDictionary FolderDictionary
    {
      get
      {
        return _folderDictionary;
      }
    }

    /// <summary>
    /// Determines from the folder string if it is 
    /// a macro or a fullpath string
    /// </summary>
    public bool IsMacroApplied
    {
      get
      {
        // A macro path must start with %, have a second % at index 2 or later, and the uppercased
        // name between them must be a dictionary key. For "%TEMP%\logs" the closing index is 5 and
        // the key is "TEMP".
        if (FolderPath.Length > 3)
        {
          int nIndex = FolderPath.IndexOf ("%", 2);
          return (FolderPath.StartsWith("%") && nIndex != -1 && _folderDictionary.Contains (FolderPath.ToUpper().Substring(1, nIndex - 1)));
        }
        return false;
      }
    }
    #endregion
    #region Parsing Routines
    /// <summary>
    /// Keys are stored uppercase because Contains on a ListDictionary with no comparer matches keys
    /// exactly.
    /// </summary>
    private ListDictionary _folderDictionary = new ListDictionary();

    private void BuildFolderDictionary()
    {
      _folderDictionary.Clear();
      string strPath;
      // Only the USERPROFILE key from MacroVarList gets an entry here; the environment names are
      // then added with their current variable values.
      foreach (string key in MacroVarList)
      {
        strPath = String.Empty;
        //Special case handling
        //Get USERPROFILE from the environment variable of the same name.
        if (String.Compare(key, "USERPROFILE", StringComparison.CurrentCulture) == 0)
        {
          strPath = Environment.GetEnvironmentVariable("USERPROFILE");

          // USERPROFILE is taken as the user profile folder itself.
          _folderDictionary.Add(key.ToUpper(), strPath);
        }
      }
      for (int j = 0; j < EnvVarList.Length; j++)
      {
        _folderDictionary.Add(EnvVarList[j].ToUpper(), Environment.GetEnvironmentVariable(EnvVarList[j]));
      }
    }

    /// <summary>
    /// Any failure reading or casting the registry value returns an empty string instead of
    /// throwing.
    /// </summary>
    private string GetValue (Microsoft.Win32.RegistryKey key, string regvalue)
    {
      try
      {
        return (string)key.GetValue(regvalue);
      }

      catch
      {
        return string.Empty;
      }
    }

    private string GetMacroPath()
    {
      if (FolderPath.Length == 0)
      {
        return string.Empty;
      }
      if (IsMacroApplied)
      {
        return FolderPath;
      }
      string tempPath = FolderPath;
      int nMatchLength = 0;
      //Find the longest replaceable string
      foreach (DictionaryEntry entry in _folderDictionary)
      {
        string entryValue = entry.Value as string;
        // The trailing backslash is dropped so the length used in the boundary check covers only
        // the folder itself.
        if (entryValue.EndsWith("\\"))
        {
          entryValue = entryValue.Substring (0, (entryValue.Length - 1) );
        }
        // Keeps the longest entry whose value is a case-insensitive prefix of FolderPath ending at
        // a path boundary. With WINDIR = C:\Windows, C:\WindowsOld is rejected because index 10 is
        // not a backslash, while C:\Windows\System32 becomes %WINDIR%\System32.
        if ( (String.Compare(entryValue, 0, FolderPath, 0, entryValue.Length, true) == 0 ) && (FolderPath.Length == entryValue.Length || FolderPath[entryValue.Length] == '\\') && (entryValue.Length > nMatchLength))
        {
          tempPath = "%" + entry.Key + "%";
          string subfixPath = FolderPath.Substring (entryValue.Length, FolderPath.Length - entryValue.Length);
          if (!subfixPath.StartsWith("\\"))
          {
            // The slash is prepended so the macro and the rest stay separated.
            subfixPath = "\\" + subfixPath;
          }
          tempPath += subfixPath;
          nMatchLength = entryValue.Length;
        }
      }
      // An exact match such as C:\Windows leaves "%WINDIR%\" after the separator is prepended;
      // trimming returns just %WINDIR%.
      if (tempPath.EndsWith("\\"))
      {
        tempPath = tempPath.Substring (0, (tempPath.Length - 1));
      }
      return (tempPath);
    }

    private string GetFullPath()
    {
      if (FolderPath.Length == 0)
      {
        return string.Empty;
      }

      if (!IsMacroApplied)
      {
        return FolderPath;
      }

      int closeSymbolIndex = FolderPath.IndexOf("%", 2);
      string key = FolderPath.Substring(1, closeSymbolIndex - 1);
      // The closing % sits at key.Length + 1, so this length takes everything after it.
      // "%TEMP%\logs" gives key TEMP and subPath "\logs".
      string subPath = FolderPath.Substring(closeSymbolIndex + 1, FolderPath.Length - (key.Length + 2));
      string tempPath = FolderPath;

      // Keys are compared ignoring case. A separator is added only when neither side supplies one,
      // so with TEMP = C:\Tmp the example expands to C:\Tmp\logs.
      foreach (DictionaryEntry item in _folderDictionary)
      {
        if (key.ToUpper() == ((string)item.Key).ToUpper())
        {
          tempPath = (string)item.Value;

          if ((!tempPath.EndsWith("\\")) && (!subPath.StartsWith("\\")))
          {
            tempPath += "\\";
          }

          tempPath += subPath;

          break;
        }
      }

      if (tempPath.EndsWith ("\\"))
      {
        tempPath = tempPath.Substring (0, (tempPath.Length - 1));
      }

      return tempPath;
    }
    #endregion
    /// <summary>
    /// These two lists decide which names MacroList offers and which names the dictionary is built
    /// from.
    /// </summary>
    private static readonly string[] EnvVarList = {"ProgramFiles", "Temp", "WinDir"};
    private static readonly string[] MacroVarList = {"USERPROFILE", "SYSTEMDRIVE" };
    public const string ShellFoldersRegKey = "Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Shell Folders";
    private static string[] _macroList = null;
  }

}
