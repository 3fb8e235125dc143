/*
 * Describes TM as a non-reserved value typed as TimeSpan, with a length limit that runs from 0 to
 * 16.
 */
using System;

namespace Analysis.Library {
	public class DICOMTMRepresentation : IDICOMValueRepresentation {
		public string Name {
			get { return "TM"; }
		}

		public Type ValueType {
			get { return typeof(TimeSpan); }
		}

		public long MaxLength {
			get { return 16; }
		}

		public long MinLength {
			get { return 0; }
		}

		public bool IsReserved {
			get { return false; }
		}
	}
}
