/*
 * Sets the field's Endian to the machine's byte order, then returns the value's first two bytes as
 * an Int16.
 */
using System;

namespace Analysis.Library
{
	/// <summary>
	/// Rows Conversion Class
	/// </summary>
	public class DICOMRowsConversion : DICOMValueConversion
	{
		public DICOMRowsConversion()
			: base(new DICOMRowsTag())
		{
		}

		public override object Convert(IDICOMValueRepresentation representation, DICOMValueField field)
		{
			field.Endian = GetEndian();
			return ToInt16(field);
		}
	}
}
