/*
 * Returns the value as trimmed ASCII text through the base ToString, with no mapping to any fixed
 * set of names.
 */
using System;

namespace Analysis.Library
{
	/// <summary>
	/// PhotometricInterpretation Conversion Class
	/// </summary>
	public class DICOMPhotometricInterpretationConversion : DICOMValueConversion
	{
		public DICOMPhotometricInterpretationConversion()
			: base(new DICOMPhotometricInterpretationTag())
		{
		}

		public override object Convert(IDICOMValueRepresentation representation, DICOMValueField field)
		{
			return ToString(field);
		}
	}
}
