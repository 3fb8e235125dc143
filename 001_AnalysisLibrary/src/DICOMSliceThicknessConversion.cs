using System;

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

			// Parsed with the current culture, so a decimal point may be misread under some
			// locales.
			return System.Convert.ToDouble(thickness);
		}
	}
}
