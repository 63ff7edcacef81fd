/*
 * Builds a chart of products whose installations were never used, and exports those rows to a CSV
 * file. GetData requests the top NumberOfTopProducts (five) unused products from the inventory
 * service. The callback drops entries without a positive unit price and keeps the rest in
 * NeverUsed for export. It then turns them into colored graph items with tooltips and sets
 * ChartState to Loaded or LoadedNoData. A non-null NeverUsedGraphCounter counts as having data,
 * and reporting follows that test. Export writes a UTF-8 CSV through a save dialog and announces
 * success or failure through the Messenger.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Practices.Unity;
using SAM.Client.UI.Controls;
using SAM.Client.UI.Commands;
using SAM.Client.UI.Enumerations;
using SAM.Client.UI.Extensions;
using SAM.Client.UI.InventoryService;
using SAM.Client.UI.Logging;
using SAM.Client.UI.Utility;
using SAM.Client.UI.Resources;
using SAM.Client.UI.Converters;
using Microsoft.Win32;

namespace SAM.Client.UI.ViewModel.Charts
{
  public class EstimatedSavingsFromNeverUsedInstallationsViewModel : ChartViewModel
  {
    #region Overriden Methods
    public EstimatedSavingsFromNeverUsedInstallationsViewModel(IUnityContainer container)
      : base(container)
    {
    }

    public override void GetData()
    {
      GetLeastUsedProducts(NumberOfTopProducts);
    }

    public override void ClearData()
    {
      // Null makes DoesChartHaveData and CanReportData false until GetLeastUsedProducts assigns a
      // new collection.
      NeverUsedGraphCounter = null;
    }

    public override bool DoesChartHaveData
    {
      // An empty collection counts as data, and GetLeastUsedProducts assigns one before sending
      // the request.
      get { return NeverUsedGraphCounter != null; }
    }
    #endregion

    #region Private Variables
    public const string NeverUsedGraphCounterPropertyName = "NeverUsedGraphCounter";
    private ObservableCollection<GraphCounterViewModel> _neverUsedGraphCounter;

    private const string NeverUsedPropertyName = "NeverUsed";
    private ObservableCollection<NotUsedProductSummary> _neverUsed;

    private RelayCommand _neverUsedCostExportCommand;
    #endregion

    #region Public Properties
    public ObservableCollection<GraphCounterViewModel> NeverUsedGraphCounter
    {
      get
      {
        return _neverUsedGraphCounter;
      }
      set
      {
        if (_neverUsedGraphCounter == value)
          return;

        _neverUsedGraphCounter = value;        
        RaisePropertyChanged(NeverUsedGraphCounterPropertyName);
      }
    }

    public ObservableCollection<NotUsedProductSummary> NeverUsed
    {
      get
      {
        return _neverUsed;
      }
      set
      {
        if (_neverUsed == value)
          return;

        _neverUsed = value;       
        // No property-changed event is raised here. Instead the export command re-checks
        // CanExportData, which depends on this list.
        NeverUsedCostExportCommand.RaiseCanExecuteChanged();
      }
    }

    public RelayCommand NeverUsedCostExportCommand
    {
      get
      {
        // CanExecute is CanExportData, so export is enabled only when NeverUsed has rows.
        return _neverUsedCostExportCommand ?? (_neverUsedCostExportCommand = new RelayCommand(
          NeverUsedCostExport,
          CanExportData));
      }
    }
    #endregion

    #region Get Least Used Products

    public void GetLeastUsedProducts(int topCount)
    {
      // Assigned before the request, so the chart holds a non-null, empty item list while loading.
      NeverUsedGraphCounter = new ObservableCollection<GraphCounterViewModel>();

      // Loading disables GetDataCommand through the ChartState setter until the callback sets a
      // final state.
      ChartState = DataViewState.Loading;
      var client = UnityContainer.Resolve<IInventoryService>();
      client.BeginGetTopUnusedProducts(topCount, GetLeastUsedProductsCompleted, client);
    }

    public void GetLeastUsedProductsCompleted(IAsyncResult result)
    {
      try
      {
        var client = (IInventoryService)result.AsyncState;
        var productSummaries = client.EndGetTopUnusedProducts(result);
        // Keeps only products with a positive unit price. For example, prices 0, 12.5 and 40 leave
        // two rows. If every price is 0 the list is empty and the state becomes LoadedNoData.
        productSummaries = new ObservableCollection<NotUsedProductSummary>(productSummaries.Where(ps => ps.UnitPrice > 0));
        Globals.Instance.InvokeOnUiThread(() =>
        {
          // The graph items are built from the same filtered rows that export uses.
          NeverUsed = productSummaries;
          var neverUsedCounter = CreateGetLeastUsedSummaryList(productSummaries);
          NeverUsedGraphCounter = neverUsedCounter;
          ChartState = productSummaries != null && productSummaries.Count > 0 ? DataViewState.Loaded : DataViewState.LoadedNoData;
        });
      }
      catch (Exception ex)
      {
        Globals.Instance.InvokeOnUiThread(() =>
        {
          // Logging is wrapped so a failure to resolve or use the logger does not stop the state
          // reset and dialog below.
          try
          {
            UnityContainer.Resolve<ILogger>().Error("Exception while trying to read/process Never Used product data", ex);
          }
          catch
          {
            // just swallow error
          }

          // If this is an "Authentication required" exception, show authentication 
          // dialog immediately, and just return.
          if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(ex))
            return;

          // Reached only when no authentication prompt was shown. Otherwise ChartState stays
          // Loading.
          ChartState = DataViewState.LoadedNoData;

          Globals.Instance.ShowErrorDialog(ex, StringResources.UnableToReadUnusedProductsError, StringResources.ErrorTitle);
        });
      }
    }
    #endregion

    #region Export
    public override bool CanExportData()
    {
      // Null and empty both disable export.
      if (NeverUsed == null || !NeverUsed.Any())
        return false;

      return true;
    }

    public override void ExportData()
    {
      // Goes through the command so the CanExportData check also applies when the base Export
      // calls this.
      if (NeverUsedCostExportCommand.CanExecute(null))
      {
        NeverUsedCostExportCommand.Execute(null);
      }
    }

    public void NeverUsedCostExport()
    {
      var dlg = new SaveFileDialog { Filter = StringResources.CSVFileFilter };
      var dialogResult = dlg.ShowDialog();
      // ShowDialog returns a nullable bool. Cancel or a null result ends the export before
      // anything is written or the progress dialog is shown.
      if (!dialogResult.GetValueOrDefault(false))
        return;

      MemoryStream stream = null;
      StreamWriter csvWriter = null;
      Stream fileStream = null;
      try
      {
        Globals.Instance.ShowProgressDialog(StringResources.ExportingNeverUsedCountStatus);
        stream = new MemoryStream();
        // StreamWriter defaults to UTF-8 without a byte order mark; the mark is added by hand
        // further down.
        csvWriter = new StreamWriter(stream);

        var headerSb = new StringBuilder();
        // Each header field is wrapped in double quotes and separated by commas, giving five
        // columns in the same order as each data line.
        headerSb.Append('"');
        headerSb.Append(StringResources.ProductColumnHeader).Append("\",\"");
        headerSb.Append(StringResources.EstimatedSavingsIfReclaimedColumnHeader).Append("\",\"");        
        headerSb.Append(StringResources.NeverUsedInstallationsColumnHeader).Append("\",\"");
        headerSb.Append(StringResources.TotalInstallationsColumnHeader).Append("\",\"");              
        headerSb.Append(StringResources.UnitPriceColumnHeader).Append("\"");

        csvWriter.WriteLine(headerSb.ToString());

        foreach (var ns in NeverUsed)
        {
          // Each row repeats the quoted five-column layout. Values are formatted through the
          // currency and number converters with the current UI culture.
          var csvLine = string.Format(
            "\"{0}\",\"{1}\",\"{2}\",\"{3}\",\"{4}\"",
            ns.ProductSummary.ToProductNameAndVersion(),
            new CurrencyConverter().Convert(ns.TotalValue, null, 2, CultureInfo.CurrentUICulture),
            new NumberConverter().Convert(ns.ProductSummary.NeverUsedQty, null, 0, CultureInfo.CurrentUICulture),
            new NumberConverter().Convert(ns.ProductSummary.InstalledQty, null, 0, CultureInfo.CurrentUICulture),
            new CurrencyConverter().Convert(ns.UnitPrice, null, 2, CultureInfo.CurrentUICulture));

          csvWriter.WriteLine(csvLine);
        }

        // Flushing the writer pushes its buffered text into the memory stream; without it ToArray
        // could miss the last lines.
        csvWriter.Flush();
        stream.Flush();
        // Prepends the UTF-8 byte order mark so readers of the file can detect its encoding.
        var toBeWritten = Encoding.UTF8.GetPreamble().Concat(stream.ToArray()).ToArray();
        // The file is opened only after all rows are built, so a failure while formatting leaves
        // it unopened.
        fileStream = dlg.OpenFile();
        fileStream.Write(toBeWritten, 0, toBeWritten.Length);
        fileStream.Flush();
        Globals.Instance.CloseProgressDialog();
        // Sends the chosen file name under the ExportNeverUsedCostCompleted token to whatever
        // listens for it.
        Messenger.Default.Send(dlg.SafeFileName, "ExportNeverUsedCostCompleted");
      }
      catch (Exception ex)
      {
        // Unless the error is an authentication demand, this closes the progress dialog, logs the
        // error and sends the exception under the ExportNeverUsedCostError token.
        HandleExportException(ex, "ExportNeverUsedCostError");
      }
      finally
      {
        // Runs on success and on failure. Each stream is closed only if it was created before the
        // exception.
        if (csvWriter != null)
          csvWriter.Close();
        if (stream != null)
          stream.Close();                
        if (fileStream != null)
          fileStream.Close();
      }
    }

    #endregion

    #region Utility
    private ObservableCollection<GraphCounterViewModel> CreateGetLeastUsedSummaryList(IEnumerable<NotUsedProductSummary> productSummaries)
    {
      var values = new ObservableCollection<GraphCounterViewModel>();

      double maxCost = 0;
      var idx = 0;
      // Builds one graph item per summary, in the order the list provides.
      foreach (var summary in productSummaries)
      {
        var text = new StringBuilder();
        string productNameVersion = Utils.GetProductNameVersion(new ProductSummaryDetail()
        {
          ProductName = summary.ProductSummary.ProductName,
          ProductVersion = summary.ProductSummary.ProductVersion
        });

        text.AppendLine(productNameVersion);
        
        // After the name and version line, the tooltip has lines for savings, never-used count,
        // total installations and unit price, each filled into a resource template.
        text.AppendFormat(
          StringResources.EstimatedSavingsIfReclaimedTemplate,
          new CurrencyConverter().Convert(summary.TotalValue, null, 2, CultureInfo.CurrentUICulture));
        text.AppendLine();

        text.AppendFormat(
          StringResources.NeverUsedInstallationsTemplate,
          new NumberConverter().Convert(summary.ProductSummary.NeverUsedQty, null, 0, CultureInfo.CurrentUICulture));
        text.AppendLine();

        text.AppendFormat(
          StringResources.TotalInstallationsTemplate,
          new NumberConverter().Convert(summary.ProductSummary.InstalledQty, null, 0, CultureInfo.CurrentUICulture));
        text.AppendLine();

        // The last tooltip line has no trailing newline, and GetGraphCounter also trims trailing
        // whitespace.
        text.AppendFormat(
         StringResources.UnitPriceTemplate,
         new CurrencyConverter().Convert(summary.UnitPrice, null, 2, CultureInfo.CurrentUICulture));

        var label = Utils.GetProductNameVersion(new ProductSummaryDetail()
        {
          ProductName = summary.ProductSummary.ProductName,
          ProductVersion = summary.ProductSummary.ProductVersion
        });

        // TotalValue is the bar value, so the chart compares estimated savings per product.
        var graphCounter = GetGraphCounter(summary.ProductSummary.Product_Idn, text.ToString(), label, summary.TotalValue);

        // The color is chosen by the item's position in IndeterminantBrushes.
        values.Add(new GraphCounterViewModel(graphCounter, IndeterminantBrushes[idx], summary.ProductSummary));

        idx++;

        // The index wraps to zero when it reaches the count of GradientStopBlueBrushes, which is
        // five.
        if (idx >= GradientStopBlueBrushes.Count)
        {
          idx = 0;
        }

        // Tracks the largest TotalValue. For example, values 120, 480 and 75 give 480; with no
        // rows it stays 0.
        if (summary.TotalValue > maxCost)
        {
          maxCost = summary.TotalValue;
        }
      }

      // Called on the UI thread from the callback, so the axis interval changes together with the
      // new items.
      YaxisInterval = Utils.ComputeInterval(maxCost);
      return values;
    }
    #endregion

    #region report

    public override string ReportName
    {
      get { return "NeverUsedInstallationsByCost"; }
    }

    public override bool CanReportData()
    {
      // Reporting follows DoesChartHaveData, so it is also offered while loading, when the item
      // collection is non-null but empty.
      return DoesChartHaveData;
    }

    #endregion
  }
}
