/*
 * Sets the field's Endian to little-endian whatever the machine's byte order, then returns the
 * value's first four bytes as an Int32.
 */
using System;

namespace Analysis.Library
{
	/// <summary>
	/// GroupLength(0010,0000) Conversion Class
	/// </summary>
	public class DICOMGroupLength0010Conversion : DICOMValueConversion
	{
		public DICOMGroupLength0010Conversion()
			: base(new DICOMGroupLength0010Tag())
		{
		}

		public override object Convert(IDICOMValueRepresentation representation, DICOMValueField field)
		{
			field.Endian = Endian.LittleEndian;
			return ToInt32(field);
		}
	}
}
