/*
 * Serves as the base for the tag-specific conversions: it ties a conversion to one DICOMElementTag
 * and supplies the helpers that subclasses call from Convert. The text helpers decode the raw
 * bytes as ASCII and clean them up. The date and time helpers strip out every non-digit character,
 * then read fixed positions. The numeric helpers read through BitConverter from offset 0 or from a
 * given byte index.
 */
using System;

namespace Analysis.Library
{
	/// <summary>
	/// DICOM Value Conversion Class
	/// </summary>
	public class DICOMValueConversion
	{
		/// <summary>
		/// Set once in the constructor and used by Equals and by subclasses.
		/// </summary>
		private DICOMElementTag tag;

		public DICOMValueConversion(DICOMElementTag tag)
		{
			this.tag = tag;
		}

		public DICOMElementTag Tag
		{
			get
			{
				return tag;
			}
		}

		/// <summary>
		/// Equality depends on the tag alone, so two conversions of different classes with equal
		/// tags count as equal.
		/// </summary>
		public override bool Equals(object obj)
		{
			DICOMValueConversion dicomvalueconversion = (DICOMValueConversion)obj;
			return dicomvalueconversion.Tag.Equals(tag);
		}

		/// <summary>
		/// The base Convert returns null, and each subclass overrides it.
		/// </summary>
		public virtual object Convert(IDICOMValueRepresentation representation, DICOMValueField field)
		{
			return null;
		}

		/// <summary>
		/// Only one trailing NUL is removed, and Trim does not remove NUL characters, so "CT\0"
		/// gives "CT" but "CT\0\0" keeps a NUL.
		/// </summary>
		protected string ToString(DICOMValueField field)
		{
			string str = System.Text.Encoding.ASCII.GetString(field.ValueField);
			if (str.Length > 0 && str[str.Length - 1] == 0x00)
				str = str.Substring(0, str.Length - 1);
			str = str.Trim();
			return str;
		}

		/// <summary>
		/// Reports the byte order of the running machine, which is the order BitConverter reads in.
		/// </summary>
		protected Endian GetEndian()
		{
			if (System.BitConverter.IsLittleEndian)
				return Endian.LittleEndian;
			return Endian.BigEndian;
		}

		protected char ToChar(DICOMValueField field)
		{
			return System.BitConverter.ToChar(field.ValueField, 0);
		}

		protected System.Int16 ToInt16(DICOMValueField field)
		{
			return System.BitConverter.ToInt16(field.ValueField, 0);
		}

		protected System.Int16 ToInt16(DICOMValueField field, int index)
		{
			return System.BitConverter.ToInt16(field.ValueField, index);
		}

		protected System.Int32 ToInt32(DICOMValueField field)
		{
			return System.BitConverter.ToInt32(field.ValueField, 0);
		}

		protected System.Int64 ToInt64(DICOMValueField field)
		{
			return System.BitConverter.ToInt64(field.ValueField, 0);
		}

		protected System.UInt16 ToUInt16(DICOMValueField field)
		{
			return System.BitConverter.ToUInt16(field.ValueField, 0);
		}

		protected System.UInt16 ToUInt16(DICOMValueField field, int index)
		{
			return System.BitConverter.ToUInt16(field.ValueField, index);
		}

		protected System.UInt32 ToUInt32(DICOMValueField field)
		{
			return System.BitConverter.ToUInt32(field.ValueField, 0);
		}

		protected System.UInt64 ToUInt64(DICOMValueField field)
		{
			return System.BitConverter.ToUInt64(field.ValueField, 0);
		}

		protected bool ToBoolean(DICOMValueField field)
		{
			return System.BitConverter.ToBoolean(field.ValueField, 0);
		}

		protected float ToSingle(DICOMValueField field)
		{
			return System.BitConverter.ToSingle(field.ValueField, 0);
		}

		protected double ToDouble(DICOMValueField field)
		{
			return System.BitConverter.ToDouble(field.ValueField, 0);
		}

		protected double ToDouble(DICOMValueField field, int index)
		{
			return System.BitConverter.ToDouble(field.ValueField, index);
		}

		/// <summary>
		/// For example, "2001.05.17" becomes "20010517", which gives 2001, 5 and 17; fewer than
		/// eight digits throws.
		/// </summary>
		protected DateTime ToDateTime(DICOMValueField field)
		{
			string str = ToString(field);

			str = RemoveNonDigit(str);

			int year = System.Convert.ToInt32(str.Substring(0, 4));
			int month = System.Convert.ToInt32(str.Substring(4, 2));
			int day = System.Convert.ToInt32(str.Substring(6, 2));
			DateTime dt = new DateTime(year, month, day);
			return dt;
		}

		/// <summary>
		/// For example, "14:30:05.123" becomes "143005123", and only the first six digits are used,
		/// which gives 14:30:05.
		/// </summary>
		protected TimeSpan ToTimeSpan(DICOMValueField field)
		{
			string str = ToString(field);

			str = RemoveNonDigit(str);

			int hour = System.Convert.ToInt32(str.Substring(0, 2));
			int minute = System.Convert.ToInt32(str.Substring(2, 2));
			int second = System.Convert.ToInt32(str.Substring(4, 2));
			TimeSpan ts = new TimeSpan(hour, minute, second);
			return ts;
		}

		/// <summary>
		/// After ASCII decoding, only the characters 0 to 9 pass IsDigit, so all other characters
		/// are removed.
		/// </summary>
		protected string RemoveNonDigit(string data)
		{
			string newdata = "";

			for (int i = 0; i < data.Length; ++i)
			{
				if (System.Char.IsDigit(data, i))
					newdata += data[i];
			}

			return newdata;
		}
	}
}
