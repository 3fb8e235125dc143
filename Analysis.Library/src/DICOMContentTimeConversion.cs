/*
 * Parses the value through the base ToTimeSpan, so "143005" gives 14:30:05 and any fraction is
 * ignored.
 */
using System;

namespace Analysis.Library
{
	/// <summary>
	/// ContentTime Conversion Class
	/// </summary>
	public class DICOMContentTimeConversion : DICOMValueConversion
	{
		public DICOMContentTimeConversion()
			: base(new DICOMContentTimeTag())
		{
		}

		public override object Convert(IDICOMValueRepresentation representation, DICOMValueField field)
		{
			return ToTimeSpan(field);
		}
	}
}
