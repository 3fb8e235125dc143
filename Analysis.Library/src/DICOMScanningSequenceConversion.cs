/*
 * Returns the value as one trimmed ASCII string through the base ToString, without splitting it on
 * backslashes.
 */
using System;

namespace Analysis.Library
{
	/// <summary>
	/// ScanningSequence Conversion Class
	/// </summary>
	public class DICOMScanningSequenceConversion : DICOMValueConversion
	{
		public DICOMScanningSequenceConversion()
			: base(new DICOMScanningSequenceTag())
		{
		}

		public override object Convert(IDICOMValueRepresentation representation, DICOMValueField field)
		{
			return ToString(field);
		}
	}
}
