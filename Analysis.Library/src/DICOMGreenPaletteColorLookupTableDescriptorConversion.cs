/*
 * Reads Tag.ValueMultiplicity Int16 values at byte offsets 0, 2, 4 and so on, in machine order.
 */
using System;

namespace Analysis.Library
{
	/// <summary>
	/// GreenPaletteColorLookupTableDescriptor Conversion Class
	/// </summary>
	public class DICOMGreenPaletteColorLookupTableDescriptorConversion : DICOMValueConversion
	{
		public DICOMGreenPaletteColorLookupTableDescriptorConversion()
			: base(new DICOMGreenPaletteColorLookupTableDescriptorTag())
		{
		}

		public override object Convert(IDICOMValueRepresentation representation, DICOMValueField field)
		{
			field.Endian = GetEndian();
			// The value must hold at least twice the multiplicity in bytes, or BitConverter
			// throws.
			short[] lookuptabledescriptor = new short[Tag.ValueMultiplicity];
			for (int i = 0; i < lookuptabledescriptor.Length; ++i)
				lookuptabledescriptor[i] = ToInt16(field, i * 2);

			return lookuptabledescriptor;
		}
	}
}
