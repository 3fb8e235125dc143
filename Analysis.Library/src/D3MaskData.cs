using System;
using System.Xml;
using System.Drawing;
using System.Collections;

namespace Analysis.Library
{
	/// <summary>
	/// Stack of 2D masks. The first mask defines MaskSize.
	/// </summary>
	[Serializable]
	public class D3MaskData : IXML_IO
	{
		#region [Register Constants]
		private const int Capacity = 512;
		private const string XMLElement_MaskData = @"MaskData";
		#endregion

		#region [Register Members]
		private ArrayList data;
		#endregion

		#region [Constructor]
		public D3MaskData(int number, Size masksize) : this()
		{
			for(int ii = 0; ii < number; ii++)
			{
				data.Add(new D2MaskData(masksize));
			}
		}

		public D3MaskData(D2MaskData[] maskdata, Size masksize) : this()
		{
			for(int ii = 0; ii < maskdata.Length; ii++)
			{
				// Masks whose size differs from masksize are skipped.
				if(masksize.Equals(maskdata[ii].MaskSize))
				{
					data.Add(maskdata[ii]);
				}
			}
		}

		public D3MaskData()
		{
			data = new ArrayList(Capacity);
		}
		#endregion
		
		#region [Register Properties]
		public D2MaskData this[int index]
		{
			get { return (D2MaskData)data[index];}
		}

		public int D2MaskNumber
		{
			get {return data.Count;}
		}

		public Size MaskSize
		{
			get 
			{
				if( data.Count != 0)
				{
					return  ((D2MaskData)data[0]).MaskSize;
				}
				else
				{
					return Size.Empty;
				}
			}
		}
		#endregion

		#region [Method]  
		//================================================================
		//Copy the specified mask.
		//
		//	Function
		//  		Return value : void
		//  		Parameters   : D3MaskData
		//  		Creation data: 2005/08/12
		
		public void Copy(D3MaskData copymask)
		{
			// A size or count mismatch returns silently with nothing copied, unlike
			// D2ImageData.Copy, which throws.
			if(!(MaskSize.Equals(copymask.MaskSize)))
			{
				return ;
			}

			if(data.Count != copymask.data.Count)
			{
				return ;
			}

			for(int ii = 0; ii < data.Count; ii++)
			{
				this[ii].Copy(copymask[ii]);
			}
		}


		//================================================================
		//ミラーリング反転したボリューム画像を再配置する。
		//
		//	Function
		//  		Return value : void
		//  		Parameters   : void
		//  		Creation data: 2004/12/14

