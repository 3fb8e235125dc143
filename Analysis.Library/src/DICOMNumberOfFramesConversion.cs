/*
 * Reads the value as trimmed ASCII text and parses it with Convert.ToInt64, so "24" gives 24L and
 * blank text throws.
 */
using System;

namespace Analysis.Library
{
	/// <summary>
	/// NumberOfFrames Conversion Class
	/// </summary>
	public class DICOMNumberOfFramesConversion : DICOMValueConversion
	{
		public DICOMNumberOfFramesConversion()
			: base(new DICOMNumberOfFramesTag())
		{
		}

		public override object Convert(IDICOMValueRepresentation representation, DICOMValueField field)
		{
			string numberofframes = ToString(field);

			return System.Convert.ToInt64(numberofframes);
		}
	}
}
