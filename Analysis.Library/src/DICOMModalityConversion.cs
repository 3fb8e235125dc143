/*
 * Returns the value as trimmed ASCII text through the base ToString, with no further parsing or
 * checking.
 */
using System;

namespace Analysis.Library
{
	/// <summary>
	/// Modality Conversion Class
	/// </summary>
	public class DICOMModalityConversion : DICOMValueConversion
	{
		public DICOMModalityConversion()
			: base(new DICOMModalityTag())
		{
		}

		public override object Convert(IDICOMValueRepresentation representation, DICOMValueField field)
		{
			string modality = ToString(field);

			return modality;
		}
	}
}
