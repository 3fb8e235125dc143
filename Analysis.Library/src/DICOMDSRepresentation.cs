/*
 * Describes the DS value representation: decoded as double, 0 to 16 bytes long, not reserved,
 * listed among DICOMValueRepresentation's defaults.
 */
using System;

namespace Analysis.Library {
	public class DICOMDSRepresentation: IDICOMValueRepresentation {
		public string Name {
			get {return "DS";}
		}
		public Type ValueType {
			get {return typeof(double);}
		}
		public long MaxLength {
			get {return 16;}
		}
		public long MinLength {
			get {return 0;}
		}
		public bool IsReserved {
			get {return false;}
		}
		public DICOMDSRepresentation() {
		}
	}
}
