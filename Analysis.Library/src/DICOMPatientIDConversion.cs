/*
 * Returns the value as trimmed ASCII text through the base ToString, with no further parsing.
 */
using System;

namespace Analysis.Library
{
	/// <summary>
	/// PatientID Conversion Class
	/// </summary>
	public class DICOMPatientIDConversion : DICOMValueConversion
	{
		public DICOMPatientIDConversion()
			: base(new DICOMPatientIDTag())
		{
		}

		public override object Convert(IDICOMValueRepresentation representation, DICOMValueField field)
		{
			return ToString(field);
		}
	}
}
