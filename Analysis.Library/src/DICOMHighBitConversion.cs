/*
 * Sets the field's Endian to the machine's byte order, then returns the value's first two bytes
 * read as an Int16.
 */
using System;

namespace Analysis.Library
{
	/// <summary>
	/// HighBit Conversion Class
	/// </summary>
	public class DICOMHighBitConversion : DICOMValueConversion
	{
		public DICOMHighBitConversion()
			: base(new DICOMHighBitTag())
		{
		}

		public override object Convert(IDICOMValueRepresentation representation, DICOMValueField field)
		{
			field.Endian = GetEndian();
			return ToInt16(field);
		}
	}
}
