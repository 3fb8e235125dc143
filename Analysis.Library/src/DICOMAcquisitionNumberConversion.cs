/*
 * Reads the value as trimmed ASCII text and parses it with Convert.ToInt64, so "12" gives 12L and
 * blank or non-numeric text throws.
 */
using System;

namespace Analysis.Library
{
	/// <summary>
	/// AcquisitionNumber Conversion Class
	/// </summary>
	public class DICOMAcquisitionNumberConversion : DICOMValueConversion
	{
		public DICOMAcquisitionNumberConversion()
			: base(new DICOMAcquisitionNumberTag())
		{
		}

		public override object Convert(IDICOMValueRepresentation representation, DICOMValueField field)
		{
			string acquisitionnumber = ToString(field);

			return System.Convert.ToInt64(acquisitionnumber);
		}
	}
}
