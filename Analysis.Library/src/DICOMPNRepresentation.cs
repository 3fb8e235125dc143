/*
 * Describes the PN value representation: decoded as string, 0 to 64 bytes long, not reserved,
 * listed among DICOMValueRepresentation's defaults.
 */
using System;

namespace Analysis.Library {
	public class DICOMPNRepresentation: IDICOMValueRepresentation {
		public string Name {
			get {return "PN";}
		}
		public Type ValueType {
			get {return typeof(string);}
		}
		public long MaxLength {
			get {return 64;}
		}
		public long MinLength {
			get {return 0;}
		}
		public bool IsReserved {
			get {return false;}
		}
		public DICOMPNRepresentation() {
		}
	}
}
