/*
 * Returns the value as trimmed ASCII text through the base ToString, with no further parsing or
 * checking.
 */
using System;

namespace Analysis.Library
{
	/// <summary>
	/// PatientPosition Conversion Class
	/// </summary>
	public class DICOMPatientPositionConversion : DICOMValueConversion
	{
		public DICOMPatientPositionConversion()
			: base(new DICOMPatientPositionTag())
		{
		}

		public override object Convert(IDICOMValueRepresentation representation, DICOMValueField field)
		{
			return ToString(field);
		}
	}
}
