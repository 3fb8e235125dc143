/*
 * Sets the field's Endian to little-endian whatever the machine's byte order, then returns the
 * value's first four bytes as an Int32.
 */
using System;

namespace Analysis.Library
{
	/// <summary>
	/// GroupLength(0018,0000) Conversion Class
	/// </summary>
	public class DICOMGroupLength0018Conversion : DICOMValueConversion
	{
		public DICOMGroupLength0018Conversion()
			: base(new DICOMGroupLength0018Tag())
		{
		}

		public override object Convert(IDICOMValueRepresentation representation, DICOMValueField field)
		{
			field.Endian = Endian.LittleEndian;
			return ToInt32(field);
		}
	}
}
