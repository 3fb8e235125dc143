using System;

namespace Analysis.Library {
	/// <summary>
	/// Code SL: exactly 4 bytes read as an int.
	/// </summary>
	public class DICOMSLRepresentation: IDICOMValueRepresentation {
		public string Name {
			get {return "SL";}
		}
		public Type ValueType {
			get {return typeof(int);}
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
		public DICOMSLRepresentation() {
		}
	}
}
