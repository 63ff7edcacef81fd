/*
 * Holds an image together with two string labels, and frees the image when disposed; the
 * disposedValue flag makes any later Dispose call do nothing.
 */
using System;
using System.Drawing;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    public class ImageWrapper : IDisposable
    {
        private bool disposedValue;

        public Image Img { get; set; }
        public string Tag { get; set; }
        public string HashName { get; set; }

        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposedValue)
            {
                if (disposing)
                {
                    if (Img != null)
                        Img.Dispose();
                }

                // This flag is set even when disposing is false, so a later Dispose(true) skips
                // freeing Img.
                this.disposedValue = true;
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
        }
    }
}
