/*
 * Records a true or false flag for each pair of integers, kept in one dictionary under a "one.two"
 * string key, and counts the true flags for a given first or second value.
 */
using System;
using System.Collections.Generic;

namespace CyviVia.ManagementSuite.PatchManagement
{
    /// <summary>
    /// used by patch properties dialog.
    /// For a given deployment list the changes that the
    /// user makes, so when they make adjustments to the chosen
    /// list, you just apply the changes before saving.
    /// </summary>
    class TwoWayLookupBool
    {
        // <one.two:bool>, <vul.machine:bool>
        Dictionary<String, Boolean> dict = new Dictionary<String, Boolean>();

        String OneTwoKey(Int32 one, Int32 two)
        {
            return string.Format("{0}.{1}", one, two);
        }

        /// <summary>
        /// SetBool(3, 12, true) stores true under "3.12"; setting the same pair again overwrites
        /// it.
        /// </summary>
        internal void SetBool(Int32 one, Int32 two, Boolean scan)
        {
            String onetwo = OneTwoKey(one, two);
            dict[onetwo] = scan;
        }

        /// <summary>
        /// A pair that was never set reads as false.
        /// </summary>
        internal Boolean GetBool(Int32 one, Int32 two)
        {
            Boolean result = false;
            String onetwo = OneTwoKey(one, two);
            dict.TryGetValue(onetwo, out result);
            return result;
        }

        /// <summary>
        /// Matches the prefix "one."; for one = 3 that matches "3.12" but not "33.12". Pairs stored
        /// as false are not counted.
        /// </summary>
        internal Int32 GetCountForOne(Int32 one)
        {
            String oneDot = String.Format("{0}.", one);
            Int32 result = 0;
            var enumerator = dict.Keys.GetEnumerator();
            while (enumerator.MoveNext())
            {
                String onetwo = enumerator.Current;
                if (onetwo.StartsWith(oneDot))
                {
                    Boolean scan = dict[onetwo];
                    if (scan)
                        result++;
                }
            }
            return result;
        }

        /// <summary>
        /// Matches the suffix ".two"; for two = 2 that matches "3.2" but not "3.12".
        /// </summary>
        internal Int32 GetCountForTwo(Int32 two)
        {
            String dotTwo = String.Format(".{0}", two);
            Int32 result = 0;
            var enumerator = dict.Keys.GetEnumerator();
            while (enumerator.MoveNext())
            {
                String onetwo = enumerator.Current;
                if (onetwo.EndsWith(dotTwo))
                {
                    Boolean scan = dict[onetwo];
                    if (scan)
                        result++;
                }
            }
            return result;
        }

        internal void Clear()
        {
            dict.Clear();
        }
    }
}
