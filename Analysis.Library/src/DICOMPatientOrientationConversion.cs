/*
 * Returns the value as one trimmed ASCII string through the base ToString, without splitting it on
 * backslashes.
 */
using System;

namespace Analysis.Library
{
	/// <summary>
	/// PatientOrientation Conversion Class
	/// </summary>
	public class DICOMPatientOrientationConversion : DICOMValueConversion
	{
		public DICOMPatientOrientationConversion()
			: base(new DICOMPatientOrientationTag())
		{
		}

		public override object Convert(IDICOMValueRepresentation representation, DICOMValueField field)
		{
			return ToString(field);
		}
	}
}
