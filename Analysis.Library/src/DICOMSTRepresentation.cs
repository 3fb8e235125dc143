/*
 * Describes ST as a string value that is not marked reserved and whose length may run from 0 to
 * 1024.
 */
using System;

namespace Analysis.Library {
	public class DICOMSTRepresentation : IDICOMValueRepresentation {
		public string Name {
			get { return "ST"; }
		}

		public Type ValueType {
			get { return typeof(string); }
		}

		public long MaxLength {
			get { return 1024; }
		}

		public long MinLength {
			get { return 0; }
		}

		public bool IsReserved {
			get { return false; }
		}
	}
}
