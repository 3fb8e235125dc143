/*
 * Reads one tag's field as backslash-separated text and returns every part as an invariant-culture
 * double, in field order.
 */
using System;

namespace Analysis.Library
{
	/// <summary>
	/// ImagePosition Conversion Class
	/// </summary>
	public class DICOMImagePositionConversion : DICOMValueConversion
	{
		public DICOMImagePositionConversion()
			: base(new DICOMImagePositionTag())
		{
		}

		public override object Convert(IDICOMValueRepresentation representation, DICOMValueField field)
		{
            string imageposition = ToString(field);
            // Empty parts are not dropped, so "10\" throws. "-5.0\2.5\30" gives the values -5, 2.5
            // and 30.
            string[] values = imageposition.Split(new char[] { '\\' });
            double[] poss = new double[values.Length];
            for (int i = 0; i < poss.Length; ++i)
                poss[i] = System.Convert.ToDouble(values[i], System.Globalization.CultureInfo.InvariantCulture);

            return poss;
		}
	}
}
