/*
 * Sets the field's Endian to little-endian whatever the machine's byte order, then returns the
 * value's first four bytes as an Int32.
 */
using System;

namespace Analysis.Library
{
	/// <summary>
	/// GroupLength(0028,0000) Conversion Class
	/// </summary>
	public class DICOMGroupLength0028Conversion : DICOMValueConversion
	{
		public DICOMGroupLength0028Conversion()
			: base(new DICOMGroupLength0028Tag())
		{
		}

		public override object Convert(IDICOMValueRepresentation representation, DICOMValueField field)
		{
			field.Endian = Endian.LittleEndian;
			return ToInt32(field);
		}
	}
}
