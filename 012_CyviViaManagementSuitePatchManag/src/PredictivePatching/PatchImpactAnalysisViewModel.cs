/*
 * Holds the state of a patch impact analysis: the vulnerabilities it was built with, the chosen
 * targets, the applications and machines found at risk, and a set of flags that raise
 * PropertyChanged for a bound view. Setting CalculationIsRunning or CancellingIsRunning recomputes
 * whether a calculation may start, whether targets may change, whether the status is shown and
 * whether a pilot group may be suggested. The two other running flags drive their own status
 * flags. The visible application and machine lists are computed on a thread-pool task under
 * separate locks, and the machine list can be cut down to pilot candidates.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.SoftwareDistribution.Business;

namespace CyviVia.ManagementSuite.PatchManagement.PredictivePatching
{
  public class PatchImpactAnalysisViewModel: INotifyPropertyChanged
  {
    #region Private Fields
    /// <summary>
    /// Separate locks let the application list and the machine list be refreshed at the same time
    /// without blocking each other.
    /// </summary>
    private readonly object machinesAtRiskLock = new object();
    private readonly object appsAtRiskLock = new object();
    /// <summary>
    /// Last results handed out by the two Get...Visible methods; GetMachinesAtRiskVisibleCount
    /// reads the machine one.
    /// </summary>
    private List<ApplicationAtRiskListNode> _applicationsAtRiskVisible;
    private List<MachineAtRiskListNode> _machinesAtRiskVisible;
    private bool _canRunCalculation;
    private bool _calculationIsRunning;
    private bool _isCalculationStatusVisible;
    private bool _cancellingIsRunning;
    private bool _canSuggestPilotGroup;
    private bool _suggestBestPilotMachines;
    private bool _suggestBestPilotMachinesRunning;
    private bool _isSuggestPilotGroupStatusVisible;
    private bool _computeNoOfUnpatchedMachinesRunning;
    private bool _isComputeNoOfUnpatchedMachinesStatusVisible;
    private bool _canChangeTargets;
    #endregion

    #region Public Properties
    public List<Vulnerability> Vulnerabilities { get; private set; }
    public List<ApplicationAtRiskListNode> ApplicationsAtRisk { get; private set; }
    public List<Target> TargetedObjects { get; private set; }
    public List<TaskQuery> TargetedQueries { get; private set; }
    public List<TargetTimeZone> TargetedTimeZones { get; private set; }
    public List<MachineAtRiskListNode> MachinesAtRisk { get; private set; }

    /// <summary>
    /// Uses a thread-pool task only to take the lock; the result is the same list object as
    /// ApplicationsAtRisk, not a copy. If the token is already cancelled the delegate does not run
    /// and the await throws OperationCanceledException.
    /// </summary>
    public async Task<List<ApplicationAtRiskListNode>> GetApplicationsAtRiskVisible(CancellationToken token) 
    {
      await Task.Factory.StartNew(() => {
        lock(appsAtRiskLock){
          _applicationsAtRiskVisible = ApplicationsAtRisk;
        }
      }, token);
      
      return _applicationsAtRiskVisible;
    }
    
    public async Task<List<MachineAtRiskListNode>> GetMachinesAtRiskVisible(CancellationToken token) 
    {
      // There are three outcomes. With suggestion off, the whole machine list is shown. With
      // suggestion on but not running, the previous result is returned unchanged. Only while
      // SuggestBestPilotMachinesRunning is true is a new filtered list built.
      await Task.Factory.StartNew(() => {
        lock(machinesAtRiskLock){
            if (!SuggestBestPilotMachines)
            {
                _machinesAtRiskVisible = MachinesAtRisk;
                return;
            }

            // do a final machine filtering if SuggestBestPilotMachines is requested; 
            // we are looking for pilot candidates that have
            // - equally highest priority vulnerabilities (machine risk criticality)
            // - almost same weights (except for Patches)
            if (!SuggestBestPilotMachinesRunning)  // skip changes, will display the previously filtered groups;
            {;
                return;
            }
            
            // A new list is built rather than the old one cleared, so a list already returned to a
            // caller is not changed.
            _machinesAtRiskVisible = new List<MachineAtRiskListNode>();
            // First throws on an empty sequence, so this branch needs at least one machine, the
            // same condition CanSuggestPilotGroup checks. Example: A(2,1,0), B(2,1,0), C(2,0,5)
            // gives prototype A or B and visible A and B. The patch-count tie-break never changes
            // which machines are kept, since only the three risk counts are compared.
            var prototype = MachinesAtRisk
                .OrderByDescending(m => m.AppsWithCriticalRisk)
                .ThenByDescending(m => m.AppsWithHighRisk)
                .ThenByDescending(m => m.AppsWithMediumRisk)
                .ThenByDescending(m => m.MachineAtRisk.Patches.Count)
                .First();
            MachinesAtRisk.ForEach(machineAtRisk =>
            {
                if(IsBestPilotCandidate(prototype, machineAtRisk))
                    _machinesAtRiskVisible.Add(machineAtRisk);
            });
        }
      }, token);

      return _machinesAtRiskVisible;
    }

    /// <summary>
    /// Reads the list last assigned by GetMachinesAtRiskVisible, outside the lock.
    /// </summary>
    internal int GetMachinesAtRiskVisibleCount(){
      return _machinesAtRiskVisible.Count;
    }

    public List<int> TargetMachines { get; private set; }

    /// <summary>
    /// Assigned only from the setters of CalculationIsRunning and CancellingIsRunning, so it stays
    /// false until one of them is set.
    /// </summary>
    public bool CanRunCalculation
    {
      get
      {
        return _canRunCalculation;
      }
      private set
      {
        _canRunCalculation = value;
        if (PropertyChanged != null)
        {
          PropertyChanged(this, new PropertyChangedEventArgs("CanRunCalculation"));
        }
      }
    }

    public bool CalculationIsRunning
    {
      get
      {
        return _calculationIsRunning;
      }
      set
      {
        _calculationIsRunning = value;
        if (PropertyChanged != null)
        {
          PropertyChanged(this, new PropertyChangedEventArgs("CalculationIsRunning"));
        }
        // Example: setting this to true with targets present gives CanRunCalculation false,
        // CanChangeTargets false and IsCalculationStatusVisible true. Setting it back to false
        // restores the first two only if CancellingIsRunning is also false and, for
        // CanRunCalculation, TargetMachines is not empty.
        CanRunCalculation = !_calculationIsRunning && !_cancellingIsRunning && TargetMachines.Any();
        CanChangeTargets = !_calculationIsRunning && !_cancellingIsRunning;
        IsCalculationStatusVisible = _calculationIsRunning || _cancellingIsRunning;
        // Independent of the calculation state; it is recomputed here so it reflects the current
        // contents of MachinesAtRisk.
        CanSuggestPilotGroup = !_suggestBestPilotMachinesRunning && MachinesAtRisk.Any();
      }
    }

    public bool IsCalculationStatusVisible
    {
      get
      {
        return _isCalculationStatusVisible;
      }
      private set
      {
        _isCalculationStatusVisible = value;
        if (PropertyChanged != null)
        {
          PropertyChanged(this, new PropertyChangedEventArgs("IsCalculationStatusVisible"));
        }
      }
    }

    public bool CancellingIsRunning
    {
      get
      {
        return _cancellingIsRunning;
      }
      set
      {
        _cancellingIsRunning = value;
        if (PropertyChanged != null)
        {
          PropertyChanged(this, new PropertyChangedEventArgs("CancellingIsRunning"));
        }
        // Same derivation as in CalculationIsRunning, so whichever of the two flags is set last
        // leaves every derived flag consistent with both.
        CanRunCalculation = !_calculationIsRunning && !_cancellingIsRunning && TargetMachines.Any();
        CanChangeTargets = !_calculationIsRunning && !_cancellingIsRunning;
        IsCalculationStatusVisible = _calculationIsRunning || _cancellingIsRunning;
        CanSuggestPilotGroup = !_suggestBestPilotMachinesRunning && MachinesAtRisk.Any();
      }
    }

    public bool CanSuggestPilotGroup
    {
      get
      {
        return _canSuggestPilotGroup;
      }
      private set
      {
        _canSuggestPilotGroup = value;
        if (PropertyChanged != null)
        {
          PropertyChanged(this, new PropertyChangedEventArgs("CanSuggestPilotGroup"));
        }
      }
    }

    /// <summary>
    /// Raises only its own change and recomputes no derived flag; GetMachinesAtRiskVisible and
    /// IsBestPilotCandidate read it on each call.
    /// </summary>
    public bool SuggestBestPilotMachines
    {
      get
      {
        return _suggestBestPilotMachines;
      }
      set
      {
        _suggestBestPilotMachines = value;
        if (PropertyChanged != null)
        {
          PropertyChanged(this, new PropertyChangedEventArgs("SuggestBestPilotMachines"));
        }
      }
    }

    public bool SuggestBestPilotMachinesRunning
    {
      get
      {
        return _suggestBestPilotMachinesRunning;
      }
      set
      {
        _suggestBestPilotMachinesRunning = value;
        if (PropertyChanged != null)
        {
          PropertyChanged(this, new PropertyChangedEventArgs("SuggestBestPilotMachinesRunning"));
        }
        // The status is shown exactly while the suggestion runs, and no new suggestion can be
        // started meanwhile.
        IsSuggestPilotGroupStatusVisible = _suggestBestPilotMachinesRunning;
        CanSuggestPilotGroup = !_suggestBestPilotMachinesRunning && MachinesAtRisk.Any();
      }
    }

    public bool IsSuggestPilotGroupStatusVisible
    {
      get
      {
        return _isSuggestPilotGroupStatusVisible;
      }
      private set
      {
        _isSuggestPilotGroupStatusVisible = value;
        if (PropertyChanged != null)
        {
          PropertyChanged(this, new PropertyChangedEventArgs("IsSuggestPilotGroupStatusVisible"));
        }
      }
    }

    public bool ComputeNoOfUnpatchedMachinesRunning
    {
      get
      {
        return _computeNoOfUnpatchedMachinesRunning;
      }
      set
      {
        _computeNoOfUnpatchedMachinesRunning = value;
        if (PropertyChanged != null)
        {
          PropertyChanged(this, new PropertyChangedEventArgs("ComputeNoOfUnpatchedMachinesRunning"));
        }
        // The status flag simply mirrors the running flag.
        IsComputeNoOfUnpatchedMachinesStatusVisible = _computeNoOfUnpatchedMachinesRunning;
      }
    }

    public bool IsComputeNoOfUnpatchedMachinesStatusVisible
    {
      get
      {
        return _isComputeNoOfUnpatchedMachinesStatusVisible;
      }
      private set
      {
        _isComputeNoOfUnpatchedMachinesStatusVisible = value;
        if (PropertyChanged != null)
        {
          PropertyChanged(this, new PropertyChangedEventArgs("IsComputeNoOfUnpatchedMachinesStatusVisible"));
        }
      }
    }

    public bool CanChangeTargets
    {
      get
      {
        return _canChangeTargets;
      }
      private set
      {
        _canChangeTargets = value;
        if (PropertyChanged != null)
        {
          PropertyChanged(this, new PropertyChangedEventArgs("CanChangeTargets"));
        }
      }
    }

    /// <summary>
    /// Plain auto-property, so changing it raises no PropertyChanged.
    /// </summary>
    public bool TargetsChanged { get; internal set; }
    #endregion

    #region C'Tor
    /// <summary>
    /// The lists start empty rather than null because the setters call Any() on TargetMachines and
    /// MachinesAtRisk. CanChangeTargets starts true so targets can be edited before any
    /// calculation. The vulnerability list is stored as passed.
    /// </summary>
    public PatchImpactAnalysisViewModel(List<Vulnerability> vulnerabilities)
    {
      CanChangeTargets = true;
      Vulnerabilities = vulnerabilities;
      ApplicationsAtRisk = new List<ApplicationAtRiskListNode>();
      TargetedObjects = new List<Target>();
      TargetedQueries = new List<TaskQuery>();
      TargetedTimeZones = new List<TargetTimeZone>();
      MachinesAtRisk = new List<MachineAtRiskListNode>();
      TargetMachines = new List<int>();
    }
    #endregion

    #region PropertyChanged Event
    public event PropertyChangedEventHandler PropertyChanged;
    #endregion
    
    #region Private Methods
    /// <summary>
    /// A machine qualifies when its critical, high and medium counts all equal the prototype's; the
    /// patch count is not compared. With suggestion off, every machine qualifies.
    /// </summary>
    private bool IsBestPilotCandidate(MachineAtRiskListNode prototype, MachineAtRiskListNode machine){
      return !SuggestBestPilotMachines 
        || (SuggestBestPilotMachines 
            && machine.AppsWithCriticalRisk == prototype.AppsWithCriticalRisk 
            && machine.AppsWithHighRisk == prototype.AppsWithHighRisk 
            && machine.AppsWithMediumRisk == prototype.AppsWithMediumRisk);
    }

    private static Predicate<T> And<T>(params Predicate<T>[] predicates)
    {
      return delegate (T item) {
        foreach (Predicate<T> innerPredicate in predicates) {
          if (!innerPredicate(item))
           return false;
        }
        return true;    
      };
    }
    #endregion
  }
}
