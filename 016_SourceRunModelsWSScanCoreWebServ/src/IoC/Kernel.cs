// The web service's Ninject kernel: the patch API infrastructure's services, bound as 011's NinjectWebCommon binds them.
using Ninject;
using PatchApiInfrastructure.IoC;

namespace WSVulnerabilityCore.IoC
{
	public static class Kernel
	{
		public static readonly IKernel Instance = new StandardKernel(new PatchApiInfrastructureModule());
	}
}
