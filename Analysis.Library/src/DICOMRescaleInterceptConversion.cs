using System;

namespace Analysis.Library
{
	/// <summary>
	/// RescaleIntercept Conversion Class
	/// </summary>
	public class DICOMRescaleInterceptConversion : DICOMValueConversion
	{
		public DICOMRescaleInterceptConversion()
			: base(new DICOMRescaleInterceptTag())
		{
		}

		public override object Convert(IDICOMValueRepresentation representation, DICOMValueField field)
		{
			string rescaleintercept = ToString(field);

			// Parsed as a double with the invariant culture's number format.
			return System.Convert.ToDouble(rescaleintercept, System.Globalization.CultureInfo.InvariantCulture);
		}
	}
}
