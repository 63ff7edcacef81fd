// Stand-in for Ninject.Web.Common's bootstrapper: holds the site's one kernel.
using System;

namespace Ninject.Web.Common
{
    public class Bootstrapper
    {
        private static IKernel kernelInstance;

        /// <summary>
        /// The kernel that Initialize made (shared by every Bootstrapper).
        /// </summary>
        public IKernel Kernel
        {
            get { return kernelInstance; }
        }

        public void Initialize(Func<IKernel> createKernelCallback)
        {
            if (kernelInstance != null)
            {
                throw new InvalidOperationException("The bootstrapper is already initialized.");
            }
            kernelInstance = createKernelCallback();
        }

        public void ShutDown()
        {
            if (kernelInstance != null)
            {
                kernelInstance.Dispose();
                kernelInstance = null;
            }
        }
    }
}
