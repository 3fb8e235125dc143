/*
 * Returns the value as ASCII text, with one trailing NUL dropped and surrounding whitespace
 * trimmed, through the base ToString.
 */
using System;

namespace Analysis.Library
{
	/// <summary>
	/// SOPInstanceUID Conversion Class
	/// </summary>
	public class DICOMSOPInstanceUIDConversion : DICOMValueConversion
	{
		public DICOMSOPInstanceUIDConversion()
			: base(new DICOMSOPInstanceUIDTag())
		{
		}

		public override object Convert(IDICOMValueRepresentation representation, DICOMValueField field)
		{
			string sopinstanceuid = ToString(field);

			return sopinstanceuid;
		}
	}
}
