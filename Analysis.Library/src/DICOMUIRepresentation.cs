/*
 * Describes UI as a non-reserved string value with a length of at most 64. The length properties
 * are typed Int64, which is the same type as long in the other files.
 */
using System;

namespace Analysis.Library {
	public class DICOMUIRepresentation : IDICOMValueRepresentation {
		public string Name {
			get { return "UI"; }
		}

		public Type ValueType {
			get { return typeof(string); }
		}

		public Int64 MaxLength {
			get { return 64; }
		}

		public Int64 MinLength {
			get { return 0; }
		}

		public bool IsReserved {
			get { return false; }
		}
	}
}
