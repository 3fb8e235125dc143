/*
 * Describes the AS value representation: decoded as int, exactly 4 bytes long, not reserved,
 * listed among DICOMValueRepresentation's defaults.
 */
using System;

namespace Analysis.Library {
	public class DICOMASRepresentation: IDICOMValueRepresentation {
		public string Name {
			get {return "AS";}
		}
		public Type ValueType {
			get {return typeof(int);}
		}
		public long MaxLength {
			get {return 4;}
		}
		public long MinLength {
			get {return 4;}
		}
		public bool IsReserved {
			get {return false;}
		}
		public DICOMASRepresentation() {
		}
	}
}
