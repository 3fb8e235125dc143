using System;

namespace Analysis.Library
{
	/// <summary>
	/// KVP Conversion Class
	/// </summary>
	public class DICOMKVPConversion : DICOMValueConversion
	{
		public DICOMKVPConversion()
			: base(new DICOMKVPTag())
		{
		}

		public override object Convert(IDICOMValueRepresentation representation, DICOMValueField field)
		{
			string kvp = ToString(field);

			// Parsed as a double with the invariant culture's number format.
			return System.Convert.ToDouble(kvp, System.Globalization.CultureInfo.InvariantCulture);
		}
	}
}
