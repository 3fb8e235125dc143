/*
 * Describes UL as a fixed four-byte value: MinLength equals MaxLength, which matches the width of
 * the UInt32 it maps to.
 */
using System;

namespace Analysis.Library {
	public class DICOMULRepresentation : IDICOMValueRepresentation {
		public string Name {
			get { return "UL"; }
		}

		public Type ValueType {
			get { return typeof(UInt32); }
		}

		public long MaxLength {
			get { return 4; }
		}

		public long MinLength {
			get { return 4; }
		}

		public bool IsReserved {
			get { return false; }
		}
	}
}
