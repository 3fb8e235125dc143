using System;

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

			// Parsed as a double with the current culture's number format.
			return System.Convert.ToDouble(height);
		}
	}
}
