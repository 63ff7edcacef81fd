/*
 * A plain data holder for one graph value: a numeric Count plus its tooltip, label, product text
 * and integer Idn.
 */
namespace SAM.Client.UI.ViewModel
{
    public class GraphCounter
    {
        public double Count { get; set; }
        public string ToolTip { get; set; }
        public string Label { get; set; }
        public string Product { get; set; }
        public int Idn { get; set; }

        public GraphCounter()
        {
        }
    }
}
