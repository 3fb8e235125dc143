/*
 * Describes the AE value representation: decoded as string, 0 to 16 bytes long, not reserved,
 * listed among DICOMValueRepresentation's defaults.
 */
using System;

namespace Analysis.Library {
	public class DICOMAERepresentation: IDICOMValueRepresentation {
		public string Name {
			get {return "AE";}
		}
		public Type ValueType {
			get {return typeof(string);}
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
		public DICOMAERepresentation() {
		}
	}
}
