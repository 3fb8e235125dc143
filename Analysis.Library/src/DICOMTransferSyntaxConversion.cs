/*
 * Maps the value's trimmed ASCII text to a TransferSyntaxType by exact string comparison against
 * four constant identifiers.
 */
using System;

namespace Analysis.Library
{
	/// <summary>
	/// TransferSyntax Conversion Class
	/// </summary>
	public class DICOMTransferSyntaxConversion : DICOMValueConversion
	{
		public const int MaxSize = 64;

		private const string ExplicitVRBigEndian = "1.2.840.10008.1.2.2";
		private const string ExplicitVRLittleEndian = "1.2.840.10008.1.2.1";
		private const string ImplicitVRLittleEndian = "1.2.840.10008.1.2";
		private const string JPEGBaselineForLossy8BitImageCompression = "1.2.840.10008.1.2.4.50";

		public DICOMTransferSyntaxConversion()
			: base(new DICOMTransferSyntaxTag())
		{
		}

		public override object Convert(IDICOMValueRepresentation representation, DICOMValueField field)
		{
			string str;
			// Any text that matches none of the constants, including blank text, returns UnKnown
			// rather than throwing.
			TransferSyntaxType returnvalue = TransferSyntaxType.UnKnown;

			str = ToString(field);

			// The comparisons are exact and case-sensitive, so the string must equal a constant
			// once one trailing NUL and the surrounding whitespace are gone.
			if (str == ExplicitVRBigEndian)
				returnvalue = TransferSyntaxType.ExplicitVRBigEndian;
			else if (str == ExplicitVRLittleEndian)
				returnvalue = TransferSyntaxType.ExplicitVRLittleEndian;
			else if (str == ImplicitVRLittleEndian)
				returnvalue = TransferSyntaxType.ImplicitVRLittleEndian;
			else if (str == JPEGBaselineForLossy8BitImageCompression)
				returnvalue = TransferSyntaxType.JPEGBaselineForLossy8BitImageCompression;

			return returnvalue;
		}
	}
}
