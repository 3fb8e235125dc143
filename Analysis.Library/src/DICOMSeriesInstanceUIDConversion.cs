/*
 * Returns the value as ASCII text, with one trailing NUL dropped and surrounding whitespace
 * trimmed, through the base ToString, with no format check.
 */
using System;

namespace Analysis.Library
{
	/// <summary>
	/// SeriesInstanceUID Conversion Class
	/// </summary>
	public class DICOMSeriesInstanceUIDConversion : DICOMValueConversion
	{
		public DICOMSeriesInstanceUIDConversion()
			: base(new DICOMSeriesInstanceUIDTag())
		{
		}

		public override object Convert(IDICOMValueRepresentation representation, DICOMValueField field)
		{
			string seriesinstanceuid = ToString(field);

			return seriesinstanceuid;
		}
	}
}
