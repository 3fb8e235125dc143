/*
 * Reads a four-character age such as "045Y" and returns its years as an int.
 */
using System;

namespace Analysis.Library
{
	/// <summary>
	/// PatientAge Conversion Class
	/// </summary>
	public class DICOMPatientAgeConversion : DICOMValueConversion
	{
		public DICOMPatientAgeConversion()
			: base(new DICOMPatientAgeTag())
		{
		}

		public override object Convert(IDICOMValueRepresentation representation, DICOMValueField field)
		{
			string patientage = ToString(field);
			int age = 0;

			// A value shorter than four characters throws IndexOutOfRangeException here.
			switch (patientage[3])
			{
				case 'D':
				case 'M':
				case 'W':
					// Days, months and weeks all count as age 0, and an unlisted unit letter also
					// leaves age at 0.
					age = 0;
					break;
				case 'Y':
					// The first three characters are the number, so "045Y" gives 45.
					age = System.Convert.ToInt32(patientage.Substring(0, 3));
					break;
			}

			return age;
		}
	}
}
