/*
 * Describes the FL value representation: decoded as float, exactly 4 bytes long, not reserved,
 * listed among DICOMValueRepresentation's defaults.
 */
using System;

namespace Analysis.Library {
	public class DICOMFLRepresentation: IDICOMValueRepresentation {
		public string Name {
			get {return "FL";}
		}
		public Type ValueType {
			get {return typeof(float);}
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
		public DICOMFLRepresentation() {
		}
	}
}
