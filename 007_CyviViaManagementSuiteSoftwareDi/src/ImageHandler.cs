/*
 * Caches package and category images on the core's shared folder as low- and high-resolution
 * copies, and hands back web URLs that point at them. Whether a copy already exists is decided by
 * an HTTP HEAD request against the image's URL: a 404 means not cached, and no response at all
 * raises ServerUnreachableException. New images are loaded from a cached URL or a local path,
 * shrunk to fit logo or screenshot bounds, and saved under a name built from an MD5 of the source
 * file. The two sizes are made in parallel and meet at a static Barrier guarded by a static lock.
 * Packages and categories whose settings hold compressed base64 images are converted to stored
 * files, and their settings are rewritten to URLs.
 */
using System;
using System.Collections.Concurrent;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
using CyviVia.SWD.Package.Data;
using static CyviVia.ManagementSuite.Database.RollingLog;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    /// <summary>
    /// Instances carry only the readonly size defaults and folder names, so any number of them can
    /// coexist; the only state shared between calls is the static barrier and its lock.
    /// </summary>
    public sealed class ImageHandler
    {
        #region Parallel Image Handling

        /// <summary>
        /// Shared by every instance and replaced by CreateCachedImage on each call, with one
        /// participant per target size. It stays null until the first such call, which is why
        /// LoadImageAndResizeIfNeeded reaches it only through the null-conditional operator.
        /// </summary>
        private static Barrier _barrier = null;

        /// <summary>
        /// Serializes CreateCachedImage so that only one batch of parallel resizes uses the static
        /// barrier at a time; without it, a second call could replace the barrier while the first
        /// batch is still waiting on it.
        /// </summary>
        private static readonly object _barrierLock = new object();

        #endregion

        #region Cache File Locations

        /// <summary>
        /// Low-res copies sit directly in the policy images folder, and the same relative path is
        /// used both under the UNC share and in the web URL.
        /// </summary>
        public string LowResPolicyImagesCacheDirectory
        {
            get
            {
                return this.PolicyImagesSubdirectory;
            }
        }

        /// <summary>
        /// Produces a nested relative path such as "SWDPolicyImages/HighRes", with a forward slash
        /// so the same string can be used in URLs.
        /// </summary>
        public string HighResPolicyImagesCacheDirectory
        {
            get
            {
                return string.Format("{0}/{1}", this.PolicyImagesSubdirectory, HighResImagesSubdirectory);
            }
        }

        /// <summary>
        /// Resolves the cache folder under the core's UNC share and creates it on first use, so a
        /// later save never fails on a missing folder; Directory.CreateDirectory also creates the
        /// parent, so the high-res path brings both levels into being.
        /// </summary>
        private string PolicyImagesFullPath(bool bIsHiRes)
        {
            string strPath = bIsHiRes ? this.HighResPolicyImagesCacheDirectory : this.LowResPolicyImagesCacheDirectory;
            string strImageFullPath = Path.Combine(CoreApi.GetCoreCyviViaFilesUNCPath(), strPath);

            if (!Directory.Exists(strImageFullPath))
            {
                Directory.CreateDirectory(strImageFullPath);
            }

            return strImageFullPath;
        }

        /// <summary>
        /// Any folders in imageFile are dropped. A high-res request for "C:\img\logo.png" gives
        /// "&lt;core address&gt;/SWDPolicyImages/HighRes/logo.png", so two source files with the
        /// same file name map to the same URL.
        /// </summary>
        public string GetImageFileURL(string imageFile, bool bIsHiRes=false)
        {
            string strSubDir = bIsHiRes ? this.HighResPolicyImagesCacheDirectory : this.LowResPolicyImagesCacheDirectory;

            string strImageFile = Path.GetFileName(imageFile); //strip off any directory info from the image name, we will use our own paths in URLs
            string imageUrl = string.Format("{0}/{1}/{2}", CoreApi.GetCoreAddressPath(), strSubDir, strImageFile);
            return imageUrl;
        }

        #endregion


        #region Default Values

        /// <summary>
        /// Relative folder name used both under the core's UNC share and under its web address.
        /// </summary>
        private readonly string PolicyImagesSubdirectory = "SWDPolicyImages";
        /// <summary>
        /// Low-res logos are bounded to 80 by 80 pixels.
        /// </summary>
        private readonly int DefaultLogoWidth = 80;
        private readonly int DefaultLogoHeight = 80;
        /// <summary>
        /// Low-res screenshots are bounded to 640 by 480 pixels.
        /// </summary>
        private readonly int DefaultScreenShotWidth = 640;
        private readonly int DefaultScreenShotHeight = 480;

        /// <summary>
        /// Subfolder of the policy images folder that holds the high-res copies.
        /// </summary>
        private readonly string HighResImagesSubdirectory = "HighRes";
        /// <summary>
        /// LoadImageAndResizeIfNeeded decides which folder to use by comparing the requested width
        /// with these high-res widths, so they must stay different from the low-res widths; if a
        /// high-res width were set to 80 or 640, the matching low-res copies would be written to
        /// the high-res folder.
        /// </summary>
        private readonly int DefaultHResLogoWidth = 512;
        private readonly int DefaultHResLogoHeight = 512;
        private readonly int DefaultHResScreenShotWidth = 1440;
        private readonly int DefaultHResScreenShotHeight = 900;

        #endregion

        /// <summary>
        /// The constructor is private, so instances are made only through Instance().
        /// </summary>
        private ImageHandler() { }

        /// <summary>
        /// Each call returns a fresh object, not a shared one.
        /// </summary>
        public static ImageHandler Instance()
        {
            return new ImageHandler();
        }

        /// <summary>
        /// Only the bare file name is kept, and the folder is created as a side effect of
        /// PolicyImagesFullPath. For example, "logo.png" at low res becomes "&lt;UNC
        /// share&gt;\SWDPolicyImages\logo.png".
        /// </summary>
        private string UNCCachePath(string imageName, bool bIsHRes = false)
        {
            return Path.Combine(this.PolicyImagesFullPath(bIsHRes), Path.GetFileName(imageName));
        }

        /// <summary>
        /// Sends a HEAD request to the image's URL with a 5-second timeout, first with default
        /// credentials and then, after an authorization failure, with credentials stored for that
        /// host. It returns true when any response arrives, and false on a 404 or any other error
        /// response. It throws ServerUnreachableException when no HTTP response comes back at all,
        /// so callers that only expect true or false must still handle that exception.
        /// </summary>
        private bool IsImageWithResolutionCached(string imageName, bool bIsHRes)
        {
            bool bCached = true;
            string strRemoteImageName = GetImageFileURL(imageName, bIsHRes);

            WebRequest request = WebRequest.Create(strRemoteImageName);
            WebResponse response = null;

            // HEAD fetches only the headers, so existence is checked without downloading the image
            // body.
            request.Timeout = 5000;
            request.Method = "HEAD";
            try
            {
                //try using default credentials.  if that fails, call GetResponse() and fall back to specifying credentials for up
                try
                {
                    request.UseDefaultCredentials = true;
                    response = request.GetResponse();
                }
                catch (WebException wex1)
                {
                    RollingLog.Log("IsImageWithResolutionCached: default credential failed - " + wex1.Message);

                    //if the request was redirected to an up, return the up's WWW-Authenticate Challenge header, else rethrow the exception to the outer catch
                    if (!HttpAuthWebRequest.IsUnauthorized(wex1))
                        throw;

                    //try the uname/pw sent by console on main nav
                    string uname = "";
                    string pw = "";

                    // The host is taken from the image URL, so the stored credentials are looked
                    // up for the same server that answered the request.
                    string host = FileList.ServerFromDirectory(strRemoteImageName);

                    UNCAuthentication uncAuth = new UNCAuthentication();
                    // Initialize is called before GetCredentials. If no credentials are stored for
                    // the host, the original exception goes to the outer catch clauses.
                    uncAuth.Initialize();
                    if (!uncAuth.GetCredentials(host, out uname, out pw))
                        throw wex1;

                    // A WebRequest cannot be sent again once GetResponse has been called on it, so
                    // a new one is built with the same timeout and method.
                    request = WebRequest.Create(strRemoteImageName);
                    request.Timeout = 5000;
                    request.Method = "HEAD";
                    request.Credentials = new NetworkCredential(uname, pw);
                    response = request.GetResponse();
                }
            }

            catch (WebException webex) when (webex.Response == null)
            {
                RollingLog.Log("ImageHandler.IsImageWithResolutionCached: Unable to request image: [" + imageName + "] - exception: [" + webex.Message + "]");
                throw new ServerUnreachableException(webex.Message);
            }
            catch (WebException webex) when ((webex.Response as HttpWebResponse).StatusCode == HttpStatusCode.NotFound)
            {
                bCached = false;
            }
            catch (WebException webex)
            {
                RollingLog.Log("ImageHandler.IsImageCached: Unable to determine if the image: [" + imageName + "] is cached, error was: [" + webex.Message + "]");
                bCached = false;
            }
            finally
            {
                if (response != null)
                {
                    response.Close();
                    response.Dispose();
                }
            }

            return bCached;
        }

        /// <summary>
        /// Returns true if either copy exists, checking high res first, so it makes at most two
        /// HEAD requests. A ServerUnreachableException from either check propagates to the caller.
        /// </summary>
        private bool IsImageCached(string imageURL)
        {
            if(this.IsImageWithResolutionCached(imageURL, true)) // check H res
            {
                return true;
            }

            if(this.IsImageWithResolutionCached(imageURL, false)) // check Low Res
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Opens the file at the given path and reads it without embedded color management and
        /// without full validation of the image data, then applies the same size test;
        /// FileMode.Open throws if the file is missing.
        /// </summary>
        private bool DoesImageNeedToBeResized(string imageName, int width, int height)
        {
            bool bResize = false;

            using (FileStream localFileStream = new FileStream(imageName, FileMode.Open))
            {
                using (Image img = Image.FromStream(localFileStream, false, false))
                {
                    bResize = this.DoesImageNeedToBeResized(img, width, height);
                }
            }

            return bResize;
        }

        /// <summary>
        /// True only when a dimension is strictly larger than its bound, so images are only ever
        /// shrunk, never enlarged. Against 80 by 80, a 100-by-60 image gives true because 100 &gt;
        /// 80, while an 80-by-80 image gives false.
        /// </summary>
        private bool DoesImageNeedToBeResized(Image img, int width, int height)
        {
            bool bResize = false;
            if ((img.Width > width) ||
                (img.Height > height))
            {
                bResize = true;
            }

            return bResize;
        }

        /// <summary>
        /// When a copy exists under either resolution, the image is read through
        /// ImageTools.GetImageFromImageURL using imageName itself; otherwise ImageTools.LoadImage
        /// loads it from imageName.
        /// </summary>
        private Image LoadImage(string imageName)
        {
            if (this.IsImageCached(imageName))
            {
                return ImageTools.GetImageFromImageURL(imageName);
            }

            // image is not cached try to load it locally
            return ImageTools.LoadImage(imageName);
        }

        /// <summary>
        /// Runs once for each target size inside CreateCachedImage's parallel query. It loads and
        /// shrinks the image, waits at the barrier for the other size, and then saves the result as
        /// the hash name plus the source extension, unless that file already exists. It returns
        /// null on any failure. Every exit taken before SignalAndWait must call RemoveParticipant,
        /// or the other task would wait at the barrier forever; bSignaled records whether this task
        /// has already passed the barrier.
        /// </summary>
        private ImageWrapper LoadImageAndResizeIfNeeded(string imageName, int maxWidth, int maxHeight, string tag, string hashName)
        {
            bool bSignaled = false;
            try
            {
                // A maxWidth of 512 or 1440 selects the high-res folder, while 80 or 640 selects
                // the low-res folder.
                Boolean isHRes = (DefaultHResLogoWidth == maxWidth) || (DefaultHResScreenShotWidth == maxWidth);

                Image img = this.LoadImage(imageName);

                if (null == img)
                {
                    RollingLog.Log("ImageHandler.LoadImage: Unable to load image: [" + imageName + "]");
                    // Leaves the barrier so the remaining task's SignalAndWait can complete
                    // without this one.
                    _barrier?.RemoveParticipant();
                    return null;
                }

                // does the image need to be resized?
                if (this.DoesImageNeedToBeResized(img, maxWidth, maxHeight))
                {
                    //resize image to fit defaults
                    img = ImageTools.ResizeImageAndPreserveAspectRatio(img, maxWidth, maxHeight);
                }

                //Wait for the other parallel tasks (resizing for high and low res)
                //before we construct hash
                _barrier?.SignalAndWait();
                // Once this task has signalled, removing it from the barrier would be wrong, so
                // the catch block checks this flag.
                bSignaled = true;
                // The hash comes from the source file, so both sizes share a name such as
                // "<hash>.png" and differ only by folder.
                string fileName = hashName + Path.GetExtension(imageName);

                string uncPath = this.UNCCachePath(fileName, isHRes);

                // save the image to the ICS
                if (false == File.Exists(uncPath))
                {
                    bool result = ImageTools.SaveImage(uncPath, img);
                    if (false == result)
                    {
                        //Possible another thread is currently writing the file
                        //Wait a second and double check file existence
                        System.Threading.Thread.Sleep(1000);
                        if (!File.Exists(uncPath))
                        {
                            RollingLog.Log("ImageHandler.LoadImage: Unable to save local image: [" + imageName + "] to location: [" + uncPath + "]");
                            return null;
                        }
                    }
                }
                // HashName holds the file name with its extension, not a full path.
                return new ImageWrapper {Img = img, Tag = tag, HashName = fileName };
            }
            catch (Exception e)//image too large?
            {
                RollingLog.Log("ImageHandler.LoadImage: Got an exception trying to load image [" + imageName + "], exception was: [" + e.Message + "]");
                // Only a task that has not yet signalled leaves the barrier; see bSignaled above.
                if (!bSignaled)
                {
                    _barrier?.RemoveParticipant();
                }
                return null;
            }
        }

        /// <summary>
        /// When either copy exists, it tries the high-res URL first and falls back to the low-res
        /// URL. It returns null when nothing is cached or both loads return null, and it throws
        /// ServerUnreachableException when the existence check cannot reach the server.
        /// </summary>
        private Image TryToLoadCachedImage(string imageName)
        {
            if (this.IsImageCached(imageName))
            {
                //try loading and returning high res first
                Image cachedImage = ImageTools.GetImageFromImageURL(this.GetImageFileURL(imageName, true), true);
                if (null == cachedImage)
                {
                    cachedImage = ImageTools.GetImageFromImageURL(this.GetImageFileURL(imageName, false), true);
                }
                return cachedImage;
            }

            return null;
        }

        /// <summary>
        /// Holds the static lock for the whole batch. It creates a barrier with one participant per
        /// size, computes the file's MD5 once so that both sizes share a name, and runs both sizes
        /// through a parallel query. Because the query is deferred, the work actually runs when
        /// FirstOrDefault enumerates it, which is still inside the lock.
        /// </summary>
        private ImageWrapper CreateCachedImage(string imageName, int iMaxLowResWidth, int iMaxLowResHeight, int iMaxHighResWidth, int iMaxHighResHeight)
        {
            lock (_barrierLock)
            {
                // create a new cached image then return it
                var sizes = new[] { new { Width = iMaxLowResWidth, Height = iMaxLowResHeight, Tag = "LowRes" }, new { Width = iMaxHighResWidth, Height = iMaxHighResHeight, Tag = "HighRes" } };
                // The sizes array has two entries, so the barrier has two participants.
                _barrier = new Barrier(sizes.Count());
                string hashName = Utilities.MD5HashFile(imageName);
                var results = sizes.AsParallel().Select(img => LoadImageAndResizeIfNeeded(imageName, img.Width, img.Height, img.Tag, hashName));

                //return just high res image load for return to caller
                return results.FirstOrDefault(img => img?.Tag == "HighRes");
            }
        }
        /// <summary>
        /// A cached hit comes back with an empty Tag and with HashName set to imageName exactly as
        /// passed in, not to the hash name. A miss creates both copies within 80 by 80 and 512 by
        /// 512.
        /// </summary>
        public ImageWrapper LoadLogoImage(string imageName)
        {
            Image cachedImage = this.TryToLoadCachedImage(imageName);
            if (null != cachedImage)
            {
                return new ImageWrapper { Img = cachedImage, Tag = string.Empty, HashName = imageName};
            }

            return this.CreateCachedImage(imageName, this.DefaultLogoWidth, this.DefaultLogoHeight,this.DefaultHResLogoWidth, this.DefaultHResLogoHeight);
        }

        /// <summary>
        /// Works like LoadLogoImage but with screenshot bounds of 640 by 480 and 1440 by 900.
        /// </summary>
        public ImageWrapper LoadScreenShotImage(string imageName)
        {
            Image cachedImage = this.TryToLoadCachedImage(imageName);
            if (null != cachedImage)
            {
                return new ImageWrapper { Img = cachedImage, Tag = string.Empty, HashName = imageName };
            }

            return this.CreateCachedImage(imageName, this.DefaultScreenShotWidth, this.DefaultScreenShotHeight, this.DefaultHResScreenShotWidth, this.DefaultHResScreenShotHeight);
        }

        /// <summary>
        /// Saves into the high-res folder under the bare file name of imageName; an existing file
        /// is never overwritten, and the result of the save is not checked.
        /// </summary>
        public void SaveImageUNC(Image img, string imageName)
        {
            string name = Path.GetFileNameWithoutExtension(imageName);
            string fileName = name + Path.GetExtension(imageName);

            string uncPath = this.UNCCachePath(fileName, true);

            if (false == File.Exists(uncPath))
            {
                ImageTools.SaveImage(uncPath, img);
            }
        }

        /// <summary>
        /// For each entry in the list, reads the embedded image setting and its URL setting. When
        /// there is embedded data and the URL setting does not yet hold a URL, it decompresses the
        /// image, shrinks it, saves it to the folder for that resolution, and stores the new URL.
        /// The package is then committed without validation if anything changed or the core host in
        /// the URLs was corrected. Every exception is logged and swallowed, so callers get no
        /// failure signal.
        /// </summary>
        public void ConvertEmbeddedPackageImagesToURLs(Package p)
        {
            try
            {
                if (null == p)
                {
                    RollingLog.Log("ImageHandler.ConvertEmbeddedPackageImagesToURLs: Unable to upgrade package images, invalid package object");
                    return;
                }

                // Each embedded image has one low-res and one high-res entry, each with its own
                // URL setting. The low-res screenshot entries write their URL into the same
                // setting that holds the embedded data, so the high-res screenshot entries are
                // listed first; in list order they still find base64 data rather than a URL.
                var imagesToHandle = new[]
                {
                    new { Name = "PackageLogo", ShortName = "Logo", URLName = "LogoURL", Width = this.DefaultLogoWidth, Height = this.DefaultLogoHeight, HiRes = false },
                    new { Name = "PackageLogo", ShortName = "Logo", URLName = "LogoURLHighRes", Width = this.DefaultHResLogoWidth, Height = this.DefaultHResLogoHeight, HiRes = true },
                    new { Name = "ScreenShot_0", ShortName = "ScreenShot0", URLName = "ScreenShotHighRes_0", Width = this.DefaultHResScreenShotWidth, Height = this.DefaultHResScreenShotHeight, HiRes = true },
                    new { Name = "ScreenShot_1", ShortName = "ScreenShot1", URLName = "ScreenShotHighRes_1", Width = this.DefaultHResScreenShotWidth, Height = this.DefaultHResScreenShotHeight, HiRes = true },
                    new { Name = "ScreenShot_2", ShortName = "ScreenShot2", URLName = "ScreenShotHighRes_2", Width = this.DefaultHResScreenShotWidth, Height = this.DefaultHResScreenShotHeight, HiRes = true },
                    new { Name = "ScreenShot_0", ShortName = "ScreenShot0", URLName = "ScreenShot_0", Width = this.DefaultScreenShotWidth, Height = this.DefaultScreenShotHeight, HiRes = false },
                    new { Name = "ScreenShot_1", ShortName = "ScreenShot1", URLName = "ScreenShot_1", Width = this.DefaultScreenShotWidth, Height = this.DefaultScreenShotHeight, HiRes = false },
                    new { Name = "ScreenShot_2", ShortName = "ScreenShot2", URLName = "ScreenShot_2", Width = this.DefaultScreenShotWidth, Height = this.DefaultScreenShotHeight, HiRes = false },
                };

                bool bChanged = false;
                imagesToHandle.ForEach(imageItem =>
                {
                    string imageFromPackage = p.ESettings.GetSetting(imageItem.Name);
                    string imageURLFromPackage = p.ESettings.GetSetting(imageItem.URLName);
                    // Skipping entries whose URL setting already holds a URL makes a repeat run on
                    // the same package a no-op for that entry.
                    if (!imageFromPackage.IsNullOrEmpty() && !imageURLFromPackage.IsURL())
                    {
                        Image img = DataCompression.ImageFromCompressedBase64String(imageFromPackage);

                        if (this.DoesImageNeedToBeResized(img, imageItem.Width, imageItem.Height))
                        {
                            img = ImageTools.ResizeImageAndPreserveAspectRatio(img, new Size(imageItem.Width, imageItem.Height));
                        }

                        //get image format for cache extension
                        System.Drawing.Imaging.ImageFormat imageFormat = ImageTools.GetImageFormat(img);

                        //construct name and save to cache
                        string imageName = p.Name + "-" + imageItem.ShortName + "." + imageFormat.ToString();

                        // save the image to the ICS
                        if (false == this.IsImageWithResolutionCached(imageName, imageItem.HiRes))
                        {
                            ImageTools.SaveImage(this.UNCCachePath(imageName, imageItem.HiRes), img);
                        }

                        //need to set/update the URL set in the package's ESettings
                        p.ESettings.AddSetting(imageItem.URLName, this.GetImageFileURL(imageName, imageItem.HiRes));
                        bChanged = true;
                    }
                });

                // FixCoreNameInURLsIfNecessary comes first in the condition so it still runs when
                // bChanged is already true; the || operator would otherwise skip it.
                if(this.FixCoreNameInURLsIfNecessary(p) || bChanged)
                {
                    // The changes made to the settings above are persisted only by this commit.
                    p.CommitNoValidate();
                    RollingLog.Log("ImageHandler.ConvertEmbeddedPackageImagesToURLs: Package: [" + p.Name + "] had embedded images and was upgraded or needed to update the URLs");
                }
                
            }
            catch(Exception e)
            {
                RollingLog.Log("ImageHandler.ConvertEmbeddedPackageImagesToURLs: Failed to convert the package: [" + p.Name + "], error was: [" + e.Message + "]");
            }
        }

        /// <summary>
        /// Checks each of eight URL settings and rewrites the host of any URL that does not match
        /// the configured client-connectivity address, compared case-insensitively. It returns true
        /// if anything changed, and the caller must commit the package. Every non-empty value must
        /// be an absolute URI, because new Uri throws UriFormatException otherwise;
        /// ConvertEmbeddedPackageImagesToURLs calls this only after converting embedded data.
        /// </summary>
        public bool FixCoreNameInURLsIfNecessary(Package p)
        {
            if (null == p)
            {
                RollingLog.Log("ImageHandler.FixCoreNameInURLsIfNecessary: Unable to check package core name in URLs, invalid package object");
                return false;
            }

            var urlsToCheck = new[] { "LogoURL", "LogoURLHighRes", "ScreenShot_0", "ScreenShotHighRes_0", "ScreenShot_1", "ScreenShotHighRes_1", "ScreenShot_2", "ScreenShotHighRes_2" };
            string currentCoreName = DBCache.db.CoreFQDN;

            bool bUpdatedCoreNameInURLs = false;
            urlsToCheck.ForEach(url =>
            {
                string base64Image = p.ESettings.GetSetting(url);
                if (!base64Image.IsNullOrEmpty())
                {
                    Uri imageUri = new Uri(base64Image);

                    // This return exits only the lambda, so it skips this one setting and the loop
                    // continues.
                    if (imageUri.Host.ToLower() == CoreApi.CoreAddressFromDefaultClientConnectivity.ToLower())
                        return;

                    UriBuilder bldr = new UriBuilder(imageUri);
                    bldr.Host = CoreApi.CoreAddressFromDefaultClientConnectivity; //hostname must match with core setup settings, i.e. - don't use the machine's hostname() call, which might be different from the configured core name
                    p.ESettings.AddSetting(url, bldr.Uri.ToString());
                    bUpdatedCoreNameInURLs = true;
                    RollingLog.Log("ImageHandler.FixCoreNameInURLsIfNecessary: Core name for image URLs needed to be updated for package: [" + p.Name + "], old setting was: [" + base64Image + "], new setting is: [" + bldr.Uri.ToString() + "]");
                }
            });
            return bUpdatedCoreNameInURLs;
        }

        /// <summary>
        /// Checks every category item in parallel. Each one whose "CategoryImage" setting holds
        /// embedded data is shrunk to logo size, saved to the low-res folder, and given a URL
        /// setting. All upgraded categories are then written back with a single UpdateCategories
        /// call. Exceptions from the parallel body surface as an AggregateException, which this
        /// method does not catch.
        /// </summary>
        public void ConvertEmbeddedCategoryImagesToURLs()
        {
            var dm = LinkDataManager.Instance(LinkUserListItemType.Category);
            // A ConcurrentBag is used because the loop body runs on several threads at once.
            ConcurrentBag<LinkUserListItem> upgradedCategorys = new ConcurrentBag<LinkUserListItem>();
            Parallel.ForEach(dm.UserListItems.AsParallel(), uli =>
            {
                string imageFromPackage = uli.Settings.GetSetting("CategoryImage");
                if (!imageFromPackage.IsNullOrEmpty() && !imageFromPackage.IsURL())
                {
                    Image img = DataCompression.ImageFromCompressedBase64String(imageFromPackage);

                    if (this.DoesImageNeedToBeResized(img, DefaultLogoWidth, DefaultLogoHeight))
                    {
                        img = ImageTools.ResizeImageAndPreserveAspectRatio(img, new Size(DefaultLogoWidth, DefaultLogoHeight));
                    }

                    //get image format for cache extension
                    System.Drawing.Imaging.ImageFormat imageFormat = ImageTools.GetImageFormat(img);

                    //construct name and save to cache
                    string imageName = string.Format("{0}-{1}.{2}", uli.Name, "Category", imageFormat.ToString());

                    // IsImageCached looks for either resolution, but the image is saved only to
                    // the low-res folder.
                    if (false == this.IsImageCached(imageName))
                    {
                        ImageTools.SaveImage(this.UNCCachePath(imageName), img);
                    }

                    //need to set/update the URL set in the category's settings
                    uli.Settings.AddSetting(LinkUserListItem.CategoryImageName, this.GetImageFileURL(imageName));
                    upgradedCategorys.Add(uli);
                }
            });
            // This runs even when no category changed, in which case an empty list is passed.
            dm.UpdateCategories(upgradedCategorys.ToList());
            RollingLog.Log("ImageHandler.ConvertEmbeddedCategoryImagesToURLs: There were: [{0}] categoryies that had embedded images that were upgraded", upgradedCategorys.Count());
        }

    }
}
