/*
 * Models tagged data elements. DICOMElementTag holds a four-byte tag as a group number and an
 * element number, plus an endianness, a value multiplicity and an optional value representation.
 * It can reorder its bytes from one byte order to the other. The DICOM…Tag subclasses fix
 * particular tags with preset bytes and representations. DICOMDataElement pairs the tag from its
 * conversion object with a length, a raw field and an optional representation, and it gets its
 * value by passing the field to that conversion. Two tags compare equal by group and element
 * number once both are in one byte order, and they print as big-endian hex.
 */
using System;
using System.Net;
using System.Windows.Forms;

namespace Analysis.Library
{
	/// <summary>
	/// Holds one element's parts. conversion must not be null, because the constructor reads its
	/// Tag at once.
	/// </summary>
	public class DICOMDataElement
	{
		DICOMElementTag tag = null;
		DICOMValueConversion conversion = null;
		DICOMValueRepresentation representation = null;
		DICOMValueLength length = null;
		DICOMValueField field = null;

		public DICOMDataElement(DICOMValueConversion conversion, DICOMValueRepresentation representation, DICOMValueLength length, DICOMValueField field)
		{
			this.conversion = conversion;
			// The tag comes from the conversion, not from a separate argument.
			this.tag = conversion.Tag;
			this.representation = representation;
			this.length = length;
			this.field = field;
		}

		/// <summary>
		/// Leaves the representation null, which makes Value fall back to the tag's own
		/// representation.
		/// </summary>
		public DICOMDataElement(DICOMValueConversion conversion, DICOMValueLength length, DICOMValueField field)
			:
			this(conversion, null, length, field)
		{
		}

		public DICOMElementTag Tag
		{
			get 
			{
				return this.tag;
			}
		}

		public DICOMValueRepresentation Representation
		{
			get 
			{
				return this.representation;
			}
		}

		public DICOMValueLength Length
		{
			get
			{
				return this.length;
			}
		}

		public DICOMValueField Field
		{
			get
			{
				return this.field;
			}
		}

		/// <summary>
		/// Converts the raw field on every read and caches no result. An explicit representation
		/// wins. With none, the tag's ValueRepresentation is used; the fixed tags below preset it,
		/// for example DICOMStudyDateTag supplies a DICOMDARepresentation.
		/// </summary>
		public Object Value
		{
			get
			{
				if (this.representation == null)
					return 
						this.conversion.Convert(
						this.conversion.Tag.ValueRepresentation, 
						this.field);

				return 
					this.conversion.Convert(this.representation, this.field);
			}
		}
	}

	/// <summary>
	/// A tag is exactly four bytes: two for the group number followed by two for the element
	/// number.
	/// </summary>
	public class DICOMElementTag : ICloneable
	{
		private const int DataLength = 4;

		/// <summary>
		/// Raw tag bytes in the current byte order. Swap and the Endian setter replace this array
		/// with a new one rather than editing it.
		/// </summary>
		private byte[] source = null;

		private short groupNumber = 0;
		private short elementNumber = 0;

		private int valueMultiplicity = 0;

		private Endian endian = Endian.LittleEndian;

		private string name = null;
		private IDICOMValueRepresentation valueRepresentation = null;

		/// <summary>
		/// Records the host's byte order as the tag's endianness but does not reorder the given
		/// bytes.
		/// </summary>
		public DICOMElementTag(byte[] source)
			:
			this("", source, 
			BitConverter.IsLittleEndian ? Endian.LittleEndian : Endian.BigEndian, 
			1)
		{
		}

		public DICOMElementTag(byte[] source, Endian endian)
			:
			this("", source, endian, 1)
		{
		}

		public DICOMElementTag(
			string name,
			byte[] source, 
			Endian endian, 
			int valuemultiplicity)
			:
			this(name, source, endian, valuemultiplicity, null)
		{
		}

		/// <summary>
		/// Rejects any array that is not exactly four bytes long. The endian argument is only
		/// recorded: the bytes are kept as given and both numbers are read from them at once.
		/// </summary>
		public DICOMElementTag(
			string name,
			byte[] source, 
			Endian endian, 
			int valuemultiplicity,
			IDICOMValueRepresentation valuerepresentation)
		{
			if(source.Length != DataLength)
			{
				throw new Exception("不正なタグ。");
			}

			this.name = name;
			this.source = source;
			this.endian = endian;
			this.valueMultiplicity = valuemultiplicity;
			this.valueRepresentation = valuerepresentation;
			this.refreshTagNumber();
		}

		public string Name
		{
			get
			{
				return name;
			}
		}

		public short GroupNumber
		{
			get
			{
				return this.groupNumber;
			}
		}

		public short ElementNumber
		{
			get
			{
				return this.elementNumber;
			}
		}

