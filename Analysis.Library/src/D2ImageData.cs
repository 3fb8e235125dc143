using System;
using System.Xml;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Analysis.Library
{
	/// <summary>
	/// Single-channel 2D image of 16-bit pixels stored row by row, so pixel (x, y) is at index y *
	/// Width + x.
	/// </summary>
	public class D2ImageData : ICloneable, IXML_IO
	{
		#region [Register Constants]
		private const string XMLElement_ImageData = @"ImageData";
		private const string XMLElement_ImageSize = @"ImageSize";
		private const string XMLLocalName_Unit = @"_";
		#endregion

		#region [Register Members]
		private short[] data;
		// Keeps data in place for the address that HeadPointer returns.
		private GCHandle pin;
		private Size dataSize;
		#endregion

		#region [Constractor]
		public D2ImageData(Size datasize)
		{
			int dimension = datasize.Width * datasize.Height;
			data = new short[dimension];
            dataSize = datasize;
		}

		/// <summary>
		/// The array is kept, not copied, so later writes through either reference show up in both.
		/// </summary>
		public D2ImageData(short[] imagedata, Size datasize)
		{
			int dimension = datasize.Width * datasize.Height;
			// Only the element count is checked: a 4x6 size accepts any 24-element array,
			// including one laid out as 6x4.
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
        public short this[int index]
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
		//  		Return value : D2ImageData
		//  		Parameters   : 1.D2ImageData
		//						2.D2ImageData
		//  		Creation data: 2005/09/27

		public static D2ImageData operator+(D2ImageData image1, D2ImageData image2)
		{
			// A size mismatch gives null instead of an exception, so callers must check the result
			// before using it.
			if(!(image1.dataSize.Equals(image2.dataSize)))
			{
				return null;	
			}

			D2ImageData summationdata = null;
			int matrixsize 			  = image1.dataSize.Width * image1.dataSize.Height;
			short[] sumdata           = new short[matrixsize];
			for(int ii = 0; ii < sumdata.Length; ii++)
			{
				// The sum is computed in int and truncated to 16 bits, so values wrap instead of
				// saturating: 30000 + 10000 = 40000 becomes -25536.
				sumdata[ii] = (short)(image1.data[ii] + image2.data[ii]);
			}
			summationdata = new D2ImageData(sumdata, image1.dataSize);
			return summationdata;
		}


		//================================================================
		//Overload the sub operator.
		//
		//	Function
		//  		Return value : D2ImageData
		//  		Parameters   : 1.D2ImageData
		//						2.D2ImageData
		//  		Creation data: 2005/09/27
		public static D2ImageData operator-(D2ImageData image1, D2ImageData image2)
		{
			if(!(image1.dataSize.Equals(image2.dataSize)))
			{
				return null;	
			}

			D2ImageData subtractiondata = null;
			int matrixsize 			    = image1.dataSize.Width * image1.dataSize.Height;
			short[] subdata             = new short[matrixsize];
			for(int ii = 0; ii < subdata.Length; ii++)
			{
				// The difference wraps the same way: -30000 - 10000 becomes 25536.
				subdata[ii] = (short)(image1.data[ii] - image2.data[ii]);
			}
			subtractiondata = new D2ImageData(subdata, image1.dataSize);
			return subtractiondata; 
		}
		#endregion

		#region [Method]

		//Converte D2ImageData to short array.
		public static short[] ToInt16Array(D2ImageData image)
		{
			// Returns a copy, so changing the result leaves this image untouched.
			short[] convdata = (short[] )image.data.Clone();
			return convdata; 
		}

		// Roundoff to integer.
		public static D2ImageData ToRoundOff(D2ImageDataF image)
		{
			D2ImageData roundoffimage = null;
			Size size;
			short[] convdata;
			int dimension;

			size = image.DataSize;
			dimension = size.Width * size.Height;
			convdata = new short[dimension];

			// Ignore dispersion between instance.
			for(int ii = 0; ii < dimension; ii++)
			{
				// Each float is rounded first and then cast to short, so values outside the short
				// range wrap.
				convdata[ii] = (short)ArithmeticConstant.RoundOff(image[ii]);
			}
			roundoffimage = new D2ImageData(convdata, size); 

			return roundoffimage;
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
				// The cast truncates toward zero (7 * 0.5 = 3.5 becomes 3, -3.5 becomes -3), and
				// products outside the short range have no defined wrap.
				data[ii] = (short)(data[ii] * val);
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
			// With an odd width the middle column has no partner and stays where it is: width 5
			// swaps columns 0-4 and 1-3.
			int flip_width = dataSize.Width / 2;

			for(int hh = 0; hh < dataSize.Height; hh++)
			{
				int headline = hh * dataSize.Width;
				for(int ww = 0; ww < flip_width; ww++)
				{
					short buf = data[headline + ww];
					// The mirror of column ww is Width - 1 - ww.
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
			// With an odd height the middle row stays in place.
			int flip_width  = dataSize.Height / 2;
			for(int ww = 0; ww < flip_width; ww++)
			{
				int headline_top    = (ww) * dataSize.Width;
				int headline_bottom = ((dataSize.Height - (ww + 1))) * dataSize.Width;
				for(int hh = 0; hh < dataSize.Width; hh++)
				{
					short buf = data[headline_top + hh];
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
		//  		Parameters   : 1.out short maximum
		//						2.out short minimum
		//  		Creation data: 2004/12/17

		public void GetMaxMinValue(out short maxvalue, out short minvalue)
		{
			int pixelsize   = dataSize.Width * dataSize.Height;

			// Starting from the opposite extremes means the first pixel replaces both. On an empty
			// image the outputs stay inverted (max -32768, min 32767).
			maxvalue = (short)Int16.MinValue;
			minvalue = (short)Int16.MaxValue;
			for(int ii = 0; ii < pixelsize; ii++)
			{
				if(maxvalue < data[ii]){ maxvalue = data[ii]; }
				if(minvalue > data[ii]){ minvalue = data[ii]; }
			}
		}

		//================================================================
		//Swap hi, low byte for 16 bit integer data.
		//
		//	Function
		//  		Return value : void
		//  		Parameters   : None
		//  		Creation data: 2004/12/17
		public void Swap()
		{
			int pixelsize   = dataSize.Width * dataSize.Height;
			
			for(int ii = 0; ii < pixelsize; ii++)
			{
				short temp = data[ii];
				// On a little-endian host this reverses the two bytes (0x1234 becomes 0x3412). On
				// a big-endian host it leaves the value unchanged, so calling it twice restores
				// the original only in the first case.
				data[ii] = System.Net.IPAddress.HostToNetworkOrder(temp);	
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
			// The array is pinned on first use and stays pinned until this image is collected, so
			// the address that native code receives stays valid.
			if(!this.pin.IsAllocated)
			{
				this.pin = GCHandle.Alloc(data, GCHandleType.Pinned);
			}
			IntPtr headpointer = this.pin.AddrOfPinnedObject();
			return headpointer; 
		}

		~D2ImageData()
		{
			if(this.pin.IsAllocated)
			{
				this.pin.Free();
			}
		}


		//================================================================
		//Resize Image. convert to specified size. Re-sampling processing.
		//
		//	Function
		//  		Return value : D2ImageData
		//  		Parameters   : 1.Size 
		//  		Creation data: 2005/09/28

		public D2ImageData Resize(Size size)
		{
			D2ImageData resizeimage = null;
			short[] resizedata;
			int width  = size.Width;
			int height = size.Height;
			int orgdatawidth  = dataSize.Width;
			int orgdataheight = dataSize.Height;

			// A ratio above 1 shrinks the image: source width 512 to target 256 gives 2.0, so
			// target column 10 samples source x = 20.
			float zoomxratio = (float)orgdatawidth / (float)width;
			float zoomyratio = (float)orgdataheight/ (float)height;
			resizedata = new short[width * height];

			// ImageData = y * Width + x.
			for (int ii = 0; ii < height; ii++)
			{
				float orgy		= ii * zoomyratio;
				int   y			= (int)orgy;
				// The fractional part weights the lower-right neighbour. At orgy = 3.25 the result
				// takes 75% of row 3 and 25% of row 4.
				float weightuvy = orgy - y;
				float weightdvy = 1.0f - weightuvy;
				for (int jj = 0; jj < width; jj++)
				{
					float		orgx   = jj * zoomxratio;
					int			x      = (int)orgx;
					float		weightlux = orgx - x;
					float		weightrux = 1.0f - weightlux;
					// Current (x,y) address.
					int offset1 = y * orgdatawidth + x;
					int offset2 = y * orgdatawidth + Math.Min(x + 1, orgdatawidth - 1);
					int offset3 = Math.Min(y + 1, orgdataheight - 1) * orgdatawidth + x;
					int offset4 = Math.Min(y + 1, orgdataheight - 1) * orgdatawidth + Math.Min(x + 1, orgdatawidth - 1);
					// Current (x,y) weights.
					float dwweight = weightdvy * weightrux;
					float dueweight = weightdvy * weightlux;
					float uwweight = weightuvy * weightrux;
					float ueweight = weightuvy * weightlux;
					
					// Current value.
					short dwvalue = data[offset1];
					short duvalue = data[offset2];
					short uwvalue = data[offset3];
					short uevalue = data[offset4];

					// Bi-linear interpolation.
					resizedata[ii * width + jj] = 
						(short)ArithmeticConstant.RoundOff((dwvalue * dwweight) + (duvalue * dueweight)
															+ (uwvalue * uwweight) + (uevalue * ueweight));
				}
			}
			// Built from a new array, so the source image is not changed.
			resizeimage =  new D2ImageData(resizedata, size);
			return resizeimage;
		}


		//================================================================
		//Get the copy of source data to destination data. 
		//  dataSize and sourcedata size is diiferent, then exception.
		//
		//	Function
		//  		Return value : void
		//  		Parameters   : 1.D2ImageData
		//  		Creation data: 2005/09/29

		public void Copy(D2ImageData sourcedata)
		{
			// Only the sizes are compared, and the source array is copied into the existing
			// buffer, so pointers taken earlier stay valid.
			if(!(dataSize.Equals(sourcedata.dataSize)))
			{
				throw new System.Exception("D2ImageData.Copy 指定した画像と現在の画像の領域が異なります。");
			}
			sourcedata.data.CopyTo(data, 0);
			return ;
		}

		//================================================================
		//Set all elements to the specified value.
		//
		//	Function
		//  		Return value : void
		//  		Parameters   : 1.short
		//  		Creation data: 2005/09/29

		public void Clear(short data)
		{
			// The parameter hides the field, so the field must be reached through this.data.
			for(int ii = 0; ii < this.data.Length; ii++)
			{
				this.data[ii] = data;
			}
		}


		//================================================================
		//Clip
		//
		//	Function
		//  		Return value : D2ImageData
		//  		Parameters   : 1.Rectangle
		//  		Creation data: 2006/07/06
		
		public D2ImageData Clip(Rectangle region)
		{
			// The region must lie inside the image. Its top-left corner maps to (0, 0) in the
			// result, and each row is copied as one block of region.Width pixels.
			D2ImageData clipdata = new D2ImageData(region.Size);
			int left   = region.Left;
			int top    = region.Top;
			int bottom = region.Bottom;
			for(int ii = top, jj = 0; ii < bottom; ii++, jj++)
			{
				// Upper left coordinate.
				int   srcdataoffset = (ii * dataSize.Width) + left;
				// Each row.
				int   roioffset     = jj * region.Size.Width;
				Array.Copy(this.data, srcdataoffset, clipdata.data, roioffset, region.Size.Width);
			}
			return clipdata;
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
			// Deep copy: the clone gets its own pixel array.
			D2ImageData d2image = new D2ImageData((short[])data.Clone(), dataSize);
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
		/// Reads back what WriteXML writes, into this D2ImageData of the size already set: each
		/// D&lt;row&gt;_&lt;column&gt; element gives one value.
		/// </summary>
		public void ReadXML(XmlTextReader reader)
		{
			while(reader.Name != typeof(D2ImageData).Name) if(!reader.Read()) return;
			while(reader.Read())
			{
				if(reader.NodeType == XmlNodeType.Element && reader.LocalName.IndexOf(XMLLocalName_Unit) > 0)
				{
					string[] index = reader.LocalName.Substring(1).Split(XMLLocalName_Unit[0]);
					this.data[System.Convert.ToInt32(index[0]) * this.dataSize.Width + System.Convert.ToInt32(index[1])] = System.Convert.ToInt16(reader.ReadString());
				}
				if(reader.NodeType == XmlNodeType.EndElement && reader.Name == typeof(D2ImageData).Name) return;
			}
		}

		public void WriteXML(XmlTextWriter writer)
		{
			// D2ImageData element.
			writer.WriteStartElement(typeof(D2ImageData).Name);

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
					// Each pixel gets its own element named by row and column, zero-padded to
					// three digits: row 5, column 12 becomes D005_012. Indexes from 1000 up print
					// with more digits.
					string elementname = "D" + ii.ToString().PadLeft(3, '0') + XMLLocalName_Unit + jj.ToString().PadLeft(3, '0');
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
