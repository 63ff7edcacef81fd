/*
 * Device entity for the OData model, keyed by Id. The Description on MacAddr supplies the column
 * name the filter translator writes, and Groups is a contained navigation under each device.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Web;
using Microsoft.AspNet.OData.Builder;

namespace PatchApi.Models
{
    public class Device
    {
        [Key]
        public int Id { get; set; }
        public string Name { get; set; }
        public string DeviceId { get; set; }

        [Description("\"Computer\".\"Network\".\"NIC Address\"")]
        public string MacAddr { get; set; }

        [Contained]
        public IList<Group> Groups { get; set; } 
    }
}
