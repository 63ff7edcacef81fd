/*
 * Abstract base for chart view models that drives a shared load cycle. Init refreshes when the
 * chart has no data, Refresh clears the data and runs GetDataCommand, and that command calls the
 * subclass's GetData. ChartState gates the command, since fetching is blocked while it is Loading,
 * and every change to it is broadcast through the default Messenger. Subclasses supply the data
 * checks and the export and report hooks. The base adds report dispatch, shared export error
 * handling, a helper that builds GraphCounter items, and static brush palettes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using System.Windows.Media;

using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Practices.Unity;

using SAM.Client.UI.Commands;
using SAM.Client.UI.Converters;
using SAM.Client.UI.Enumerations;
using SAM.Client.UI.InventoryService;
using SAM.Client.UI.Logging;
using SAM.Client.UI.Resources;
using SAM.Client.UI.Utility;
using Microsoft.Win32;

namespace SAM.Client.UI.ViewModel.Charts
{
  public abstract class ChartViewModel : ViewModelBase, IChartViewModel
  {
    public const string ChartStateChangedMessage = "ChartStateChangedMessage";

    #region Contractor
    private readonly IUnityContainer _unityContainer;
    /// <summary>
    /// Used by subclasses to resolve service clients and the logger on demand.
    /// </summary>
    public IUnityContainer UnityContainer
    {
      get { return _unityContainer; }
    }

    protected ChartViewModel(IUnityContainer container)
    {
      _unityContainer = container;
    }
    #endregion
 
    #region Exposed Methods
    public virtual void Init()
    {
      if (!DoesChartHaveData)
      {
        Refresh();
      }
    }

    /// <summary>
    /// CanExecute is false while ChartState is Loading, so a second refresh during a load is
    /// ignored rather than clearing data mid-request.
    /// </summary>
    public virtual void Refresh()
    {
      // Only Refresh if we can actually retrieve the data...
      if (GetDataCommand.CanExecute(null))
      {
        // Clearing comes before Execute so each fetch starts from a cleared state. GetData may set
        // fresh placeholders afterwards.
        ClearData();

        GetDataCommand.Execute(null);
      }
    }

    public virtual void Export()
    {
      if (DoesChartHaveData)
      {
        ExportData();
      }
    }

    public virtual void Report()
    {
      // ReportName is passed as the command parameter, so the ReportCommand built around this view
      // model receives the report name at execution.
      if (ReportCommand.CanExecute(ReportName))
      {
        ReportCommand.Execute(ReportName);
      }
    }

    public ICommand ReportCommand
    {
      get { return _reportCommand ?? (_reportCommand = new ReportCommand(this)); }
    }

    private ICommand _reportCommand;

    public abstract void ClearData();
    public abstract bool DoesChartHaveData { get; }
    public RelayCommand GetDataCommand
    {
      // Created once and cached, so RaiseCanExecuteChanged in the ChartState setter reaches the
      // same instance the UI is bound to.
      get { return _getDataCommand ?? (_getDataCommand = new RelayCommand(RefreshData, CanRefreshData)); }
    }

    private RelayCommand _getDataCommand;

    public virtual bool CanRefresh()
    {
      return CanRefreshData();
    }

    private bool CanRefreshData()
    {
      // The only condition for fetching: any state other than Loading allows it.
      return ChartState != DataViewState.Loading;
    }

    private void RefreshData()
    {
      GetData();
    }

    public abstract void GetData();
    #endregion


    public const string ChartStatePropertyName = "ChartState";
    private DataViewState _chartState;
    public DataViewState ChartState
    {
      get
      {
        return _chartState;
      }
      set
      {
        // Assigning the current state again does nothing, so no duplicate message or command
        // re-query is sent.
        if (_chartState.Equals(value))
        {
          return;
        }

        _chartState = value;
        RaisePropertyChanged(ChartStatePropertyName);

        // Broadcast with an empty string payload on the ChartStateChangedMessage token. Listeners
        // get no details and must read ChartState themselves.
        Messenger.Default.Send(string.Empty, ChartStateChangedMessage);
        // Makes bound controls re-query CanRefreshData, enabling or disabling the data command as
        // Loading begins or ends.
        GetDataCommand.RaiseCanExecuteChanged();
      }
    }
   

    public const string YaxisIntervalPropertyName = "YaxisInterval";
    /// <summary>
    /// Starts at 1 until a subclass computes an interval from its data.
    /// </summary>
    private double _yaxisInterval = 1;
    public double YaxisInterval
    {
      get { return _yaxisInterval; }
      set
      {
        if (_yaxisInterval.Equals(value))
        {
          return;
        }

        _yaxisInterval = value;
        RaisePropertyChanged(YaxisIntervalPropertyName);
      }
    }

    #region Exports
    public abstract void ExportData();
    public abstract bool CanExportData();
    public abstract string ReportName { get; }
    public abstract bool CanReportData();
    #endregion


    /// <summary>
    /// Called from export catch blocks. The message serves both as the log text and as the
    /// Messenger token under which the exception is sent.
    /// </summary>
    public void HandleExportException(Exception ex, string message)
    {
      // If this is an "Authentication required" exception, show authentication 
      // dialog immediately, and just return.
      if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(ex))
        return;

      // The authentication check runs first. When it handles the error, the method returns early
      // and the progress dialog is not closed here.
      Globals.Instance.InvokeOnUiThread(() =>
      {
        Globals.Instance.CloseProgressDialog();
        UnityContainer.Resolve<ILogger>().Error(message, ex);
        Messenger.Default.Send(ex, message);
      });
    }

    #region Utility

    public const int NumberOfTopProducts = 5;

    /// <summary>
    /// The label fills both Product and Label, and a null count becomes 0. Trailing whitespace is
    /// trimmed from the tooltip, so one ending in a newline gets no blank last line; for example,
    /// count null with tooltip "A\n" gives Count 0 and ToolTip "A".
    /// </summary>
    public static GraphCounter GetGraphCounter(int productIdn, string toolTip, string label, double? count)
    {
      var chartCounter = new GraphCounter
      {
        Product = label,
        ToolTip = toolTip.TrimEnd(),
        Label = label,
        Idn = productIdn,
        Count = count.HasValue ? count.Value : 0
      };

      return chartCounter;
    }

    /// <summary>
    /// Static and shared by every chart instance. It holds five brushes, as does
    /// GradientStopBlueBrushes.
    /// </summary>
    public static readonly List<SolidColorBrush> GradientStartBlueBrushes = new List<SolidColorBrush>
    {
      //Dark
      new SolidColorBrush(Color.FromArgb(0xFF, 0x13, 0x4E, 0xA6)),
      //Medium
      new SolidColorBrush(Color.FromArgb(0xFF, 0x60, 0x97, 0xEB)),
      //Light
      new SolidColorBrush(Color.FromArgb(0xFF, 0xB8, 0xD3, 0xFB)),
      new SolidColorBrush(Color.FromArgb(0xFF, 0xb8, 0xd4, 0xff)),
      new SolidColorBrush(Color.FromArgb(0xFF, 0xde, 0xe9, 0xf9)),
    };

    public static readonly List<SolidColorBrush> GradientStopBlueBrushes = new List<SolidColorBrush>
    {
      //Dark
      new SolidColorBrush(Color.FromArgb(0xFF, 0x04, 0x34, 0x7c)),
      //Medium
      new SolidColorBrush(Color.FromArgb(0xFF, 0x29, 0x6b, 0xce)),
      //Light
      new SolidColorBrush(Color.FromArgb(0xFF, 0x67, 0xa2, 0xfa)),
      new SolidColorBrush(Color.FromArgb(0xFF, 0x9d, 0xc2, 0xfa)),
      new SolidColorBrush(Color.FromArgb(0xFF, 0xbf, 0xd8, 0xfc)),
    };

    /// <summary>
    /// Ten fixed brushes that subclasses pick by item position to color individual items.
    /// </summary>
    public static readonly List<SolidColorBrush> IndeterminantBrushes = new List<SolidColorBrush>
    {
      new SolidColorBrush(Color.FromArgb(0xFF, 0xEE, 0x60, 0x00)),
      new SolidColorBrush(Color.FromArgb(0xFF, 0x1a, 0x33, 0x49)),
      new SolidColorBrush(Color.FromArgb(0xFF, 0xd6, 0xbf, 0x87)),
      new SolidColorBrush(Color.FromArgb(0xFF, 0x4F, 0x93, 0xCF)),
      new SolidColorBrush(Color.FromArgb(0xFF, 0x4A, 0x34, 0x0D)),
      new SolidColorBrush(Color.FromArgb(0xFF, 0x78, 0x86, 0x93)),
      new SolidColorBrush(Color.FromArgb(0xFF, 0xFC, 0xD0, 0x62)),
      new SolidColorBrush(Color.FromArgb(0xFF, 0xB9, 0xDE, 0xED)),
      new SolidColorBrush(Color.FromArgb(0xFF, 0x5C, 0x66, 0x31)),
      new SolidColorBrush(Color.FromArgb(0xFF, 0xA3, 0xB6, 0x8C)),
    };

    #endregion
  }
}
