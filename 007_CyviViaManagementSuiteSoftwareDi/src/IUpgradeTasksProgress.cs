/*
 * Progress callback for processing files: each call names the current file and gives its index and
 * the total file count.
 */
using System.Web.Services.Protocols;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;
using Microsoft.Win32;
using System.Data.SqlClient;

using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.SoftwareDistribution.Data;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    public interface IUpgradeTasksProgress
    {
        void ProcessingFile(string filename, int fileIndex, int totalFiles);
    }
}
