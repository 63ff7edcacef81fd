// Stand-in for Ninject.Web.Common's HTTP modules: they run the kernel's own IHttpModule bindings in each
// HttpApplication and end the objects scoped to a request when it ends.
using System;
using System.Web;
using Ninject.Activation.Caching;

namespace Ninject.Web.Common
{
    /// <summary>
    /// Releases the objects the kernel keeps for a request (InRequestScope) when the request ends.
    /// </summary>
    public class OnePerRequestHttpModule : IHttpModule
    {
        public void Init(HttpApplication context)
        {
            context.EndRequest += (sender, e) =>
            {
                IKernel kernel = new Bootstrapper().Kernel;
                if (kernel != null)
                {
                    kernel.Components.Get<ICache>().Clear(((HttpApplication)sender).Context);
                }
            };
        }

        public void Dispose()
        {
        }
    }
}

namespace Ninject.Web.Common.WebHost
{
    /// <summary>
    /// Initializes, in each HttpApplication, the IHttpModules bound in the kernel.
    /// </summary>
    public class NinjectHttpModule : IHttpModule
    {
        public void Init(HttpApplication context)
        {
            foreach (IHttpModule module in new Bootstrapper().Kernel.GetAll<IHttpModule>())
            {
                module.Init(context);
            }
        }

        public void Dispose()
        {
        }
    }
}

namespace Ninject.Web.Common
{
    /// <summary>
    /// Injects the kernel's bindings into the HttpApplication's [Inject] members.
    /// </summary>
    public class HttpApplicationInitializationHttpModule : IHttpModule
    {
        private readonly Func<IKernel> lazyKernel;

        public HttpApplicationInitializationHttpModule(Func<IKernel> lazyKernel)
        {
            this.lazyKernel = lazyKernel;
        }

        public void Init(HttpApplication context)
        {
            lazyKernel().Inject(context);
        }

        public void Dispose()
        {
        }
    }
}
