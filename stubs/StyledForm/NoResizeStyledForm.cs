// Stand-in for the suite's fixed-size styled form: a StyledForm that the user cannot resize and that keeps
// its designed size on load.
namespace CyviVia.ManagementSuite.StyledForm
{
    public class NoResizeStyledForm : StyledForm
    {
        public NoResizeStyledForm()
        {
            FixedSized = true;
            NoResizeOnLoad = true;
        }
    }
}