		public void SortMirrorReversedMask()
		{
			for(int ii = 0; ii < data.Count; ii++)
			{
				this[ii].SortMirrorReversedMask();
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
		//  		Parameters   : int index, D2MaskData
		//  		Creation data: 2004/02/16

		public void Insert(int index, D2MaskData d2mask)
		{	
			data.Insert(index, d2mask);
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
		//Clear the element value.
		//
		//	Function
		//  		Return value : void
		//  		Parameters   : byte
		//  		Creation data: 2004/02/17

		public void Clear(byte maskval)
		{
			for(int ii = 0; ii < data.Count; ii++)
			{
				this[ii].Clear(maskval);
			}
		}

		//================================================================
		//Adds an D2MaskData to the end of 
		//ArrayList.
		//
		//	Function
		//  		Return value : int
		//  		Parameters   : D2MaskData
		//  		Creation data: 2004/02/16

		public int Add(D2MaskData d2mask)
		{
			int  index = data.Add(d2mask);
			return index;
		}
		
		//================================================================
		//Return an array obtaining the head-pointer of D2MaskData
		//forming D3MaskData. 
		//
		//	Function
		//  		Return value : IntPtr[]
		//  		Parameters   : None
		//  		Creation data: 2005/06/04

		public IntPtr[] HeadPointer()
		{
			IntPtr[] headpointer = new IntPtr[data.Count];
			for(int ii = 0; ii < data.Count; ii++)
			{
				headpointer[ii] = ((D2MaskData)data[ii]).HeadPointer;
			}
			return headpointer;
		}

		//================================================================
		//利用する場合はあらかじめ　<XMLElementname>の要素を書き出しておいてね
		//
		//	Function
		//  		Return value : void
		//  		Parameters   : None
		//  		Creation data: 2007/05/31
		public void WriteXML(XmlTextWriter writer)
		{
			D2MaskData d2mask;

			// D3MaskData element.
			writer.WriteStartElement(typeof(D3MaskData).Name);

			// SliceNumber element.
			writer.WriteElementString("SliceNumber", data.Count.ToString());
			// Width element.
			writer.WriteElementString("Width", this.MaskSize.Width.ToString());
			// Height element.
			writer.WriteElementString("Height", this.MaskSize.Height.ToString());
			// SliceData element.
			writer.WriteStartElement(D3MaskData.XMLElement_MaskData);
			for(int ii = 0; ii < data.Count; ii++)
			{
				d2mask = (D2MaskData)data[ii];
				d2mask.WriteXML(writer);
			}
			// SliceData Element.
			writer.WriteEndElement();
			// D3MaskData
			writer.WriteEndElement();
		}

		//================================================================
		//要素読み込み -> このメソッドでは、適切な名前空間の<XmlTextReader>を使用。
		//
		//	Function
		//  		Return value : void
		//  		Parameters   : None
		//  		Creation data: 2007/05/10
		public void ReadXML(XmlTextReader reader)
		{
			// Get the <D3MaskData> element.
			while(reader.Name != typeof(D3MaskData).Name) if(!reader.Read()) return;

			// The first element after <D3MaskData> starts the parse. The existing slices are
			// discarded even if the header later turns out to be invalid.
			while(reader.Read())
			{
				if(reader.NodeType == XmlNodeType.Element)
				{
					// Create multiple d2mask.
					this.data = new ArrayList();

					// Get the sliceNumber and image size.
					int SliceNumber = -1;
					int Width       = 0;
					int Height      = 0;
					// The reader runs forward until Height. An element other than these three is
					// passed over.
					do
					{
						// SliceNumber element.
						if(reader.LocalName.Equals("SliceNumber"))
						{
							SliceNumber = System.Convert.ToInt32(reader.ReadString());
							
						}	
						
						// Width element.
						else if(reader.LocalName.Equals("Width"))
						{
							Width = System.Convert.ToInt32(reader.ReadString());
						}
						
						// Height element.
						else if(reader.LocalName.Equals("Height"))
						{
							Height = System.Convert.ToInt32(reader.ReadString());
							// Next element is SliceData.
							break;
						}
					}
					while(reader.Read());

					// Invalid header values end the read with the volume left empty. The product
					// check rejects sizes whose pixel count would overflow int: 70000 x 70000 is
					// about 4.9e9.
					if(SliceNumber < 0)  return ;
					if(Width <= 0) return ;
					if(Height <= 0) return ;
					if((long)Width * (long)Height > Int32.MaxValue) return ;

					// Moves to the next element.
					while(reader.Name != D3MaskData.XMLElement_MaskData)
					{
						if(!reader.Read()) return;
					}
					
					// Get the SliceData.
					for(int ii = 0; ii < SliceNumber && !reader.EOF; ii++)
					{
						// Read slicdata.
						D2MaskData d2mask = new D2MaskData(new Size(Width, Height));
						d2mask.ReadXML(reader);
						this.data.Add(d2mask);
					}
				}
				
				// <D3MaskData> element is last.
				if(reader.NodeType == XmlNodeType.EndElement && reader.Name == typeof(D3MaskData).Name)
				{
					// モジュールを呼びえた段階で次の</D3MaskData>は存在するはず。
					return;
				}
			}
		}
		#endregion
	}
}
