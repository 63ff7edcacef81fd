// Stand-in for Ninject.Web.WebApi's dependency resolver: Web API creates controllers and services through the kernel.
using System;
using System.Collections.Generic;
using System.Web.Http.Dependencies;
using Ninject.Syntax;

namespace Ninject.Web.WebApi
{
    public class NinjectDependencyResolver : NinjectDependencyScope, IDependencyResolver
    {
        private readonly IKernel kernel;

        public NinjectDependencyResolver(IKernel kernel) : base(kernel)
        {
            this.kernel = kernel;
        }

        /// <summary>
        /// A scope per request; what it made is released with it.
        /// </summary>
        public IDependencyScope BeginScope()
        {
            return new NinjectDependencyScope(kernel.BeginBlock());
        }
    }

    public class NinjectDependencyScope : IDependencyScope
    {
        private IResolutionRoot resolutionRoot;

        public NinjectDependencyScope(IResolutionRoot resolutionRoot)
        {
            this.resolutionRoot = resolutionRoot;
        }

        /// <summary>
        /// The service, or null where the kernel can neither find a binding nor make the type itself, so that
        /// Web API falls back to its defaults.
        /// </summary>
        public object GetService(Type serviceType)
        {
            return resolutionRoot.TryGet(serviceType);
        }

        public IEnumerable<object> GetServices(Type serviceType)
        {
            return resolutionRoot.GetAll(serviceType);
        }

        public void Dispose()
        {
            IDisposable block = resolutionRoot as IDisposable;
            if (block != null && !(resolutionRoot is IKernel))
            {
                block.Dispose();
            }
            resolutionRoot = null;
        }
    }
}
