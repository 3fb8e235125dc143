/*
 * Converts one tag's field into a double array. It splits the text on backslashes and parses each
 * non-empty part with the invariant culture.
 */
using System;
using System.Collections;

namespace Analysis.Library
{
	/// <summary>
	/// PixelSpacing Conversion Class
	/// </summary>
	public class DICOMPixelSpacingConversion : DICOMValueConversion
	{
		public DICOMPixelSpacingConversion()
			: base(new DICOMPixelSpacingTag())
		{
		}

		public override object Convert(IDICOMValueRepresentation representation, DICOMValueField field)
		{
            string spacing = ToString(field);

            // Empty entries are dropped first, so "0.5\\0.5\\" gives two spacings instead of
            // throwing.
            string[] spacings = spacing.Split(new char[] { '\\' });

            // Non-empty parts are gathered first so the result array can be sized exactly.
            // "0.7\0.7" gives two values, and text of only backslashes gives an empty array.
            ArrayList tempspacings = new ArrayList();
            for (int i = 0; i < spacings.Length; ++i)
                if (spacings[i] != "")
                    tempspacings.Add(spacings[i]);

            double[] pixelspacing = new double[tempspacings.Count];
            // A part that is not a valid number still throws here.
            for (int i = 0; i < pixelspacing.Length; ++i)
                pixelspacing[i] = System.Convert.ToDouble(tempspacings[i], System.Globalization.CultureInfo.InvariantCulture);

            return pixelspacing;
		}
	}
}
