using System;

namespace Analysis.Library
{
	/// <summary>
	/// ReconstructionDiameter Conversion Class
	/// </summary>
	public class DICOMReconstructionDiameterConversion : DICOMValueConversion
	{
		public DICOMReconstructionDiameterConversion()
			: base(new DICOMReconstructionDiameterTag())
		{
		}

		public override object Convert(IDICOMValueRepresentation representation, DICOMValueField field)
		{
			string diameter = ToString(field);

			// Parsed as a double with the invariant culture's number format; blank text throws.
			return System.Convert.ToDouble(diameter, System.Globalization.CultureInfo.InvariantCulture);
		}
	}
}
