/*
 * Splits the value into chunks of representation.MinLength bytes and builds one DICOMElementTag
 * from each, using the machine byte order.
 */
using System;

namespace Analysis.Library
{
	/// <summary>
	/// FrameIncrementPointer Conversion Class
	/// </summary>
	public class DICOMFrameIncrementPointerConversion : DICOMValueConversion
	{
		public DICOMFrameIncrementPointerConversion()
			: base(new DICOMFrameIncrementPointerTag())
		{
		}

		public override object Convert(IDICOMValueRepresentation representation, DICOMValueField field)
		{
			DICOMElementTag[] values;
			// Integer division drops a partial trailing chunk, so with a MinLength of 4, ten bytes
			// give two tags.
			int count = field.ValueField.Length / (int)representation.MinLength;
			values = new DICOMElementTag[count];
			for (int i = 0; i < values.Length; ++i)
			{
				byte[] data = new byte[representation.MinLength];

				Array.Copy(field.ValueField, i * data.Length, data, 0, data.Length);

				values[i] = new DICOMElementTag(data, GetEndian());
			}

			return values;
		}
	}
}
