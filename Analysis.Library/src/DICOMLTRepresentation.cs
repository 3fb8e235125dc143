/*
 * Describes the LT value representation: decoded as string, 0 to 10240 bytes long, not reserved,
 * one of DICOMValueRepresentation's defaults.
 */
using System;

namespace Analysis.Library {
	public class DICOMLTRepresentation: IDICOMValueRepresentation {
		public string Name {
			get {return "LT";}
		}
		public Type ValueType {
			get {return typeof(string);}
		}
		public long MaxLength {
			get {return 10240;}
		}
		public long MinLength {
			get {return 0;}
		}
		public bool IsReserved {
			get {return false;}
		}
		public DICOMLTRepresentation() {
		}
	}
}
