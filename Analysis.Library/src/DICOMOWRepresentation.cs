/*
 * Describes the OW value representation: decoded as char[], bounded only by long.MaxValue, flagged
 * reserved, one of DICOMValueRepresentation's defaults.
 */
using System;

namespace Analysis.Library {
	public class DICOMOWRepresentation: IDICOMValueRepresentation {
		public string Name {
			get {return "OW";}
		}
		public Type ValueType {
			get {return typeof(char[]);}
		}
		public long MaxLength {
			get {return long.MaxValue;}
		}
		public long MinLength {
			get {return 0;}
		}
		public bool IsReserved {
			get {return true;}
		}
		public DICOMOWRepresentation() {
		}
	}
}
