/*
 * Reads the value as trimmed ASCII text and parses it with Convert.ToInt64, so "3" gives 3L and
 * blank or non-numeric text throws.
 */
using System;

namespace Analysis.Library
{
	/// <summary>
	/// SeriesNumber Conversion Class
	/// </summary>
	public class DICOMSeriesNumberConversion : DICOMValueConversion
	{
		public DICOMSeriesNumberConversion()
			: base(new DICOMSeriesNumberTag())
		{
		}

		public override object Convert(IDICOMValueRepresentation representation, DICOMValueField field)
		{
			string seriesnumber = ToString(field);

			return System.Convert.ToInt64(seriesnumber);
		}
	}
}
