// Stand-in for the patch API's signed-in user: the console user that a request's token names.
namespace Quamenia.ManagementSuite.PatchApiInfrastructure
{
    public class AuthenticatedUser
    {
        /// <summary>
        /// The console user's ConsoleUser_Idn.
        /// </summary>
        public int Idn { get; set; }

        public string Name { get; set; }
    }
}
