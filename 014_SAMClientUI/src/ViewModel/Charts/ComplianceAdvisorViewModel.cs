/*
 * Loads two compliance figures from the advisor service: the total estimated compliance cost and
 * the number of out-of-compliance products. Each figure has its own value and loading flag for
 * binding. GetData starts both asynchronous Begin calls, and each callback either applies its
 * result on the UI thread or, on failure, clears its flag, logs the error and shows an error
 * dialog. ClearData zeros both values, so a refresh starts from 0. The chart never reports data,
 * export is turned off, and reporting is always allowed under ComplianceCosts.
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
  public class ComplianceAdvisorViewModel : ChartViewModel
  {
    #region Overriden Methods

    public ComplianceAdvisorViewModel(IUnityContainer container)
      : base(container)
    {
    }

    public override void GetData()
    {
      // The two requests are independent. Their callbacks may finish in either order, and one
      // failing does not stop the other.
      GetTotalEstimatedComplianceCost();
      GetNumberOfOutOfComplianceProducts();

    }

    public override void ClearData()
    {
      // Run by the base Refresh just before GetData, so the display shows 0 until each new value
      // arrives.
      TotalEstimatedComplianceCost = 0;
      NumberOfOutOfComplianceProducts = 0;
    }
    #endregion

    #region private vairables
    private RelayCommand _complianceRefreshCommand;

    public const string TotalEstimatedComplianceCostPropertyName = "TotalEstimatedComplianceCost";
    private double _totalEstimatedComplianceCost;

    public const string LoadingTotalEstimatedComplianceCostPropertyName = "LoadingTotalEstimatedComplianceCost";
    private bool _loadingTotalEstimatedComplianceCost;

    public const string NumberOfOutOfComplianceProductsPropertyName = "NumberOfOutOfComplianceProducts";
    private int _numberOfOutOfComplianceProducts;

    public const string LoadingNumberOfOutOfComplianceProductsPropertyName = "LoadingNumberOfOutOfComplianceProducts";
    private bool _loadingNumberOfOutOfComplianceProducts;

    #endregion    

    #region public properties
    public RelayCommand ComplianceRefreshCommand
    {
      // Lazily created. It routes to the base Refresh, so nothing happens while the base data
      // command cannot execute.
      get { return _complianceRefreshCommand ?? (_complianceRefreshCommand = new RelayCommand(Refresh)); }
    }

    public override bool DoesChartHaveData
    {
      get
      {
        // Always false, so the base Init always refreshes and the base Export never calls
        // ExportData.
        return false;
      }
    }

    public double TotalEstimatedComplianceCost
    {
      get
      {
        return _totalEstimatedComplianceCost;
      }
      set
      {
        // Uses double.Equals, so only an identical value skips the change notification.
        if (_totalEstimatedComplianceCost.Equals(value))
        {
          return;
        }

        _totalEstimatedComplianceCost = value;
        RaisePropertyChanged(TotalEstimatedComplianceCostPropertyName);
      }
    }

    public bool LoadingTotalEstimatedComplianceCost
    {
      get
      {
        return _loadingTotalEstimatedComplianceCost;
      }
      set
      {
        if (_loadingTotalEstimatedComplianceCost == value)
        {
          return;
        }

        _loadingTotalEstimatedComplianceCost = value;
        RaisePropertyChanged(LoadingTotalEstimatedComplianceCostPropertyName);
      }
    }

    public int NumberOfOutOfComplianceProducts
    {
      get
      {
        return _numberOfOutOfComplianceProducts;
      }
      set
      {
        if (_numberOfOutOfComplianceProducts == value)
        {
          return;
        }

        _numberOfOutOfComplianceProducts = value;
        RaisePropertyChanged(NumberOfOutOfComplianceProductsPropertyName);
      }
    }

    public bool LoadingNumberOfOutOfComplianceProducts
    {
      get
      {
        return _loadingNumberOfOutOfComplianceProducts;
      }
      set
      {
        if (_loadingNumberOfOutOfComplianceProducts == value)
        {
          return;
        }

        _loadingNumberOfOutOfComplianceProducts = value;
        RaisePropertyChanged(LoadingNumberOfOutOfComplianceProductsPropertyName);
      }
    }
    #endregion

    #region GetTotalEstimatedComplianceCost
    public void GetTotalEstimatedComplianceCost()
    {
      LoadingTotalEstimatedComplianceCost = true;
      var client = UnityContainer.Resolve<IAdvisorService>();
      // Passing the client as the async state lets the callback finish the call on the same proxy
      // instance.
      client.BeginGetTotalEstimatedComplianceCost(GetTotalEstimatedComplianceCostCompleted, client);
    }

    public void GetTotalEstimatedComplianceCostCompleted(IAsyncResult result)
    {
      try
      {
        var client = (IAdvisorService)result.AsyncState;
        // Any service or transport error is thrown from the End call and handled in the catch
        // block.
        var cost = client.EndGetTotalEstimatedComplianceCost(result);

        // The callback can run on a worker thread, so bound properties are updated through the UI
        // thread.
        Globals.Instance.InvokeOnUiThread(() =>
        {
          TotalEstimatedComplianceCost = cost;
          LoadingTotalEstimatedComplianceCost = false;
        });
      }
      catch (Exception ex)
      {
        // If this is an "Authentication required" exception, show authentication 
        // dialog immediately, and just return.
        if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(ex))
          return;

        // Reached only when no authentication prompt was shown. When the prompt is shown, the
        // method returns earlier and the loading flag stays true.
        Globals.Instance.InvokeOnUiThread(() =>
        {
          LoadingTotalEstimatedComplianceCost = false;
          UnityContainer.Resolve<ILogger>().Error(NumberOfOutOfComplianceProductsPropertyName, ex);
          Globals.Instance.ShowErrorDialog(ex, StringResources.UnableToReadOutOfComplianceCostsError, StringResources.ErrorTitle);
        });
      }
    }
    #endregion

    #region GetNumberOfOutOfComplianceProducts
    public void GetNumberOfOutOfComplianceProducts()
    {
      LoadingNumberOfOutOfComplianceProducts = true;
      var client = UnityContainer.Resolve<IAdvisorService>();
      // Same pattern as the cost request, with its own loading flag, so each figure shows its own
      // progress.
      client.BeginGetNumberOfOutOfComplianceProducts(GetNumberOfOutOfComplianceProductsCompleted, client);
    }

    public void GetNumberOfOutOfComplianceProductsCompleted(IAsyncResult result)
    {
      try
      {
        var client = (IAdvisorService)result.AsyncState;
        // A failure here affects only this figure; the cost value and its flag are untouched.
        var count = client.EndGetNumberOfOutOfComplianceProducts(result);

        Globals.Instance.InvokeOnUiThread(() =>
        {
          NumberOfOutOfComplianceProducts = count;
          LoadingNumberOfOutOfComplianceProducts = false;
        });
      }
      catch (Exception ex)
      {
        // If this is an "Authentication required" exception, show authentication 
        // dialog immediately, and just return.
        if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(ex))
          return;

        Globals.Instance.InvokeOnUiThread(() =>
        {
          // Reached only when no authentication prompt was shown. Otherwise
          // LoadingNumberOfOutOfComplianceProducts stays true.
          LoadingNumberOfOutOfComplianceProducts = false;
          UnityContainer.Resolve<ILogger>().Error(NumberOfOutOfComplianceProductsPropertyName, ex);
          Globals.Instance.ShowErrorDialog(ex, StringResources.UnableToReadNumberOutOfComplianceError, StringResources.ErrorTitle);
        });
      }
    }

    #endregion

    #region report
    public override void ExportData()
    {
    }

    public override bool CanExportData()
    {
      // Export is turned off for this chart, matching the empty ExportData.
      return false;
    }

    public override string ReportName
    {
      get { return "ComplianceCosts"; }
    }

    public override bool CanReportData()
    {
      // Reporting is available even before any data has loaded.
      return true;
    }
    #endregion

  }
}
