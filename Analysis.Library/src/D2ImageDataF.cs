using System;
using System.Xml;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Analysis.Library
{
	/// <summary>
	/// Float counterpart of D2ImageData with the same row-by-row layout. Sums, differences and
	/// scaling are not truncated to 16 bits.
	/// </summary>
	public class D2ImageDataF : ICloneable, IXML_IO
	{
		#region [Register Constants]
		private const string XMLElement_ImageData = @"ImageData";
		private const string XMLElement_ImageSize = @"ImageSize";
		private const string XMLLocalName_Unit = @"_";
		#endregion

		#region [Register Members]
		private float[] data;
		private Size dataSize;
		#endregion

		#region [Constractor]
		public D2ImageDataF(Size datasize)
		{
			int dimension = datasize.Width * datasize.Height;
			data = new float[dimension];
            dataSize = datasize;
		}

		/// <summary>
		/// The array is kept without a copy, and only the element count is checked against Width *
		/// Height.
		/// </summary>
		public D2ImageDataF(float[] imagedata, Size datasize)
		{
			int dimension = datasize.Width * datasize.Height;
			if (dimension != imagedata.Length)
			{
				throw new System.Exception("２Ｄ画像データサイズとマトリックスサイズが一致しません。");
			}
			data = imagedata;
			dataSize= datasize; 
		}
		#endregion

		#region [Register Properties]
		// Index
		public float this[int index]
		{
			set { data[index] = value; }
			get { return data[index]; }
		}

		//;Get the data size.
		public Size DataSize
		{
			get{return dataSize;}
		}

		public IntPtr HeadPointer
		{
			get { return this.getHeadPointer();}
		}
		#endregion

		#region [Register operator]
		//================================================================
		//Overload the add operator for combination (implement of 
		//summation of channel).
		//
		//	Function
		//  		Return value : D2ImageDataF
		//  		Parameters   : 1.D2ImageDataF
		//						2.D2ImageDataF
		//  		Creation data: 2005/09/27

		public static D2ImageDataF operator+(D2ImageDataF image1, D2ImageDataF image2)
		{
			// A size mismatch gives null, as in D2ImageData.
			if(!(image1.dataSize.Equals(image2.dataSize)))
			{
				return null;	
			}

			D2ImageDataF summationdata = null;
			int matrixsize 			  = image1.dataSize.Width * image1.dataSize.Height;
			float[] sumdata           = new float[matrixsize];
			for(int ii = 0; ii < sumdata.Length; ii++)
			{
				sumdata[ii] = image1.data[ii] + image2.data[ii];
			}
			summationdata = new D2ImageDataF(sumdata, image1.dataSize);
			return summationdata;
		}

		//================================================================
		//Overload the sub operator.
		//
		//	Function
		//  		Return value : D2ImageDataF
		//  		Parameters   : 1.D2ImageDataF
		//						2.D2ImageDataF
		//  		Creation data: 2005/09/27
		public static D2ImageDataF operator-(D2ImageDataF image1, D2ImageDataF image2)
		{
			if(!(image1.dataSize.Equals(image2.dataSize)))
			{
				return null;	
			}

			D2ImageDataF subtractiondata = null;
			int matrixsize 			    = image1.dataSize.Width * image1.dataSize.Height;
			float[] subdata             = new float[matrixsize];
			for(int ii = 0; ii < subdata.Length; ii++)
			{
				subdata[ii] = image1.data[ii] - image2.data[ii];
			}
			subtractiondata = new D2ImageDataF(subdata, image1.dataSize);
			return subtractiondata; 
		}
		#endregion

		#region [Method]
		// No roundoff image.
		// Convert to D2ImageDataF
		public static D2ImageDataF ToD2ImageDataF(D2ImageData image)
		{
			D2ImageDataF convimage = null;
			Size size;
			float[] convdata;
			int dimension;
			
			size = image.DataSize;
			dimension = size.Width * size.Height;
			convdata = new float[dimension];

			// Calculation.
			for(int ii = 0; ii < dimension; ii++)
			{
				// Every short fits exactly in a float, so this conversion loses nothing.
				convdata[ii] = image[ii];
			}
			convimage = new D2ImageDataF(convdata, size); 
			return convimage;
		}

		//================================================================
		//Multiply image data by the specified value.
		//
		//	Function
		//  		Return value : void
		//  		Parameters   : 1.double
		//  		Creation data: 2005/09/27

		public void MultiplyOffsetValue(double val)
		{
			for(int ii = 0; ii < data.Length; ii++)
			{
				// The product is narrowed from double to float, so precision can drop but values
				// do not wrap.
				data[ii] = (float)(data[ii] * val);
			}
		}

		//================================================================
	    //Get flip the image horizontal. 
		//
		//	Function
		//  		Return value : void
		//  		Parameters   : None
		//  		Creation data: 2004/02/28
		public void FlipHorizontal()
		{
			// With an odd width the centre column stays put.
			int flip_width = dataSize.Width / 2;

			for(int hh = 0; hh < dataSize.Height; hh++)
			{
				int headline = hh * dataSize.Width;
				for(int ww = 0; ww < flip_width; ww++)
				{
					float buf = data[headline + ww];
					data[headline + ww] = data[headline + (dataSize.Width - (ww + 1))];
					data[headline + (dataSize.Width - (ww + 1))] = buf;
				}
			}
		}


		//================================================================
		//Get flip the image virtical. 
		//
		//	Function
		//  		Return value : void
		//  		Parameters   : None
		//  		Creation data: 2004/02/28
		public void FlipVertical()
		{
			int flip_width  = dataSize.Height / 2;
			for(int ww = 0; ww < flip_width; ww++)
			{
				int headline_top    = (ww) * dataSize.Width;
				int headline_bottom = ((dataSize.Height - (ww + 1))) * dataSize.Width;
				for(int hh = 0; hh < dataSize.Width; hh++)
				{
					float buf = data[headline_top + hh];
					data[headline_top + hh] = data[headline_bottom + hh];
					data[headline_bottom + hh] = buf;
				}
			}
		}


		//================================================================
		//Get the maximum and minimum value of image value.
		//
		//	Function
		//  		Return value : void
		//  		Parameters   : 1.out float maximum
		//						2.out float minimum
		//  		Creation data: 2004/12/17

		public void GetMaxMinValue(out float maxvalue, out float minvalue)
		{
			int pixelsize   = dataSize.Width * dataSize.Height;

			// float.MinValue is the most negative float, not the smallest positive one, so it
			// works as the starting maximum. NaN pixels never pass either comparison and are
			// ignored.
			maxvalue = float.MinValue;
			minvalue = float.MaxValue;
			for(int ii = 0; ii < pixelsize; ii++)
			{
				if(maxvalue < data[ii]){ maxvalue = data[ii]; }
				if(minvalue > data[ii]){ minvalue = data[ii]; }
			}
		}

		//================================================================
		//Get the head pointer of data array.
		//
		//	Function
		//  		Return value : IntPtr
		//  		Parameters   : None
		//  		Creation data: 2004/12/17
		private IntPtr getHeadPointer()
		{
			// Valid only while the caller keeps the array pinned.
			IntPtr headpointer = Marshal.UnsafeAddrOfPinnedArrayElement(data, 0);
			return headpointer; 
		}

		//================================================================
		//Clone
		//
		//	Function
		//  		Return value : object
		//  		Parameters   : None
		//  		Creation data: 2006/07/06

		public object Clone()
		{
			D2ImageDataF d2image = new D2ImageDataF((float[])data.Clone(), dataSize);
			return d2image;
		}

		//================================================================
		//利用する場合はあらかじめ　<XMLElementname>の要素を書き出しておいてね
		//
		//	Function
		//  		Return value : void
		//  		Parameters   : None
		//  		Creation data: 2007/05/31
		/// <summary>
		/// Reads back what WriteXML writes, into this D2ImageDataF of the size already set: each
		/// D&lt;row&gt;_&lt;column&gt; element gives one value.
		/// </summary>
		public void ReadXML(XmlTextReader reader)
		{
			while(reader.Name != typeof(D2ImageDataF).Name) if(!reader.Read()) return;
			while(reader.Read())
			{
				if(reader.NodeType == XmlNodeType.Element && reader.LocalName.IndexOf(XMLLocalName_Unit) > 0)
				{
					string[] index = reader.LocalName.Substring(1).Split(XMLLocalName_Unit[0]);
					this.data[System.Convert.ToInt32(index[0]) * this.dataSize.Width + System.Convert.ToInt32(index[1])] = System.Convert.ToSingle(reader.ReadString());
				}
				if(reader.NodeType == XmlNodeType.EndElement && reader.Name == typeof(D2ImageDataF).Name) return;
			}
		}

		public void WriteXML(XmlTextWriter writer)
		{
			// D2ImageDataF element.
			writer.WriteStartElement(typeof(D2ImageDataF).Name);

			// ImageSize element.
			writer.WriteStartElement(XMLElement_ImageSize);
			writer.WriteElementString("Width", this.dataSize.Width.ToString());
			writer.WriteElementString("Height", this.dataSize.Height.ToString());
			writer.WriteEndElement();

			// ImageData element.
			writer.WriteStartElement(XMLElement_ImageData);

			for(int ii = 0; ii < this.dataSize.Height; ii++)
			{
				for(int jj = 0; jj < this.dataSize.Width; jj++)
				{
					string elementname = "D" + ii.ToString().PadLeft(3, '0') + XMLLocalName_Unit + jj.ToString().PadLeft(3, '0');
					// Uses the current culture's ToString, so the decimal separator in the output
					// depends on the machine's locale.
					writer.WriteElementString(elementname, this.data[(ii * this.dataSize.Width) + jj].ToString());
				}
			}
			// WriteEndElement for ImageData.
			writer.WriteEndElement();

			// WriteEndElement for class type.
			writer.WriteEndElement();
		}

		#endregion
	}
}
