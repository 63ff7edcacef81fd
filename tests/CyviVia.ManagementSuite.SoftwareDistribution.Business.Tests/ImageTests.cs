/*
 * Checks how package and category images are cached on a temporary share at two resolutions and
 * served from the core's HTTPS site. The constructor points the core name variable at the loopback
 * address and swaps CoreApi's share-path delegate for the temporary share. It then starts the core
 * server on that share. Dispose undoes all three before deleting the share. Images are built in
 * memory as PNG, and embedded settings hold them as GZip-compressed Base64.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Linq;
using CyviVia.ManagementSuite.Data;
using Xunit;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business.Tests
{
    /// <summary>
    /// Package and category images kept in the image cache on the core's share at two resolutions and shown
    /// from its secure web site (the core's stand-in on 127.0.0.1); categories no longer used are taken off their
    /// packages.
    /// </summary>
    public class ImageTests : CoreDatabase
    {
        /// <summary>
        /// Each test instance gets its own unique folder as the core's files share.
        /// </summary>
        readonly string share = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "swd-images-" + Guid.NewGuid().ToString("N"))).FullName;
        /// <summary>
        /// The original delegate is kept so Dispose can restore it.
        /// </summary>
        readonly Func<string> files = CoreApi.GetCoreCyviViaFilesUNCPath;
        readonly CoreServer core;

        public ImageTests()
        {
            Environment.SetEnvironmentVariable("SECURITY_CORE_NAME", "127.0.0.1");
            CoreApi.GetCoreCyviViaFilesUNCPath = () => share;
            // The server shares the folder the delegate returns, so files written there can be
            // fetched back over HTTP.
            core = new CoreServer(true) { Share = share };
        }

        /// <summary>
        /// The result is Base64 so callers can handle it as text. A new Bitmap is blank, so only
        /// its size matters.
        /// </summary>
        static string Png(int width, int height)
        {
            using (Bitmap bitmap = new Bitmap(width, height))
            using (MemoryStream png = new MemoryStream())
            {
                bitmap.Save(png, ImageFormat.Png);
                return Convert.ToBase64String(png.ToArray());
            }
        }

        /// <summary>
        /// An image as a package or category embeds it: Base64 text of its GZip-compressed bytes.
        /// </summary>
        static string Embedded(int width, int height)
        {
            using (MemoryStream compressed = new MemoryStream())
            {
                using (GZipStream zip = new GZipStream(compressed, CompressionMode.Compress))
                {
                    byte[] png = Convert.FromBase64String(Png(width, height));
                    zip.Write(png, 0, png.Length);
                }
                return Convert.ToBase64String(compressed.ToArray());
            }
        }

        [Fact]
        public void LogoIsCachedAtBothResolutionsThenShownFromTheCore()
        {
            // The logo is written beside the share, not inside it, so the cached copies are the
            // only image files in the share.
            string logo = Path.Combine(share, "..", Path.GetFileName(share) + "-logo.png");
            File.WriteAllBytes(logo, Convert.FromBase64String(Png(1024, 512)));
            // The hash is taken before loading so the cached name can be compared against it.
            string md5 = Utilities.MD5HashFile(logo), cached;
            using (ImageWrapper made = ImageHandler.Instance().LoadLogoImage(logo))
            {
                // A 1024 by 512 logo comes back at 512 by 256, keeping its 2:1 shape.
                Assert.Equal(new Size(512, 256), made.Img.Size);
                cached = made.HashName;
            }
            File.Delete(logo);

            // Both are named by the content's MD5, whatever the file was called.
            Assert.Equal(md5 + ".png", cached);
            Assert.True(File.Exists(Path.Combine(share, "SWDPolicyImages", "HighRes", cached)));
            // The low-resolution copy at the top of the folder is 80 by 40, again 2:1.
            using (Image low = Image.FromFile(Path.Combine(share, "SWDPolicyImages", cached)))
                Assert.Equal(new Size(80, 40), low.Size);
            // Loading by the cached name alone fetches the high-resolution copy from the core, and
            // the request log confirms it.
            using (ImageWrapper shown = ImageHandler.Instance().LoadLogoImage(cached))
                Assert.Equal(new Size(512, 256), shown.Img.Size);
            Assert.Contains(core.Requests, r => r.StartsWith("GET /cyvivia/files/SWDPolicyImages/HighRes/" + cached));
        }

        [Fact]
        public void EmbeddedImagesBecomeCoreUrlsAndUnusedCategoriesLeaveTheirPackages()
        {
            // This installer file on the share is what the package's primary file URL points at.
            File.WriteAllText(Path.Combine(share, "npp.8.6.Installer.exe"), "MZ");
            int office = Core.ExecuteInsert("UserList", new[] { "ListItemName", "ItemType" }, "Office", (int)LinkUserListItemType.Category);
            int tools = Core.ExecuteInsert("UserList", new[] { "ListItemName", "ItemType" }, "Tools", (int)LinkUserListItemType.Category);
            LinkDataManager categories = LinkDataManager.Instance(LinkUserListItemType.Category);
            List<LinkUserListItem> items = categories.UserListItems;
            // Office gets an embedded 200 by 100 image and Tools gets none.
            items.Single(c => c.Name == "Office").Settings.AddSetting(LinkUserListItem.CategoryImageName, Embedded(200, 100));
            categories.UpdateCategories(items);

            Package editor = new Package(Core.ConnectionString)
            {
                Name = "Notepad++ 8.6", Description = "Text editor", Type = TYPES.GENERIC_EXE, PrimaryFile = "https://127.0.0.1/cyvivia/files/npp.8.6.Installer.exe",
                CommandLine = "/S", PrereqCommandLine = "", ShortcutName = "", ShortcutStartMenuPath = "", ConsoleUserIdn = 1, CategoryId = office,
            };
            editor.ESettings.AddSetting("PackageLogo", Embedded(100, 100));
            Assert.True(editor.Commit());
            // Calculator goes straight into Tools, so the category cleanup below must leave it
            // alone.
            Core.ExecuteInsert("PACKAGE", new[] { "Name", "Type", "Category_Idn" }, "Calculator", (int)TYPES.GENERIC_EXE, tools);

            // Conversion writes each image to the share, named from the item with a -Category or
            // -Logo suffix. It then replaces the setting with the core URL of that file.
            ImageHandler.Instance().ConvertEmbeddedCategoryImagesToURLs();
            ImageHandler.Instance().ConvertEmbeddedPackageImagesToURLs(new Package(editor.Id));

            Assert.Equal("https://127.0.0.1/cyvivia/files/SWDPolicyImages/Office-Category.Png", categories.CategoryFromName("Office").Settings.GetSetting(LinkUserListItem.CategoryImageName));
            Assert.True(File.Exists(Path.Combine(share, "SWDPolicyImages", "Office-Category.Png")));
            Package converted = new Package(editor.Id);
            // The URL is compared unescaped because the package name contains a plus sign and a
            // space.
            Assert.Equal("https://127.0.0.1/cyvivia/files/SWDPolicyImages/Notepad++ 8.6-Logo.Png", Uri.UnescapeDataString(converted.ESettings.GetSetting("LogoURL")));
            using (Image high = Image.FromFile(Path.Combine(share, "SWDPolicyImages", "HighRes", "Notepad++ 8.6-Logo.Png")))
                Assert.Equal(new Size(100, 100), high.Size);
            // The 100 by 100 logo keeps its size at high resolution and drops to 80 by 80 at low
            // resolution.
            using (Image low = Image.FromFile(Path.Combine(share, "SWDPolicyImages", "Notepad++ 8.6-Logo.Png")))
                Assert.Equal(new Size(80, 80), low.Size);

            // The categories dialog deletes Office: the package in it is left without a category, the other keeps its own.
            PackageCategoryUseageController usage = PackageCategoryUseageController.Instance(new List<int> { office });
            // Only the package in the deleted category is reported as using it.
            Assert.Equal(new[] { "Notepad++ 8.6" }, usage.UsageData.Select(u => u.PackageName));
            usage.RemoveCategoryIdsFromPackages();
            // A removed category reads back as 0.
            Assert.Equal(0, new Package(editor.Id).CategoryId);
            Assert.Equal(tools, Core.ExecuteScalarP("select Category_Idn from PACKAGE where Name = ?", "Calculator"));
        }

        public override void Dispose()
        {
            // Undoes the constructor before the base class disposes: stops the server, restores
            // the delegate and variable, and deletes the share.
            core.Dispose();
            CoreApi.GetCoreCyviViaFilesUNCPath = files;
            Environment.SetEnvironmentVariable("SECURITY_CORE_NAME", null);
            Directory.Delete(share, true);
            base.Dispose();
        }
    }
}
