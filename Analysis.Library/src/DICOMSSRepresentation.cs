/*
 * Describes SS as a fixed two-byte value: MinLength equals MaxLength, which matches the width of
 * the Int16 it maps to.
 */
using System;

namespace Analysis.Library {
	public class DICOMSSRepresentation : IDICOMValueRepresentation {
		public string Name {
			get { return "SS"; }
		}

		public Type ValueType {
			get { return typeof(Int16); }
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
