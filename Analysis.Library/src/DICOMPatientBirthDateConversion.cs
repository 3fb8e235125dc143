/*
 * Parses the value through the base ToDateTime, so "19700102" gives 2 January 1970.
 */
using System;

namespace Analysis.Library
{
	/// <summary>
	/// PatientBirthDate Conversion Class
	/// </summary>
	public class DICOMPatientBirthDateConversion : DICOMValueConversion
	{
		public DICOMPatientBirthDateConversion()
			: base(new DICOMPatientBirthDateTag())
		{
		}

		public override object Convert(IDICOMValueRepresentation representation, DICOMValueField field)
		{
			return ToDateTime(field);
		}
	}
}
