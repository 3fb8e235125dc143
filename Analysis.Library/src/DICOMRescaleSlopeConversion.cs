using System;

namespace Analysis.Library
{
	/// <summary>
	/// RescaleSlope Conversion Class
	/// </summary>
	public class DICOMRescaleSlopeConversion : DICOMValueConversion
	{
		public DICOMRescaleSlopeConversion()
			: base(new DICOMRescaleSlopeTag())
		{
		}

		public override object Convert(IDICOMValueRepresentation representation, DICOMValueField field)
		{
			string rescaleslope = ToString(field);

			// Parsed as a double with the invariant culture's number format.
			return System.Convert.ToDouble(rescaleslope, System.Globalization.CultureInfo.InvariantCulture);
		}
	}
}
