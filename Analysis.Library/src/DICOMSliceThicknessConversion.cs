using System;
using System.Globalization;

namespace Analysis.Library
{
	/// <summary>
	/// SliceThickness Conversion Class
	/// </summary>
	public class DICOMSliceThicknessConversion : DICOMValueConversion
	{
		public DICOMSliceThicknessConversion()
			: base(new DICOMSliceThicknessTag())
		{
		}

		public override object Convert(IDICOMValueRepresentation representation, DICOMValueField field)
		{
			string thickness = ToString(field);

			// Parsed with the invariant culture, as the stored value uses a decimal point.
			return System.Convert.ToDouble(thickness, CultureInfo.InvariantCulture);
		}
	}
}
