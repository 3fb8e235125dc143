/*
 * Sets the field's Endian to little-endian whatever the machine's byte order, then returns the
 * value's first four bytes as an Int32.
 */
using System;

namespace Analysis.Library
{
	/// <summary>
	/// GroupLength(7FE0,0000) Conversion Class
	/// </summary>
	public class DICOMGroupLength7FE0Conversion : DICOMValueConversion
	{
		public DICOMGroupLength7FE0Conversion()
			: base(new DICOMGroupLength7FE0Tag())
		{
		}

		public override object Convert(IDICOMValueRepresentation representation, DICOMValueField field)
		{
			field.Endian = Endian.LittleEndian;
			return ToInt32(field);
		}
	}
}
