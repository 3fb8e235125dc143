/*
 * Turns the value into a ushort array, two bytes per entry read in machine order, so six bytes
 * give three entries.
 */
using System;

namespace Analysis.Library
{
	/// <summary>
	/// BluePaletteColorLookupTableData Conversion Class
	/// </summary>
	public class DICOMBluePaletteColorLookupTableDataConversion : DICOMValueConversion
	{
		public DICOMBluePaletteColorLookupTableDataConversion()
			: base(new DICOMBluePaletteColorLookupTableDataTag())
		{
		}

		public override object Convert(IDICOMValueRepresentation representation, DICOMValueField field)
		{
			field.Endian = GetEndian();
			// Integer division drops a trailing odd byte.
			ushort[] colorlookuptabledata = new ushort[field.ValueField.Length / 2];
			for (int i = 0; i < colorlookuptabledata.Length; ++i)
				colorlookuptabledata[i] = ToUInt16(field, i * 2);

			return colorlookuptabledata;
		}
	}
}
