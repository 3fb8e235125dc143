/*
 * Reads the value as trimmed ASCII text and parses it with Convert.ToInt64, so "7" gives 7L and
 * blank text throws.
 */
using System;

namespace Analysis.Library
{
	/// <summary>
	/// InstanceNumber Conversion Class
	/// </summary>
	public class DICOMInstanceNumberConversion : DICOMValueConversion
	{
		public DICOMInstanceNumberConversion()
			: base(new DICOMInstanceNumberTag())
		{
		}

		public override object Convert(IDICOMValueRepresentation representation, DICOMValueField field)
		{
			string instancenumber = ToString(field);

			return System.Convert.ToInt64(instancenumber);
		}
	}
}
