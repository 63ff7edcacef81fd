/*
 * Fetches the count of audit flags from the advisor service and exposes it, with a loading flag,
 * for binding. GetData starts an asynchronous Begin/End call. The callback either pushes the count
 * back on the UI thread or, on failure, clears the loading flag, logs the error and shows an error
 * dialog. Export is turned off, and reporting is always offered under the name AuditFlags.
 */
using System;

using GalaSoft.MvvmLight.Command;
using Microsoft.Practices.Unity;
using SAM.Client.UI.AdvisorService;
using SAM.Client.UI.Commands;
using SAM.Client.UI.Extensions;
using SAM.Client.UI.Logging;
using SAM.Client.UI.Resources;

namespace SAM.Client.UI.ViewModel.Charts
{
  public class AuditsAdvisorViewModel : ChartViewModel
  {
    private RelayCommand _auditRefreshCommand;
    public const string AuditFlagsCountPropertyName = "AuditFlagsCount";
    private int _auditFlagsCount;
    public const string LoadingAuditFlagsCountPropertyName = "LoadingAuditFlagsCount";
    private bool _loadingAuditFlagsCount;

    public AuditsAdvisorViewModel(IUnityContainer container)
      : base(container)
    {
    }

    /// <summary>
    /// Empty, so a refresh keeps the previous AuditFlagsCount on display until the new count
    /// arrives.
    /// </summary>
    public override void ClearData()
    {
    }

    public RelayCommand AuditRefreshCommand
    {
      // Created on first access and cached. It runs the base Refresh, which fetches only when
      // GetDataCommand can execute.
      get { return _auditRefreshCommand ?? (_auditRefreshCommand = new RelayCommand(Refresh)); }
    }

    public override bool DoesChartHaveData
    {
      get
      {
        // Always false, so the base Init calls Refresh every time it runs, and the base Export
        // never calls ExportData.
        return false;
      }
    }

    public int AuditFlagsCount
    {
      get
      {
        return _auditFlagsCount;
      }
      set
      {
        if (_auditFlagsCount == value)
        {
          return;
        }

        _auditFlagsCount = value;
        RaisePropertyChanged(AuditFlagsCountPropertyName);
      }
    }

    public bool LoadingAuditFlagsCount
    {
      get
      {
        return _loadingAuditFlagsCount;
      }
      set
      {
        if (_loadingAuditFlagsCount == value)
        {
          return;
        }

        _loadingAuditFlagsCount = value;
        RaisePropertyChanged(LoadingAuditFlagsCountPropertyName);
      }
    }

    public override void GetData()
    {
      GetAuditFlagsCount();
    }
    
    #region GetAuditFlagsCount

    public void GetAuditFlagsCount()
    {
      LoadingAuditFlagsCount = true;
      var client = UnityContainer.Resolve<IAdvisorService>();
      // The client is passed as the async state so the callback can call EndGetCountAuditFlags on
      // the same instance.
      client.BeginGetCountAuditFlags(GetAuditFlagsCountCompleted, client);
    }

    public void GetAuditFlagsCountCompleted(IAsyncResult result)
    {
      try
      {
        var client = (IAdvisorService)result.AsyncState;
        // Any service failure is thrown here and handled in the catch block. This callback may run
        // off the UI thread, so property updates are marshaled to it.
        var flagCount = client.EndGetCountAuditFlags(result);

        Globals.Instance.InvokeOnUiThread(() =>
        {
          AuditFlagsCount = flagCount;
          LoadingAuditFlagsCount = false;
        });
      }
      catch (Exception ex)
      {
        // If this is an "Authentication required" exception, show authentication 
        // dialog immediately, and just return.
        if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(ex))
          return;

        // Reached only when the authentication prompt was not shown. When the prompt is shown, the
        // method returns earlier and LoadingAuditFlagsCount stays true.
        Globals.Instance.InvokeOnUiThread(() =>
        {
          LoadingAuditFlagsCount = false;
          UnityContainer.Resolve<ILogger>().Error(AuditFlagsCountPropertyName, ex);
          Globals.Instance.ShowErrorDialog(ex, StringResources.UnableToReadNumberOutOfAuditFlagsError, StringResources.ErrorTitle);
        });
      }
    }

    #endregion

    public override void ExportData()
    {
    }

    public override bool CanExportData()
    {
      return false;
    }

    public override string ReportName
    {
      get { return "AuditFlags"; }
    }

    public override bool CanReportData()
    {
      return true;
    }
  }
}
