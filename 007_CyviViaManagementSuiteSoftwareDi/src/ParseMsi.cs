/*
 * Lists the additional files that an MSI refers to, by calling a native library on a background
 * thread. A caller constructs an instance and calls ParseMsiInit once with the path. It then polls
 * ParseMsiGetStatus until the state is COMPLETE or FAILED, and reads a copy of the list from
 * ParseMsiGetResults. Sources starting with http: or https: are first downloaded to the temp
 * folder, and the local copy is deleted after the native parse.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;


namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
  public class ParseMsi {
    
    string srcPath;

    public enum ParseMsiState {
      INIT,
      WORKING,
      COMPLETE,
      FAILED
      }
    /// <summary>
    /// Moves from INIT to WORKING to COMPLETE or FAILED. The worker thread writes it and the caller
    /// polls it.
    /// </summary>
    ParseMsiState _parseMsiState;

    [DllImport("parsemsi_x64.dll", CallingConvention = CallingConvention.Cdecl)]
    static extern int GetMsiFilesInit(string srcPath, String ignore, string localPath, out Int64 msiHandle);

    [DllImport("parsemsi_x64.dll", CallingConvention = CallingConvention.Cdecl)]
    static extern int GetMsiFilesNext(Int64 msiHandle, StringBuilder srcPath, int srcPathSize, out int levelsInName);

    ArrayList additionalFiles;

    string localPath;
    bool mustDeleteLocalFile;
    public ParseMsi() {
      _parseMsiState = ParseMsiState.INIT;
      additionalFiles = new ArrayList();
      mustDeleteLocalFile = false;
      }

    public bool ParseMsiInit(string inPath)
      {
      srcPath = inPath;
      // Only one parse per instance; any later call returns false.
      if (_parseMsiState != ParseMsiState.INIT)
        {
        Trace.WriteLine("_parseMsiState should be set to INIT");
        return false;
        }
      _parseMsiState = ParseMsiState.WORKING;
      Thread workThread = new Thread(DoWorkThread);
      workThread.Start();
      return true;
      }

    public ParseMsiState ParseMsiGetStatus()
      {
      return _parseMsiState;
      }

    public ArrayList ParseMsiGetResults()
      {
      // ArrayList.Clone gives a shallow copy, so the caller cannot change the list the worker
      // fills. The list is only complete once the state is COMPLETE.
      return additionalFiles.Clone() as ArrayList;
      }

    /// <summary>
    /// Keeps the last levelsInName path segments. For "a\b\c.txt" the separators are at 1 and 3.
    /// levelsInName 2 picks index 1, giving "b\c.txt", and levelsInName 1 picks index 3, giving
    /// "c.txt". A value above the separator count throws.
    /// </summary>
    public string GetShortFileName(string path, int levelsInName)
      {
      ArrayList pathLocations = new ArrayList();
      string terminators = "\\/";
      char [] tChrArray = terminators.ToCharArray();
      int ix = 0;
      int termLoc;
      while ((termLoc = path.IndexOfAny(tChrArray, ix))>=0)
        {
        pathLocations.Add(termLoc);
        ix = termLoc + 1;
        }
      int shortNameLoc = ((int) pathLocations [pathLocations.Count - levelsInName]) + 1;
      return path.Substring(shortNameLoc);
      }

    public void DoWorkThread()
      {
      additionalFiles = new ArrayList();
      
      
      try 
        {
        string ignore = "";
        Int64 msiHandle = 0;
        int rVal = 0;
        if ((srcPath.IndexOf("http:")==0) || (srcPath.IndexOf("https:") == 0))
          {
          localPath = System.IO.Path.GetTempPath();
          localPath += System.IO.Path.GetFileName(srcPath);
          using (WebClient wc = new WebClient())
            {
            wc.DownloadFile(srcPath, localPath);
            }
          mustDeleteLocalFile = true;
          }
        else
          {
          localPath = srcPath;
          }
        // Both the original path and the local copy are passed to the native call.
        rVal = GetMsiFilesInit(srcPath, ignore, localPath, out msiHandle);
        if (rVal != 0)
          {
          Trace.WriteLine("GetMsiFilesInit failed in parsemsi work thread: " + rVal);
          if (mustDeleteLocalFile)
            File.Delete(localPath);
          _parseMsiState = ParseMsiState.FAILED;
          return;
          }
        StringBuilder newSrcPathSb;
        int levelsInName;
        newSrcPathSb = new StringBuilder(1024);
        // The 1024-character buffer is reused, and each call fills it with the next file path
        // until the native call returns 0.
        while (GetMsiFilesNext(msiHandle, newSrcPathSb, 1024, out levelsInName) != 0)
          {
          additionalFiles.Add(newSrcPathSb.ToString());
          }
        // The temporary copy is removed only for downloaded sources.
        if (mustDeleteLocalFile)
          File.Delete(localPath);
        _parseMsiState = ParseMsiState.COMPLETE;
        }
      catch(Exception e)
        {
        Trace.WriteLine("Exception in parsemsi work thread" + e.Message);
        _parseMsiState = ParseMsiState.FAILED;
        }
      }

    
    }
}
