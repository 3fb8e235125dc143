/*
 * Sets the field's Endian to the machine's byte order, then returns the value's first two bytes
 * read as an Int16.
 */
using System;

namespace Analysis.Library
{
	/// <summary>
	/// Columns Conversion Class
	/// </summary>
	public class DICOMColumnsConversion : DICOMValueConversion
	{
		public DICOMColumnsConversion()
			: base(new DICOMColumnsTag())
		{
		}

		public override object Convert(IDICOMValueRepresentation representation, DICOMValueField field)
		{
			field.Endian = GetEndian();
			return ToInt16(field);
		}
	}
}
