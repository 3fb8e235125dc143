/*
 * Sets the field's Endian to the machine's byte order from GetEndian, then returns the value's
 * first two bytes read as an Int16.
 */
using System;

namespace Analysis.Library
{
	/// <summary>
	/// PlanarConfiguration Conversion Class
	/// </summary>
	public class DICOMPlanarConfigurationConversion : DICOMValueConversion
	{
		public DICOMPlanarConfigurationConversion()
			: base(new DICOMPlanarConfigurationTag())
		{
		}

		public override object Convert(IDICOMValueRepresentation representation, DICOMValueField field)
		{
			field.Endian = GetEndian();
			return ToInt16(field);
		}
	}
}