		/// <summary>
		/// Setting a different value reorders the bytes and recomputes both numbers. Setting the
		/// current value does nothing.
		/// </summary>
		public Endian Endian
		{
			get{return this.endian;}
			set
			{
				if(endian == value)
				{
					return;
				}

				this.endian = value;
				this.swapProcess();
			}
		}

		public int ValueMultiplicity
		{
			get
			{
				return this.valueMultiplicity;
			}
		}

		public IDICOMValueRepresentation ValueRepresentation
		{
			get
			{
				return this.valueRepresentation;
			}
		}

		/// <summary>
		/// Works on a clone, so this tag's bytes and endianness are left alone. After forcing
		/// big-endian order the text reads group then element, e.g. group 0x0008 with element
		/// 0x0020 prints as "0008 0020".
		/// </summary>
		public override string ToString()
		{
			DICOMElementTag tag = (DICOMElementTag)this.Clone();

			tag.Endian = Endian.BigEndian;

			return tag.source[0].ToString("X2") +  
				   tag.source[1].ToString("X2") +
				   " " +
				   tag.source[2].ToString("X2") +  
				   tag.source[3].ToString("X2");
        }

        /// <summary>
        /// obj must be a DICOMElementTag because it is cast without a check. When the byte orders
        /// differ, a swapped clone of obj is compared so obj itself is untouched. Only the two
        /// numbers are compared, not name, multiplicity or representation.
        /// </summary>
        public override bool Equals(object obj)
        {
            DICOMElementTag b = (DICOMElementTag)obj;
            
            DICOMElementTag t;

            if(this.endian == b.endian)
            {
                if(this.groupNumber != b.groupNumber)
                {
                    return false;
                }
                if(this.elementNumber != b.elementNumber)
                {
                    return false;
                }
            }
            else
            {
                t =(DICOMElementTag)b.Clone();
                t.Swap();

                if(this.groupNumber != t.groupNumber)
                {
                    return false;
                }
                if(this.elementNumber != t.elementNumber)
                {
                    return false;
                }
            }

            return true;
        }

		/// <summary>
		/// Reads both numbers as big-endian byte pairs whatever the endian field says. Bytes
		/// 0x00,0x08,0x00,0x20 give group 0x0008 and element 0x0020, while the little-endian bytes
		/// 0x08,0x00,0x20,0x00 give 0x0800 and 0x2000 until swapped. Pairs of 0x8000 and above wrap
		/// to negative shorts.
		/// </summary>
		private void refreshTagNumber()
		{
			this.groupNumber = (short)(((source[0] << 8) & 0xFF00) + source[1]);
			this.elementNumber = (short)(((source[2] << 8) & 0xFF00) + source[3]);
		}

		/// <summary>
		/// Flips the recorded endianness and then reorders the bytes to match it.
		/// </summary>
		public void Swap()
		{
			if(endian == Endian.BigEndian)
			{
				endian = Endian.LittleEndian;
			}
			else if(endian == Endian.LittleEndian)
			{
				endian = Endian.BigEndian;
			}

			swapProcess();
		}

		/// <summary>
		/// Reverses each two-byte number through BitConverter and HostToNetworkOrder; on a
		/// little-endian host the pair 0x08,0x00 becomes 0x00,0x08. The numbers are then re-read
		/// from the new array.
		/// </summary>
		private void swapProcess()
		{
			byte[] groupNumbers = new byte[] { source[0], source[1] };
			byte[] elementNumbers = new byte[] { source[2], source[3] };

			short swapGroupNumber = IPAddress.HostToNetworkOrder(BitConverter.ToInt16(groupNumbers, 0));
			short swapElementNumber = IPAddress.HostToNetworkOrder(BitConverter.ToInt16(elementNumbers, 0));

			groupNumbers = BitConverter.GetBytes(swapGroupNumber);
			elementNumbers = BitConverter.GetBytes(swapElementNumber);

			this.source = new byte[]{groupNumbers[0], groupNumbers[1], elementNumbers[0], elementNumbers[1]};
			this.refreshTagNumber();
		}

		/// <summary>
		/// Deep-copies the byte array, so swapping the clone as ToString and Equals do never alters
		/// the original. The name and representation references are shared.
		/// </summary>
		public object Clone()
		{
			DICOMElementTag t = 
				new DICOMElementTag(
				this.name,
				(byte[])this.source.Clone(), 
				this.endian, 
				this.valueMultiplicity,
				this.valueRepresentation);

			t.groupNumber = this.groupNumber;
			t.elementNumber = this.elementNumber;

			return t;
		}
    }

