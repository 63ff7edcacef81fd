/*
 * Chooses whether a graph plots money amounts or counts.
 */
namespace SAM.Client.UI.Enumerations
{
    public enum GraphMode
    {
        Dollars = 0,
        Numbers = 1,
    }
}
