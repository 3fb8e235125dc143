using System;

namespace Analysis.Library
{
	/// <summary>
	/// SpacingBetweenSlices Conversion Class
	/// </summary>
	public class DICOMSpacingBetweenSlicesConversion : DICOMValueConversion
	{
		public DICOMSpacingBetweenSlicesConversion()
			: base(new DICOMSpacingBetweenSlicesTag())
		{
		}

		public override object Convert(IDICOMValueRepresentation representation, DICOMValueField field)
		{
			string spacing = ToString(field);

			// Parsed as a double with the invariant culture's number format; blank text throws.
			return System.Convert.ToDouble(spacing, System.Globalization.CultureInfo.InvariantCulture);
		}
	}
}
