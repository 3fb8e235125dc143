/*
 * Describes the IS value representation: decoded as long, 0 to 15 bytes long, not reserved, listed
 * among DICOMValueRepresentation's defaults.
 */
using System;

namespace Analysis.Library {
	public class DICOMISRepresentation: IDICOMValueRepresentation {
		public string Name {
			get {return "IS";}
		}
		public Type ValueType {
			get {return typeof(long);}
		}
		public long MaxLength {
			get {return 15;}
		}
		public long MinLength {
			get {return 0;}
		}
		public bool IsReserved {
			get {return false;}
		}
		public DICOMISRepresentation() {
		}
	}
}
