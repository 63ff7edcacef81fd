/*
 * Kinds of manufacturer drag-and-drop, built from three source kinds (merged, mixed, unmerged) and
 * four target kinds.
 */
namespace SAM.Client.UI.Enumerations
{
    public enum ManufacturerDragAndDropScenario
    {
        /// <summary>
        /// Zero is Invalid, so an unassigned value of this enum is Invalid.
        /// </summary>
        Invalid = 0,
        /// <summary>
        /// Values 1 to 12 are grouped by source kind, each taking the four target kinds in the same
        /// order.
        /// </summary>
        MergedSourceToMergedChildDestination = 1,
        MergedSourceToMergedDestination = 2,
        MergedSourceToNothing = 3,
        MergedSourceToUnmergedDestination = 4,
        MixedSourceToMergedChildDestination = 5,
        MixedSourceToMergedDestination = 6,
        MixedSourceToNothing = 7,
        MixedSourceToUnmergedDestination = 8,
        UnmergedSourceToMergedChildDestination = 9,
        UnmergedSourceToMergedDestination = 10,
        UnmergedSourceToNothing = 11,
        UnmergedSourceToUnmergedDestination = 12,
    }
}
