/*
 * Describes UT as a non-reserved string value whose length may run from 0 up to 4294967293.
 */
using System;

namespace Analysis.Library {
	public class DICOMUTRepresentation : IDICOMValueRepresentation {
		public string Name {
			get { return "UT"; }
		}

		public Type ValueType {
			get { return typeof(string); }
		}

		/// <summary>
		/// 4294967293 is 2^32 - 3, which is above Int32.MaxValue, so this value fits only because
		/// MaxLength is a long.
		/// </summary>
		public long MaxLength {
			get { return 4294967293; }
		}

		public long MinLength {
			get { return 0; }
		}

		public bool IsReserved {
			get { return false; }
		}
	}
}
