/*
 * Returns the value as ASCII text, with one trailing NUL dropped and surrounding whitespace
 * trimmed, through the base ToString.
 */
using System;

namespace Analysis.Library
{
	/// <summary>
	/// BodyPartExamined Conversion Class
	/// </summary>
	public class DICOMBodyPartExaminedConversion : DICOMValueConversion
	{
		public DICOMBodyPartExaminedConversion()
			: base(new DICOMBodyPartExaminedTag())
		{
		}

		public override object Convert(IDICOMValueRepresentation representation, DICOMValueField field)
		{
			return ToString(field);
		}
	}
}
