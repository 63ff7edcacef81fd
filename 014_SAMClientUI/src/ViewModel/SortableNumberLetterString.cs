using System;
using SAM.Client.UI.Comparers;
using Microsoft.Practices.Unity;

namespace SAM.Client.UI.ViewModel
{
    /// <summary>
    /// Helper object that makes sorting number-letter mixed strings possible by specifying a comparer for it.
    /// </summary>
    public class SortableNumberLetterString : IComparable
    {
        #region Private Variables
        /// <summary>
        /// The number-letter mixed string that needs to be sortable.
        /// </summary>
        private readonly string sortableNumberLetterString;
        #endregion
        #region Methods

        /// <summary>
        /// Constructor
        /// </summary>
        public SortableNumberLetterString(string numberLetterString)
        {
            sortableNumberLetterString = numberLetterString;
        }
       
        /// <summary>
        /// Override for CompareTo
        /// </summary>
        public int CompareTo( object obj)
        {
            // The other object is compared through its ToString text, so any object works, but a
            // null obj throws. The text is compared in logical order, where numbers count by their
            // value.
            return StringLogicalComparer.Compare(ToString(), obj.ToString());
        }
        
        /// <summary>
        /// Override for ToString method to return the sortable number-letter mixed value.
        /// </summary>
        public override string ToString()
        {
            return sortableNumberLetterString;
        }
        #endregion
    }

}
