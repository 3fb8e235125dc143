/*
 * Returns the value as trimmed ASCII text through the base ToString, with no further parsing.
 */
using System;

namespace Analysis.Library
{
	/// <summary>
	/// PatientSex Conversion Class
	/// </summary>
	public class DICOMPatientSexConversion : DICOMValueConversion
	{
		public DICOMPatientSexConversion()
			: base(new DICOMPatientSexTag())
		{
		}

		public override object Convert(IDICOMValueRepresentation representation, DICOMValueField field)
		{
			return ToString(field);
		}
	}
}
