using System;
using System.Globalization;

namespace Analysis.Library
{
	/// <summary>
	/// TableHeight Conversion Class
	/// </summary>
	public class DICOMTableHeightConversion : DICOMValueConversion
	{
		public DICOMTableHeightConversion()
			: base(new DICOMTableHeightTag())
		{
		}

		public override object Convert(IDICOMValueRepresentation representation, DICOMValueField field)
		{
			string height = ToString(field);

			// Parsed as a double with the invariant culture's number format.
			return System.Convert.ToDouble(height, CultureInfo.InvariantCulture);
		}
	}
}
