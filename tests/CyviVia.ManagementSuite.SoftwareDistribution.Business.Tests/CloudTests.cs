using System;
using System.Net;
using System.Text;
using Amazon.S3;
using Amazon.S3.Model;
using CyviVia.ManagementSuite.Data;
using Xunit;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business.Tests
{
    /// <summary>
    /// A package whose files are kept in cloud storage (the emulators on 127.0.0.1): its folder is
    /// listed, its file hashed, the package saved, and a download address made for the devices.
    /// </summary>
    public class CloudTests : CoreDatabase
    {
        [Theory]
        [InlineData("S3")]
        [InlineData("AZ")]
        public void PackageFileInCloudStorageIsListedHashedAndDownloadable(string kind)
        {
            string storage = "packages-" + Guid.NewGuid().ToString("N").Substring(0, 12);
            using (CloudStorage cloud = new CloudStorage(kind == "S3" ? "s3rver" : "azurite-blob"))
            {
                string folder;
                if (kind == "S3")
                {
                    // The bucket's region sends the client to AWS unless its endpoint setting names the stand-in.
                    Environment.SetEnvironmentVariable("AWS_ENDPOINT_URL_S3", "http://127.0.0.1:" + cloud.Port);
                    using (AmazonS3Client s3 = new AmazonS3Client("S3RVER", "S3RVER", new AmazonS3Config { RegionEndpoint = Amazon.RegionEndpoint.USEast1, RequestChecksumCalculation = Amazon.Runtime.RequestChecksumCalculation.WHEN_REQUIRED }))
                    {
                        s3.PutBucket(storage);
                        s3.PutObject(new PutObjectRequest { BucketName = storage, Key = "editor/npp.8.6.Installer.exe", ContentBody = "MZ", UseChunkEncoding = false });
                        s3.PutObject(new PutObjectRequest { BucketName = storage, Key = "editor/readme.txt", ContentBody = "readme", UseChunkEncoding = false });
                        s3.PutObject(new PutObjectRequest { BucketName = storage, Key = "editor/plugins/spell.exe", ContentBody = "MZ", UseChunkEncoding = false });
                    }
                    int credential = Core.ExecuteInsert("CloudStorageCredential", new[] { "UniqueName", "AccessKey", "SecurityKey", "Type" },
                        "stand-in", CryptoHelper.EncryptWithCore("S3RVER", CryptoHelper.Strength.AES256), CryptoHelper.EncryptWithCore("S3RVER", CryptoHelper.Strength.AES256), 1);
                    Core.ExecuteInsert("CloudStorage", new[] { "Storage", "Type", "Region", "CloudStorageCredential_Idn" }, storage, 1, "us-east-1", credential);
                    folder = "S3:" + storage + ":\\editor\\";
                }
                else
                {
                    // Azurite's account, reached through the connection string the credential keeps.
                    string connection = "DefaultEndpointsProtocol=http;AccountName=devstoreaccount1;AccountKey=Eby8vdM02xNOcqFlqUwJPLlmEtlCDXJ1OUzFT50uSRZ6IFsuFq2UVErCz4I6tq/K1SZFPTOtr/KBHBeksoGMGw==;" +
                        "BlobEndpoint=http://127.0.0.1:" + cloud.Port + "/devstoreaccount1;";
                    Microsoft.Azure.Storage.Blob.CloudBlobContainer container = Microsoft.Azure.Storage.Blob.BlobAccountExtensions.CreateCloudBlobClient(
                        Microsoft.Azure.Storage.CloudStorageAccount.Parse(connection)).GetContainerReference(storage);
                    container.Create();
                    container.GetBlockBlobReference("editor/npp.8.6.Installer.exe").UploadText("MZ");
                    container.GetBlockBlobReference("editor/readme.txt").UploadText("readme");
                    container.GetBlockBlobReference("editor/plugins/spell.exe").UploadText("MZ");
                    int credential = Core.ExecuteInsert("CloudStorageCredential", new[] { "UniqueName", "AccessKey", "Type" },
                        "devstoreaccount1", CryptoHelper.EncryptWithCore(connection, CryptoHelper.Strength.AES256), 2);
                    Core.ExecuteInsert("CloudStorage", new[] { "Storage", "Type", "CloudStorageCredential_Idn" }, storage, 2, credential);
                    folder = "AZ:" + storage + ":/editor/";
                }

                // The package dialog's file browser.
                using (FileList list = new FileList(folder, "*.exe", null, null, true, null))
                {
                    Assert.Equal(new[] { "npp.8.6.Installer.exe" }, list.Files);
                    Assert.Equal(new[] { "plugins" }, list.Directories);
                }

                // The package's hashes, as Package.Hash takes them from its files.
                using (Hasherizer hasherizer = new Hasherizer())
                    Assert.Equal(("m421EO9CuO1Uo3EmNv2lWk+M/NVJPiC3SrAM1POXny0=", "rGrV2bmXV8OoePLSdazhmA=="), hasherizer.HasherizeSha256AndMD5Types(folder + "npp.8.6.Installer.exe"));

                // The package dialog saves the package when its file is there; the devices download it from an address made for them.
                Func<string, Package> package = file => new Package(Core.ConnectionString)
                {
                    Name = "Notepad++ " + file, Description = "", Type = TYPES.GENERIC_EXE, PrimaryFile = folder + file, CommandLine = "/S",
                    PrereqCommandLine = "", ShortcutName = "", ShortcutStartMenuPath = "", ConsoleUserIdn = 1,
                };
                Package editor = package("npp.8.6.Installer.exe");
                Assert.True(editor.Commit());
                Assert.Contains("is not valid", Assert.ThrowsAny<Exception>(() => package("npp.8.5.Installer.exe").Commit()).Message);
                using (WebClient download = new WebClient())
                    Assert.Equal("MZ", Encoding.UTF8.GetString(download.DownloadData(Package.GetCloudPkgDownloadURL(new Package(editor.Id).PrimaryFile, DateTime.UtcNow.AddHours(1), 0))));

                // A download that may not overwrite leaves a local file that is already there as it was.
                string objectName = null, local = System.IO.Path.GetTempFileName();
                try
                {
                    System.IO.File.WriteAllText(local, "kept");
                    Assert.False(Package.GetCloudApiInstance(folder + "readme.txt", ref objectName).DownloadFileToLocal(objectName, local, false));
                    Assert.Equal("kept", System.IO.File.ReadAllText(local));
                }
                finally
                {
                    System.IO.File.Delete(local);
                }
            }
        }
    }
}
