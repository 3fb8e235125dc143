/*
 * Parses the value through the base ToTimeSpan, so "091500" gives 09:15:00 and any fraction is
 * ignored.
 */
using System;

namespace Analysis.Library
{
	/// <summary>
	/// StudyTime Conversion Class
	/// </summary>
	public class DICOMStudyTimeConversion : DICOMValueConversion
	{
		public DICOMStudyTimeConversion()
			: base(new DICOMStudyTimeTag())
		{
		}

		public override object Convert(IDICOMValueRepresentation representation, DICOMValueField field)
		{
			return ToTimeSpan(field);
		}
	}
}
