using System;
using System.Drawing;
using System.Collections;

namespace Analysis.Library
{
	/// <summary>
	/// Volume made of 2D slices kept in insertion order. The capacity is only the starting
	/// allocation, not a limit.
	/// </summary>
	public class D3ImageData
	{
		#region [Register Constants]
		private const int Capacity = 512;
		#endregion

		#region [Register Members]
        private ArrayList data;
		#endregion

		#region [Constructor]
		public D3ImageData(D2ImageData[] volumedata, Size imagesize)
		{
			data = new ArrayList(Capacity);
			for(int ii = 0; ii < volumedata.Length; ii++)
			{
				// Slices whose size differs from imagesize are silently dropped, so the volume can
				// hold fewer slices than the input array.
				if(imagesize.Equals(volumedata[ii].DataSize))
				{
					data.Add(volumedata[ii]);
				}
			}
		}
        public D3ImageData()
        {
            data = new ArrayList(Capacity);
        }
		#endregion

		#region [Register Properties]
		public D2ImageData this[int index]
		{
			get { return (D2ImageData)data[index];}
		}

		public int D2ImageNumber
		{
			get {return data.Count;}
		}

		/// <summary>
		/// The first slice defines the volume size. Add and Insert do not check sizes, so later
		/// slices may differ.
		/// </summary>
		public Size ImageSize
		{
			get 
			{
				if( data.Count != 0)
				{
					return  ((D2ImageData)data[0]).DataSize;
				}
				else
				{
					return Size.Empty;
				}
			}
		}
		#endregion

		#region [Method impliment]  
		//================================================================
		//ミラーリング反転したボリューム画像を再配置する。
		//
		//	Function
		//  		Return value : void
		//  		Parameters   : void
		//  		Creation data: 2004/12/14

		// Multiple bed data is not function.  [2008/09/01]
		public void SortMirrorReversedImage()
		{
			for(int ii = 0; ii < data.Count; ii++)
			{
				// Flips each slice in place. The slice order is not changed.
				this[ii].FlipHorizontal();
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
			// For an empty volume the outputs stay at the inverted extremes (max -32768, min
			// 32767).
			maxvalue = (short)Int16.MinValue;
			minvalue = (short)Int16.MaxValue;

			for(int ii = 0; ii < data.Count; ii++)
			{
				short maxval, minval;
				this[ii].GetMaxMinValue(out maxval, out minval);
				if(maxvalue < maxval){ maxvalue = maxval; }
				if(minvalue > minval){ minvalue = minval; }
			}
		}


		//================================================================
		//Swap hi and low byte of data.
		//
		//	Function
		//  		Return value : void
		//  		Parameters   : None
		//  		Creation data: 2004/12/17

		public void Swap()
		{
			for(int ii = 0; ii < data.Count; ii++)
			{
				// Slices are shared by reference, so swapping twice, or swapping a slice listed
				// twice, undoes the swap.
				this[ii].Swap();
			}
		}


		//================================================================
		//Remove at the index position.
		//
		//	Function
		//  		Return value : None
		//  		Parameters   : None
		//  		Creation data: 2004/02/16

		public void RemoveAt(int index)
		{
			data.RemoveAt(index);
		}

		//================================================================
		//Inserts an element into 
		//at the specified index.
		//
		//	Function
		//  		Return value : void
		//  		Parameters   : int index, D2ImageData
		//  		Creation data: 2004/02/16

		public void Insert(int index, D2ImageData d2Image)
		{	
			data.Insert(index, d2Image);
		}

		//================================================================
		//Removes all element from ArrayList.
		//
		//	Function
		//  		Return value : void
		//  		Parameters   : void
		//  		Creation data: 2004/02/17

		public void Clear()
		{
			data.Clear();
		}

		//================================================================
		//Adds an D2ImageData to the end of 
		//ArrayList.
		//
		//	Function
		//  		Return value : int
		//  		Parameters   : D2ImageData
		//  		Creation data: 2004/02/16

		public int Add(D2ImageData d2Image)
		{
			int  index = data.Add(d2Image);
			return index;
		}

		//================================================================
		//Return an array obtaining the head-pointer of D2ImageData
		//forming D3ImageData. 
		//
		//	Function
		//  		Return value : IntPtr[]
		//  		Parameters   : None
		//  		Creation data: 2005/06/04

		public IntPtr[] HeadPointer()
		{
			// Each pointer is valid only while its slice's array is pinned.
			IntPtr[] headpointer = new IntPtr[data.Count];
			for(int ii = 0; ii < data.Count; ii++)
			{
				headpointer[ii] = ((D2ImageData)data[ii]).HeadPointer;
			}
			return headpointer;
		}
		#endregion
	}
}
