/*
 * Validates an MSIX command line against a fixed table of known switch names, where each entry
 * records whether the switch needs a value. ValidateCommandLine splits the stored text at every '
 * -'. For each piece, CheckOption looks up the first word case-insensitively and checks that a
 * value follows when one is required. A failing piece is logged and makes the result false, and
 * any exception also yields false. An empty command line counts as valid.
 */
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
using System;
using System.Collections.Generic;
using System.Linq;

// msixexec.exe switches as of March 2020 Previews
namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
  /// <summary>
  /// This class recognizes MSIX install switches, separates the input string into them
  /// it parses, checks against whitelist of possible options and returns the result.
  /// </summary>
  public class MSIXCommandLineHelper
  {
    private string _cmdLine = string.Empty;
    /// <summary>
    /// Key is the switch name without its dash; true means text must follow the switch, as for
    /// 'Path', while false marks a plain flag such as 'Online'.
    /// </summary>
    private readonly Dictionary<string, bool> _allKnownOptions = new Dictionary<string, bool>
    {
      //Options for Add-AppxPackage, Add-AppxProvisionedPackage, DISM
      { "Path", true },
      { "DependencyPath", true },
      { "RequiredContentGroupOnly", false },//LD-specific
      { "ForceApplicationShutdown", false },
      { "ForceTargetApplicationShutdown", false },
      { "ForceUpdateFromAnyVersion", false },
      { "RetainFilesOnFailure", false },
      { "InstallAllResources", false },
      //Recognized Add-AppxProvisionedPackage, Add-AppxProvisionedPackage DSIM cmd line switches
      { "Volume", true },
      //Add-AppxPackage switches
      { "ExternalPackages", true },
      { "DeferRegistrationWhenPackagesAreInUse", false },//LD-specific
      { "OptionalPackages", true },
      { "RelatedPackages", true },
      { "WhatIf", false },
      { "Confirm", false },
      { "AppInstallerFile", false },
      { "LimitToExistingPackages", false },
      { "Register", false },
      { "DisableDevelopmentMode", false },
      { "Update", false },
      { "Stage", false },
      //Add-AppxProvisionedPackage switches
      { "MainPackage", true },
      { "DependencyPackages", true },
      { "RegisterByFamilyName", false },//LD-specific
      //Dism DISM.exe switches
      { "Package", true },
      { "PreserveApplicationData", false },
      { "FolderPath", true },
      { "PackagePath", true },
      { "DependencyPackagePath", true },
      { "LicensePath", true },
      { "SkipLicense", false },
      { "CustomDataPath", true },
      //MSIX general cmd line switches
      { "WindowsDirectory", true },
      { "SystemDrive", true },
      { "LogPath", true },
      { "ScratchDirectory", true },
      { "StubPackageOption", true },
      { "LogLevel", true },
      { "Regions", true },
      { "Online", false }
    };

    bool AdditionalInputNeeded(KeyValuePair<string, bool> option)
    {
      return option.Value;
    }

    (bool success, string failureReason) CheckOption(string opt)
    {
      //Split opt string into command option and parameter
      string[] optionSplit = opt.Split(new char[] { ' ' }, 2);
      string commandOption = optionSplit[0].Trim();
      // FirstOrDefault returns a default pair with a null key and a false value when no name
      // matches, which the next test treats as an unknown option.
      var knownOption = _allKnownOptions.FirstOrDefault(op => string.Equals(op.Key, commandOption, StringComparison.OrdinalIgnoreCase));
      string knownOptBaseName = knownOption.Key;
      bool knownOptAdditionalInputNeeded = knownOption.Value;

      if (knownOptBaseName == null && !knownOptAdditionalInputNeeded)
      {
        return (false, "Option doesn't exist");
      }
      // Null when the piece had no space, meaning no text followed the switch name.
      var optionParameter = optionSplit.ElementAtOrDefault(1);
      if (AdditionalInputNeeded(knownOption) && optionParameter.IsNullOrEmpty())
      {
        return (false, "Command line option requires additional parameters");
      }

      return (true, "");
    }

    public bool ValidateCommandLine()
    {
      try
      {
        if (_cmdLine.IsNullOrEmpty())
        {
          return true;
        }

        // Prepending a space lets a leading '-Path' split like the rest; the field itself is
        // updated, so a later call sees the space already present and does not add another.
        if (_cmdLine[0] != ' ')
          _cmdLine = " " + _cmdLine;

        // For ' -Path C:\a.msix -Online' this yields 'Path C:\a.msix' and 'Online', both valid;
        // for ' foo -Online' the first piece is 'foo', which is unknown and fails.
        var split = _cmdLine.Split(new string[] { " -" }, StringSplitOptions.RemoveEmptyEntries);
        bool validationSuccessful = true;
        split.ForEachStoppable(option =>
        {
          var (success, failureReason) = CheckOption(option);
          if (!success)
          {
            RollingLog.Log("MSIXCommandLineHelper.ValidateCommandLine: MSIX command line validation failure, option: [" + option + "] failed validation, failure reason: [" + failureReason + "].");
            // The result is kept in the outer variable, because the lambda's own return value is
            // not what this method returns.
            validationSuccessful = false;
            return false;
          }
          return true;
        });

        return validationSuccessful;
      }
      catch (Exception ex)
      {
        RollingLog.Log("MSIXCommandLineHelper.ValidateCommandLine: Failed to validate MSIX command line, error was: [" + ex.Message + "]");
        return false;
      }
    }

    public MSIXCommandLineHelper()
    {
    }

    public MSIXCommandLineHelper(string cmdLine) : this()
    {
      _cmdLine = cmdLine;
    }
  }
}
