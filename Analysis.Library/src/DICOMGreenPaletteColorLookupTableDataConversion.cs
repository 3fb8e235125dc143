/*
 * Turns the value into a ushort array, two bytes per entry read in machine order, so eight bytes
 * give four entries.
 */
using System;

namespace Analysis.Library
{
	/// <summary>
	/// GreenPaletteColorLookupTableData Conversion Class
	/// </summary>
	public class DICOMGreenPaletteColorLookupTableDataConversion : DICOMValueConversion
	{
		public DICOMGreenPaletteColorLookupTableDataConversion()
			: base(new DICOMGreenPaletteColorLookupTableDataTag())
		{
		}

		public override object Convert(IDICOMValueRepresentation representation, DICOMValueField field)
		{
			field.Endian = GetEndian();
			// A trailing odd byte is dropped by integer division.
			ushort[] lookuptabledata = new ushort[field.ValueField.Length / 2];
			for (int i = 0; i < lookuptabledata.Length; ++i)
				lookuptabledata[i] = ToUInt16(field, i * 2);

			return lookuptabledata;
		}
	}
}
