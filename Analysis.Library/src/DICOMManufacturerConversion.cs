/*
 * Returns the value as ASCII text, with one trailing NUL dropped and surrounding whitespace
 * trimmed, through the base ToString.
 */
using System;

namespace Analysis.Library
{
	/// <summary>
	/// Manufacturer Conversion Class
	/// </summary>
	public class DICOMManufacturerConversion : DICOMValueConversion
	{
		public DICOMManufacturerConversion()
			: base(new DICOMManufacturerTag())
		{
		}

		public override object Convert(IDICOMValueRepresentation representation, DICOMValueField field)
		{
			string manufacturer = ToString(field);

			return manufacturer;
		}
	}
}
