/*
 * Describes SQ as a string-typed, reserved value whose length may run from 0 up to Int64.MaxValue,
 * so no practical upper limit applies.
 */
using System;

namespace Analysis.Library {
	public class DICOMSQRepresentation : IDICOMValueRepresentation {
		public string Name {
			get { return "SQ"; }
		}

		public Type ValueType {
			get { return typeof(string); }
		}

		public long MaxLength {
			get { return Int64.MaxValue; }
		}

		public long MinLength {
			get { return 0; }
		}

		public bool IsReserved {
			get { return true; }
		}
	}
}
