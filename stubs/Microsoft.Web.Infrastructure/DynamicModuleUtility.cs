// Stand-in for Microsoft.Web.Infrastructure's dynamic module registration: hands the module to ASP.NET's own.
using System;
using System.Web;

namespace Microsoft.Web.Infrastructure.DynamicModuleHelper
{
    public static class DynamicModuleUtility
    {
        /// <summary>
        /// Adds the IHttpModule type to every HttpApplication of the site; callable while the site's
        /// pre-application-start methods run.
        /// </summary>
        public static void RegisterModule(Type moduleType)
        {
            HttpApplication.RegisterModule(moduleType);
        }
    }
}
