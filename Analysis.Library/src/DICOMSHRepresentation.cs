using System;

namespace Analysis.Library {
	/// <summary>
	/// Code SH: a string value of at most 16 characters.
	/// </summary>
	public class DICOMSHRepresentation: IDICOMValueRepresentation {
		public string Name {
			get {return "SH";}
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
		public DICOMSHRepresentation() {
		}
	}
}
