/*
 * Parses the value through the base ToDateTime, so "20200315" gives 15 March 2020.
 */
using System;

namespace Analysis.Library
{
	/// <summary>
	/// StudyDate Conversion Class
	/// </summary>
	public class DICOMStudyDateConversion : DICOMValueConversion
	{
		public DICOMStudyDateConversion()
			: base(new DICOMStudyDateTag())
		{
		}

		public override object Convert(IDICOMValueRepresentation representation, DICOMValueField field)
		{
			return ToDateTime(field);
		}
	}
}
