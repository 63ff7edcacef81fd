/*
 * Numbers kinds of Windows actions: file, directory and registry changes, services, zip, UNC
 * shares, fonts, shortcuts, popups, waits, reboot and shutdown, path and XML edits, and
 * vulnerability repair and scans.
 */
using System.Data.OleDb;
using System.Runtime.Serialization.Formatters.Binary;

using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.SoftwareDistribution.Data;
using System.Xml.Serialization;
using System.Data.SqlClient;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    public enum WindowsActionTypes
    {
        Unknown = 0,
        CopyFile = 1,
        RenameFile = 2,
        DeleteFile = 3,
        MoveFile = 4,
        DeleteRegistryKey = 5,
        AddRegistryKey = 6,
        UpdateRegistryKey = 7,
        StopService = 8,
        StartService = 9,
        RestartService = 10,
        ZipFile = 11,
        ZipDirectory = 12,
        UnZipFile = 13,
        ConnectUNCShare = 14,
        Custom = 15,
        LaunchExe = 16,
        CreateDirectory = 17,
        /// <summary>
        /// CopyDirectory is 22 though listed after CreateDirectory 17, and DeleteDirectory
        /// continues at 18, so each value from 0 to 36 is used exactly once.
        /// </summary>
        CopyDirectory = 22,
        DeleteDirectory = 18,
        DeleteUNCShare = 19,
        Wait = 20,
        StandardPopup = 21,
        Reboot = 23,
        Shutdown = 24,
        AppendPath = 25,
        AddFont = 26,
        RemoveFont = 27,
        CreateShortcut = 28,
        RemoveShortcut = 29,
        InstallService = 30,
        UninstallService = 31,
        RepairVul = 32,
        RepairVulGroup = 33,
        ScanVuls = 34,
        ModifyXml = 35,
        CopyFileList = 36
    }

}
