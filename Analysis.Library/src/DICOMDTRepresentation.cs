/*
 * Describes the DT value representation: decoded as DateTime, 0 to 26 bytes long, not reserved,
 * listed among DICOMValueRepresentation's defaults.
 */
using System;

namespace Analysis.Library {
	public class DICOMDTRepresentation: IDICOMValueRepresentation {
		public string Name {
			get {return "DT";}
		}
		public Type ValueType {
			get {return typeof(DateTime);}
		}
		public long MaxLength {
			get {return 26;}
		}
		public long MinLength {
			get {return 0;}
		}
		public bool IsReserved {
			get {return false;}
		}
		public DICOMDTRepresentation() {
		}
	}
}
