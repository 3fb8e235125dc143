/*
 * Reads the value as trimmed ASCII text and parses it with Convert.ToInt64, so "250" gives 250L
 * and decimal text throws.
 */
using System;

namespace Analysis.Library
{
	/// <summary>
	/// XrayTubeCurrent Conversion Class
	/// </summary>
	public class DICOMXrayTubeCurrentConversion : DICOMValueConversion
	{
		public DICOMXrayTubeCurrentConversion()
			: base(new DICOMXrayTubeCurrentTag())
		{
		}

		public override object Convert(IDICOMValueRepresentation representation, DICOMValueField field)
		{
			string xraytubecurrent = ToString(field);

			return System.Convert.ToInt64(xraytubecurrent);
		}
	}
}
