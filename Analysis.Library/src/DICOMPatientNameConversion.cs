/*
 * Returns the value as trimmed ASCII text through the base ToString, with no further parsing.
 */
using System;

namespace Analysis.Library
{
	/// <summary>
	/// PatientName Conversion Class
	/// </summary>
	public class DICOMPatientNameConversion : DICOMValueConversion
	{
		public DICOMPatientNameConversion()
			: base(new DICOMPatientNameTag())
		{
		}

		public override object Convert(IDICOMValueRepresentation representation, DICOMValueField field)
		{
			return ToString(field);
		}
	}
}