	/// <summary>
	/// Fixed tags like this one give their bytes in big-endian order, so GroupNumber and
	/// ElementNumber match the bytes as written. Each group-length tag uses element 0x0000 and a UL
	/// representation, e.g. 0x7F,0xE0,0x00,0x00 gives group 0x7FE0, element 0.
	/// </summary>
	public class DICOMGroupLength0002Tag : DICOMElementTag
	{
		public DICOMGroupLength0002Tag()
			:
			base(
			"グループ長",
			new byte[]{0x00, 0x02, 0x00, 0x00}, 
			Endian.BigEndian, 
			1, 
			new DICOMULRepresentation())
		{
		}
	}

	public class DICOMGroupLength0008Tag : DICOMElementTag
	{
		public DICOMGroupLength0008Tag()
			:
			base(
			"グループ長",
			new byte[]{0x00, 0x08, 0x00, 0x00}, 
			Endian.BigEndian, 
			1, 
			new DICOMULRepresentation())
		{
		}
	}

	public class DICOMGroupLength0009Tag : DICOMElementTag
	{
		public DICOMGroupLength0009Tag()
			:
			base(
			"グループ長",
			new byte[]{0x00, 0x09, 0x00, 0x00}, 
			Endian.BigEndian, 
			1, 
			new DICOMULRepresentation())
		{
		}
	}

	public class DICOMGroupLength0010Tag : DICOMElementTag
	{
		public DICOMGroupLength0010Tag()
			:
			base(
			"グループ長",
			new byte[]{0x00, 0x10, 0x00, 0x00}, 
			Endian.BigEndian, 
			1, 
			new DICOMULRepresentation())
		{
		}
	}

	public class DICOMGroupLength0018Tag : DICOMElementTag
	{
		public DICOMGroupLength0018Tag()
			:
			base(
			"グループ長",
			new byte[]{0x00, 0x18, 0x00, 0x00}, 
			Endian.BigEndian, 
			1, 
			new DICOMULRepresentation())
		{
		}
	}

	public class DICOMGroupLength0020Tag : DICOMElementTag
	{
		public DICOMGroupLength0020Tag()
			:
			base(
			"グループ長",
			new byte[]{0x00, 0x20, 0x00, 0x00}, 
			Endian.BigEndian, 
			1, 
			new DICOMULRepresentation())
		{
		}
	}

	public class DICOMGroupLength0028Tag : DICOMElementTag
	{
		public DICOMGroupLength0028Tag()
			:
			base(
			"グループ長",
			new byte[]{0x00, 0x28, 0x00, 0x00}, 
			Endian.BigEndian, 
			1, 
			new DICOMULRepresentation())
		{
		}
	}

	public class DICOMGroupLength7FE0Tag : DICOMElementTag
	{
		public DICOMGroupLength7FE0Tag()
			:
			base(
			"グループ長",
			new byte[]{0x7F, 0xE0, 0x00, 0x00}, 
			Endian.BigEndian, 
			1, 
			new DICOMULRepresentation())
		{
		}
	}

	/// <summary>
	/// Group 0x0002, element 0x0010, read through a UI representation.
	/// </summary>
	public class DICOMTransferSyntaxTag : DICOMElementTag
	{
		public DICOMTransferSyntaxTag()
			:
			base(
			"転送構文UID",
			new byte[]{0x00, 0x02, 0x00, 0x10}, 
			Endian.BigEndian, 
			1, 
			new DICOMUIRepresentation())
		{
		}
	}

	/// <summary>
	/// Passes a value multiplicity of -1, where the other fixed tags pass 1.
	/// </summary>
	public class DICOMImageTypeTag : DICOMElementTag
	{
		public DICOMImageTypeTag()
			:
			base(
			"画像タイプ",
			new byte[]{0x00, 0x08, 0x00, 0x08}, 
			Endian.BigEndian, 
			-1, 
			new DICOMCSRepresentation())
		{
		}
	}

	public class DICOMSOPInstanceUIDTag : DICOMElementTag
	{
		public DICOMSOPInstanceUIDTag()
			:
			base(
			"ＳＯＰインスタンスＵＩＤ",
			new byte[]{0x00, 0x08, 0x00, 0x18}, 
			Endian.BigEndian, 
			1,
			new DICOMUIRepresentation())
		{
		}
	}

	public class DICOMStudyDateTag : DICOMElementTag
	{
		public DICOMStudyDateTag()
			:
			base(
			"検査日付",
			new byte[]{0x00, 0x08, 0x00, 0x20}, 
			Endian.BigEndian, 
			1, 
			new DICOMDARepresentation())
		{
		}
	}

	public class DICOMContentDateTag : DICOMElementTag
	{
		public DICOMContentDateTag()
			:
			base(
			"内容日付",
			new byte[]{0x00, 0x08, 0x00, 0x23}, 
			Endian.BigEndian, 
			1, 
			new DICOMDARepresentation())
		{
		}
	}
}
