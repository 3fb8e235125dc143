/*
 * Reads Tag.ValueMultiplicity Int16 values at byte offsets 0, 2, 4 and so on, in machine order.
 */
using System;

namespace Analysis.Library
{
	/// <summary>
	/// BluePaletteColorLookupTableDescriptor Conversion Class
	/// </summary>
	public class DICOMBluePaletteColorLookupTableDescriptorConversion : DICOMValueConversion
	{
		public DICOMBluePaletteColorLookupTableDescriptorConversion()
			: base(new DICOMBluePaletteColorLookupTableDescriptorTag())
		{
		}

		public override object Convert(IDICOMValueRepresentation representation, DICOMValueField field)
		{
			field.Endian = GetEndian();
			// The value must hold at least twice the multiplicity in bytes, or BitConverter
			// throws.
			short[] colorlookuptabledescriptor = new short[Tag.ValueMultiplicity];
			for (int i = 0; i < colorlookuptabledescriptor.Length; ++i)
				colorlookuptabledescriptor[i] = ToInt16(field, i * 2);

			return colorlookuptabledescriptor;
		}
	}
}
