/*
 * Describes the DA value representation: decoded as DateTime, 8 to 10 bytes long, not reserved,
 * listed among DICOMValueRepresentation's defaults.
 */
using System;

namespace Analysis.Library {
	public class DICOMDARepresentation: IDICOMValueRepresentation {
		public string Name {
			get {return "DA";}
		}
		public Type ValueType {
			get {return typeof(DateTime);}
		}
		public long MaxLength {
			get {return 10;}
		}
		public long MinLength {
			get {return 8;}
		}
		public bool IsReserved {
			get {return false;}
		}
		public DICOMDARepresentation() {
		}
	}
}
