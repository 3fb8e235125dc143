/*
 * Describes the OB value representation: decoded as byte[], bounded only by long.MaxValue, flagged
 * reserved, one of DICOMValueRepresentation's defaults.
 */
using System;

namespace Analysis.Library {
	public class DICOMOBRepresentation: IDICOMValueRepresentation {
		public string Name {
			get {return "OB";}
		}
		public Type ValueType {
			get {return typeof(byte[]);}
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
		public DICOMOBRepresentation() {
		}
	}
}
