/*
 * Pairs a series header, null until set, with DataParameter entries that callers add one per
 * slice. Add accepts only DataParameter, so the cast in the indexer holds.
 */
using System.Collections;
using Analysis.Library;

namespace Analysis.Control {
    /// <summary>
    /// The header of a series and one DataParameter per slice, in slice order.
    /// </summary>
    public class Parameter {
        private HeaderInformation header;
        private ArrayList dataParameters;

        public Parameter() {
            header = null;
            dataParameters = new ArrayList();
        }

        public HeaderInformation Header {
            get { return header; }
            set { header = value; }
        }

        public DataParameter this[int index] {
            get { return (DataParameter)dataParameters[index]; }
        }

        public int Count {
            get { return dataParameters.Count; }
        }

        public int Add(DataParameter parameter) {
            // Returns the position the entry took, which is Count - 1 after the call.
            return dataParameters.Add(parameter);
        }
    }
}
