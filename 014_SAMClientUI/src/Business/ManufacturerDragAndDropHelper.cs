/*
 * Sorts a manufacturer drag-and-drop into a scenario, using the dragged source manufacturers and
 * the drop target. The single static method first decides what kind of sources were dragged: all
 * of them merged, at least one with a parent group, or neither. It then checks the destination:
 * none, merged, without a parent, or a member of a group. The result is the matching enum value,
 * and a null source collection gives Invalid.
 */
namespace SAM.Client.UI.Business
{
    using System.Collections.Generic;
    using System.Linq;
    using Enumerations;
    using ViewModel.Administration.Interfaces;

    public static class ManufacturerDragAndDropHelper
    {
        public static ManufacturerDragAndDropScenario DetermineScenario(IEnumerable<IManufacturerInfoViewModel> selectedSourceManufacturers, IManufacturerInfoViewModel destinationManufacturer)
        {
            if (selectedSourceManufacturers == null)
                return ManufacturerDragAndDropScenario.Invalid;

            // The number of merged sources is compared with the total. An empty selection gives 0
            // == 0 and so falls into this merged branch. The sequence is enumerated twice here.
            if ((selectedSourceManufacturers.Count(ssm => ssm.IsMerged)).Equals(selectedSourceManufacturers.Count()))
            {
                if (destinationManufacturer == null)
                    return ManufacturerDragAndDropScenario.MergedSourceToNothing;

                if (destinationManufacturer.IsMerged)
                    return ManufacturerDragAndDropScenario.MergedSourceToMergedDestination;

                // This destination is not merged, and a ParentManufacturerId of zero or less means
                // it belongs to no group. A positive id falls through to the merged-child result.
                if (destinationManufacturer.ParentManufacturerId <= 0)
                    return ManufacturerDragAndDropScenario.MergedSourceToUnmergedDestination;

                return ManufacturerDragAndDropScenario.MergedSourceToMergedChildDestination;
            }

            // Reached only when at least one source is not merged. A single source with a positive
            // ParentManufacturerId makes the selection mixed, for example one standalone
            // manufacturer dragged together with one group member.
            if (selectedSourceManufacturers.Any(ssm => ssm.ParentManufacturerId > 0))
            {
                if (destinationManufacturer == null)
                    return ManufacturerDragAndDropScenario.MixedSourceToNothing;

                if (destinationManufacturer.IsMerged)
                    return ManufacturerDragAndDropScenario.MixedSourceToMergedDestination;

                if (destinationManufacturer.ParentManufacturerId <= 0)
                    return ManufacturerDragAndDropScenario.MixedSourceToUnmergedDestination;

                return ManufacturerDragAndDropScenario.MixedSourceToMergedChildDestination;
            }

            // Here at least one source is not merged and no source has a parent, so every source
            // counts as a standalone manufacturer.
            if (destinationManufacturer == null)
                return ManufacturerDragAndDropScenario.UnmergedSourceToNothing;

            if (destinationManufacturer.IsMerged)
                return ManufacturerDragAndDropScenario.UnmergedSourceToMergedDestination;

            if (destinationManufacturer.ParentManufacturerId <= 0)
                return ManufacturerDragAndDropScenario.UnmergedSourceToUnmergedDestination;

            return ManufacturerDragAndDropScenario.UnmergedSourceToMergedChildDestination;
        } 
    }
}
