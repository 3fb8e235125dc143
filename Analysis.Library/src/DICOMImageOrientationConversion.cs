/*
 * Turns one tag's field text into an array of doubles. Each backslash-separated part is parsed
 * with the invariant culture, and the values keep their order in the field.
 */
using System;

namespace Analysis.Library
{
	/// <summary>
	/// ImageOrientation Conversion Class
	/// </summary>
	public class DICOMImageOrientationConversion : DICOMValueConversion
	{
		public DICOMImageOrientationConversion()
			: base(new DICOMImageOrientationTag())
		{
		}

		public override object Convert(IDICOMValueRepresentation representation, DICOMValueField field)
		{
            string imageorientation = ToString(field);
            // Empty parts are kept, so a trailing backslash makes the parse throw. "1\0\0\0\1\0"
            // gives six doubles.
            string[] values = imageorientation.Split(new char[] { '\\' });
            double[] oris = new double[values.Length];
            for (int i = 0; i < oris.Length; ++i)
                oris[i] = System.Convert.ToDouble(values[i], System.Globalization.CultureInfo.InvariantCulture);

            return oris;
		}
	}
}
