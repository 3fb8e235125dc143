/*
 * Describes the FD value representation: decoded as double, exactly 8 bytes long, not reserved,
 * listed among DICOMValueRepresentation's defaults.
 */
using System;

namespace Analysis.Library {
	public class DICOMFDRepresentation: IDICOMValueRepresentation {
		public string Name {
			get {return "FD";}
		}
		public Type ValueType {
			get {return typeof(double);}
		}
		public long MaxLength {
			get {return 8;}
		}
		public long MinLength {
			get {return 8;}
		}
		public bool IsReserved {
			get {return false;}
		}
		public DICOMFDRepresentation() {
		}
	}
}
