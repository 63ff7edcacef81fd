using System.ComponentModel.DataAnnotations;

namespace PatchApi.Models
{
    /// <summary>
    /// A group of vulnerabilities (a custom vulnerability group) that a device's compliance is checked against.
    /// </summary>
    public class Group
    {
        [Key]
        public int GroupIdn { get; set; }
    }
}
