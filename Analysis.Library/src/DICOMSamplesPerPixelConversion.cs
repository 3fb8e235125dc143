/*
 * Sets the field's Endian to the machine's byte order from GetEndian, then returns the value's
 * first two bytes read as an Int16.
 */
using System;

namespace Analysis.Library
{
	/// <summary>
	/// SamplesPerPixel Conversion Class
	/// </summary>
	public class DICOMSamplesPerPixelConversion : DICOMValueConversion
	{
		public DICOMSamplesPerPixelConversion()
			: base(new DICOMSamplesPerPixelTag())
		{
		}

		public override object Convert(IDICOMValueRepresentation representation, DICOMValueField field)
		{
            field.Endian = GetEndian();
            return ToInt16(field);
		}
	}
}
