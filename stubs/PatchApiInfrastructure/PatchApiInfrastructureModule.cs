// Stand-in for the patch API infrastructure's Ninject module: binds its services.
using Ninject.Modules;
using PatchApiInfrastructure.Services;
using PatchApiInfrastructure.Services.PatchProcessStatus;

namespace PatchApiInfrastructure.IoC
{
    public class PatchApiInfrastructureModule : NinjectModule
    {
        public override void Load()
        {
            Bind<IPatchDataService>().To<PatchDataService>();
            Bind<IPatchProcessStatusService>().To<PatchProcessStatusService>();
        }
    }
}
