/*
 * Tells whether two sequences hold the same items, each the same number of times, in any order.
 */
using System.Collections.Generic;
using System.Linq;

namespace Office365Util
{
    public class ListCompare
    {
        public static bool ScrambledEquals<T>(IEnumerable<T> list1, IEnumerable<T> list2)
        {
            var dict = new Dictionary<T, int>();
            foreach (T s in list1)
            {
                if (dict.ContainsKey(s))
                    dict[s]++;
                else
                    dict.Add(s, 1);
            }
            foreach (T s in list2)
            {
                if (dict.ContainsKey(s))
                    dict[s]--;
                else
                    return false;
            }
            // For example, {a,a,b} against {a,b,b} counts a2 b1, then leaves a1 b-1, so the result
            // is false.
            return dict.Values.All(c => c == 0);
        }
    }
}
