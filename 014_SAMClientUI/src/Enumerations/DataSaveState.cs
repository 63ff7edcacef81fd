/*
 * Stages of a save operation, from unknown through outcome.
 */
namespace SAM.Client.UI.Enumerations
{
    public enum DataSaveState
    {
        Unknown = 0,
        Saving = 1,
        SaveSuccess = 2,
        SaveError = 3
    }
}
