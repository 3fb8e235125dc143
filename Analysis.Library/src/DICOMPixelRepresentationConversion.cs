/*
 * Sets the field's Endian to the machine's byte order from GetEndian, then returns the value's
 * first two bytes read as an Int16.
 */
using System;

namespace Analysis.Library
{
	/// <summary>
	/// PixelRepresentation Conversion Class
	/// </summary>
	public class DICOMPixelRepresentationConversion : DICOMValueConversion
	{
		public DICOMPixelRepresentationConversion()
			: base(new DICOMPixelRepresentationTag())
		{
		}

		public override object Convert(IDICOMValueRepresentation representation, DICOMValueField field)
		{
			field.Endian = GetEndian();
			return ToInt16(field);
		}
	}
}
