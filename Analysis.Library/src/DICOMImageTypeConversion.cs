/*
 * Splits the trimmed ASCII value on backslashes into a string array and keeps only the non-empty
 * parts.
 */
using System;
using System.Collections;

namespace Analysis.Library
{
	/// <summary>
	/// ImageType Conversion Class
	/// </summary>
	public class DICOMImageTypeConversion : DICOMValueConversion
	{
		public DICOMImageTypeConversion()
			: base(new DICOMImageTypeTag())
		{
		}

		public override object Convert(IDICOMValueRepresentation representation, DICOMValueField field)
		{
			ArrayList values;
			string[] returnvalue;

			string imagetype = ToString(field);

			// For example, "ORIGINAL\PRIMARY\\AXIAL" splits into four parts, and the empty one is
			// dropped, which leaves three.
			string[] tmpvalues = imagetype.Split(new char[] { '\\' });

			values = new ArrayList();

			for (int i = 0; i < tmpvalues.Length; ++i)
				if (tmpvalues[i] != "")
					values.Add(tmpvalues[i]);

			// ArrayList.ToArray with typeof(string) gives a typed string[] rather than an
			// object[].
			returnvalue = (string[])values.ToArray(typeof(string));

			return returnvalue;
		}
	}
}
