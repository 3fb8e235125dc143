/*
 * Returns the value's first two bytes as an Int16 after setting the field's Endian to the
 * machine's byte order from GetEndian.
 */
using System;

namespace Analysis.Library
{
	/// <summary>
	/// BitsAllocated Conversion Class
	/// </summary>
	public class DICOMBitsAllocatedConversion : DICOMValueConversion
	{
		public DICOMBitsAllocatedConversion()
			: base(new DICOMBitsAllocatedTag())
		{
		}

		public override object Convert(IDICOMValueRepresentation representation, DICOMValueField field)
		{
			field.Endian = GetEndian();
			return ToInt16(field);
		}
	}
}
