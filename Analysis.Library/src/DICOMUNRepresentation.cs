/*
 * Describes UN as a reserved byte-array value with no effective upper length, because MaxLength is
 * Int64.MaxValue.
 */
using System;

namespace Analysis.Library {
	public class DICOMUNRepresentation : IDICOMValueRepresentation {
		public string Name {
			get { return "UN"; }
		}

		public Type ValueType {
			get { return typeof(byte[]); }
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
