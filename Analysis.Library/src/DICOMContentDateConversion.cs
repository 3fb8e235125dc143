/*
 * Parses the value as a date through the base ToDateTime, so digits such as "20010517" give 17 May
 * 2001.
 */
using System;

namespace Analysis.Library
{
	/// <summary>
	/// ContentDate Conversion Class
	/// </summary>
	public class DICOMContentDateConversion : DICOMValueConversion
	{
		public DICOMContentDateConversion()
			: base(new DICOMContentDateTag())
		{
		}

		public override object Convert(IDICOMValueRepresentation representation, DICOMValueField field)
		{
			return ToDateTime(field);
		}
	}
}
