/*
 * Holds one return-code mapping entry that is either a single code or an inclusive range, entered
 * as raw text. Integrate parses RawReturnCodeString through RCHelpers: text containing a colon
 * becomes RangeFrom and RangeTo, ordered low to high, and any other text becomes SingleValue. The
 * collision methods then compare another code or range with this entry, so callers can detect
 * overlapping mappings. All numeric fields start at one fixed value set by ResetValues, and
 * Integrate overwrites only those that match the selection kind.
 */
using System;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    // basic mapped item
    public class InternalReturnCodeMappingItem
    {
        public int SingleValue { get; set; }
        public int RangeFrom { get; set; }
        public int RangeTo { get; set; }
        public String Description { get; set; }
        public DateTime LastDate { get; set; }
        public Boolean IsSuccessState { get; set; }
        public Boolean IsSingleSelection { get; set; }
        public String RawReturnCodeString { get; set; }

        // create a new instance
        public static InternalReturnCodeMappingItem GetInstance()
        {
            InternalReturnCodeMappingItem instance = new InternalReturnCodeMappingItem();
            return instance;
        }

        // constructor
        private InternalReturnCodeMappingItem()
        {
            // The constructor is private, so items are created only through GetInstance, and every
            // numeric field starts at the reset value.
            ResetValues();
        }

        // reset some values
        public void ResetValues()
        {
            SingleValue = -32769;
            RangeFrom = -32769;
            RangeTo = -32769;
        }

        // parse the raw return code string into single or range values
        public void Integrate()
        {
            // Null or empty text leaves every field untouched, including IsSingleSelection from an
            // earlier call.
            if (String.IsNullOrEmpty(RawReturnCodeString))
                return;

            // Text counts as a range exactly when it contains a colon. For example, "1:5" is a
            // range and "3" is a single value.
            IsSingleSelection = (false == RCHelpers.IsRangeSelection(RawReturnCodeString));

            if (true == IsSingleSelection)
            {
                StringToSingleValue();
            }
            else
            {
                // Parse exceptions propagate out of Integrate. If the second number fails,
                // RangeFrom already holds its new value.
                StringToRangeValues();

                // Swap if necessary
                SwapRangeIfNecessary();
            }
        }

        // convert the raw string of the range to the numeric equivalent
        public void StringToRangeValues()
        {
            // Requires text with a colon, because SplitRange returns null otherwise. Only the
            // first two parts are read, so "1:5:9" gives 1 and 5, while "4:" fails to parse its
            // empty second part.
            String[] range = RCHelpers.SplitRange(RawReturnCodeString);
            RangeFrom = RCHelpers.ParseValue(range[0]);
            RangeTo = RCHelpers.ParseValue(range[1]);
        }

        // convert the raw string of the single value to the numeric equivalent
        public void StringToSingleValue()
        {
            SingleValue = RCHelpers.ParseValue(RawReturnCodeString);
        }

        // check for collision with a single value
        public Boolean IsSingleInRangeCollision(int iCode)
        {
            // A single-value entry never reports containment, even when SingleValue equals iCode;
            // IsSingleCollision covers that case.
            if (IsSingleSelection)
                return false;

            return ((iCode >= RangeFrom) && (iCode <= RangeTo));
        }

        // check for collision with a range
        public Boolean IsRangeCollision(int iFrom, int iTo)
        {
            // Makes three inclusive tests, assuming both ranges run low to high. Against 10:20,
            // the range 15:30 hits the first test, 5:12 the second, 5:25 the third, and 21:30 none
            // of them.
            if ((iFrom >= RangeFrom) && (iFrom <= RangeTo))
                return true;

            if ((iTo >= RangeFrom) && (iTo <= RangeTo))
                return true;

            if ((iFrom < RangeFrom) && (iTo > RangeTo))
                return true;

            return false;
        }

        // ranges to exist such that a range including an existing single overlap is identified as a conflict
        public Boolean IsRangeOverlappingSingle(int iFrom, int iTo)
        {
            // The test is inclusive: the range 1:5 overlaps the single value 5 but not 6.
            // IsSingleSelection is not consulted, so the comparison uses whatever SingleValue
            // holds.
            return ((iFrom <= SingleValue) && (iTo >= SingleValue));
        }

        // check for collision with a single value
        public Boolean IsSingleCollision(int iCode)
        {
            // Exact equality only, and, like IsRangeOverlappingSingle, it does not consult
            // IsSingleSelection.
            return (SingleValue == iCode);
        }

        // make sure the range is low->high
        public void SwapRangeIfNecessary()
        {
            if (IsSingleSelection)
                return;

            // For example, "9:2" parses to 9 and 2 and is stored as 2 to 9, the order the
            // inclusive collision checks depend on.
            if (RangeFrom > RangeTo)
            {
                int swap = RangeFrom;
                RangeFrom = RangeTo;
                RangeTo = swap;
            }
        }

        public Boolean IsRangeSelection()
        {            
            // Re-derives the kind from the raw text, so the result can differ from
            // IsSingleSelection if RawReturnCodeString changed after Integrate.
            return RCHelpers.IsRangeSelection(RawReturnCodeString);
        }
    }
}
