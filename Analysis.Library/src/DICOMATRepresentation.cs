/*
 * Describes the AT value representation: decoded as DICOMElementTag, exactly 4 bytes long, not
 * reserved, one of DICOMValueRepresentation's defaults.
 */
using System;

namespace Analysis.Library {
	public class DICOMATRepresentation: IDICOMValueRepresentation {
		public string Name {
			get {return "AT";}
		}
		public Type ValueType {
			get {return typeof(DICOMElementTag);}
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
		public DICOMATRepresentation() {
		}
	}
}
