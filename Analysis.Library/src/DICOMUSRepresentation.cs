/*
 * Describes US as a fixed two-byte value: MinLength equals MaxLength, which matches the width of
 * the UInt16 it maps to.
 */
using System;

namespace Analysis.Library {
	public class DICOMUSRepresentation : IDICOMValueRepresentation {
		public string Name {
			get { return "US"; }
		}

		public Type ValueType {
			get { return typeof(UInt16); }
		}

		public long MaxLength {
			get { return 2; }
		}

		public long MinLength {
			get { return 2; }
		}

		public bool IsReserved {
			get { return false; }
		}
	}
}
