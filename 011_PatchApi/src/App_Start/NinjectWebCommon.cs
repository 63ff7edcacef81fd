/*
 * Wires Ninject into the ASP.NET pipeline before the application starts. The assembly attribute
 * makes the runtime call Start, which hooks assembly resolution, registers the per-request and
 * Ninject HTTP modules, and then has the bootstrapper build the kernel through CreateKernel.
 * CreateKernel binds the framework services, loads the infrastructure module and the identity
 * service, and installs the kernel as Web API's dependency resolver.
 */
using System;
using System.Web;
using System.Web.Http;

using CYVIVIA.AssemblyResolver;
using Microsoft.Web.Infrastructure.DynamicModuleHelper;
using Ninject;
using Ninject.Web.Common;
using Ninject.Web.Common.WebHost;
using Ninject.Web.WebApi;
using PatchApi.Common;
using PatchApiInfrastructure.IoC;

[assembly: PreApplicationStartMethod(typeof(PatchApi.App_Start.NinjectWebCommon), "Start")]

namespace PatchApi.App_Start
{
    public static class NinjectWebCommon 
    {
        private static readonly Bootstrapper bootstrapper = new Bootstrapper();

        /// <summary>
        /// Starts the application
        /// </summary>
        public static void Start() 
        {
            // Runs before the kernel is built, so types loaded during the bindings can be found
            // through the install-path handler.
            LDAssemblyResolver.Init();
            DynamicModuleUtility.RegisterModule(typeof(OnePerRequestHttpModule));
            DynamicModuleUtility.RegisterModule(typeof(NinjectHttpModule));
            bootstrapper.Initialize(CreateKernel);
        }
        
        /// <summary>
        /// Stops the application.
        /// </summary>
        public static void Stop()
        {
            bootstrapper.ShutDown();
        }
        
        /// <summary>
        /// Creates the kernel that will manage your application.
        /// </summary>
        /// <returns>The created kernel.</returns>
        private static IKernel CreateKernel()
        {
            var kernel = new StandardKernel();
            try
            {
                kernel.Bind<Func<IKernel>>().ToMethod(ctx => () => new Bootstrapper().Kernel);
                kernel.Bind<IHttpModule>().To<HttpApplicationInitializationHttpModule>();

                RegisterServices(kernel);
                GlobalConfiguration.Configuration.DependencyResolver = new NinjectDependencyResolver(kernel);
                return kernel;
            }
            catch
            {
                // A kernel that failed partway is disposed before the exception is rethrown, so no
                // half-built container is left behind.
                kernel.Dispose();
                throw;
            }
        }

        /// <summary>
        /// Load your modules or register your services here!
        /// </summary>
        /// <param name="kernel">The kernel.</param>
        private static void RegisterServices(IKernel kernel) 
        {
            kernel.Load(new PatchApiInfrastructureModule());
            kernel.Bind<IIdentityService>().To<IdentityService>();
        }
    }
}
