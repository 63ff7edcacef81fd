/*
 * Carries a delivery method's name, id and selection state for display lists. It is serializable
 * and its string form is its name.
 */
using System;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{

    /// <summary>
    /// Summary information of streamed document Delivery Method
    /// </summary>
    [Serializable]
    public class StreamedDocumentSummary
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public StreamedDocumentSummary():this(string.Empty,0,false)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">Delivery Method Name</param>
        /// <param name="id">Delivery Method ID</param>
        public StreamedDocumentSummary(string name, int id)
            : this(name, id, false)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">Delivery Method Name</param>
        /// <param name="id">Delivery ID Name</param>
        /// <param name="bSelected">Whether item is selected</param>
        public StreamedDocumentSummary(string name, int id, bool bSelected)
        {
            // Every constructor ends here. The defaults are an empty name, id 0 and not selected,
            // so Name is null only when null is passed in.
            Name = name;
            Id = id;
            Selected = bSelected;
        }

        /// <summary>
        /// Gets or Sets name of delivery method
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or Sets ID of delivery method
        /// </summary>
        public int Id{get;set;}

        /// <summary>
        /// Gets or sets whether item is selected
        /// </summary>
        public bool Selected { get; set; }

        /// <summary>
        /// Gets the string representation of this object
        /// </summary>
        /// <returns>The name of the delivery method.  This value also can be found from the Name property</returns>
        public override string ToString()
        {
            // Returns Name unchanged, so a list shows the delivery method name; a null Name gives
            // null.
            return this.Name;
        }
   }
}
