/*
 * Decodes an image element's raw bytes into per-frame pixel arrays, using the values of the
 * elements it depends on: size, frame count, sample layout, bit layout, rescale and palette
 * tables. Convert reads each value through a getter that scans DependElementList, falling back to
 * a default when an element is absent; when a tag repeats, the last match wins. It then picks one
 * of three decoders by samples per pixel and photometric interpretation: grayscale to short[], RGB
 * to B,G,R byte[], and palette color to B,G,R byte[] through the lookup tables. Encapsulated
 * palette data is first flattened by walking its item headers. ValueLength predicts the expected
 * byte count from the same elements.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace Analysis.Library {
	public partial class DICOMPixelDataConversion: DICOMDependValueConversion, IDICOMValueLength {
		/// <summary>
		/// Passes the tag this conversion handles and one conversion per element whose value
		/// decoding needs; the getters below look these elements' values up in DependElementList.
		/// </summary>
		public DICOMPixelDataConversion():
		base(new DICOMPixelDataTag(),new DICOMValueConversion[]{
			new DICOMSamplesPerPixelConversion(),
			new DICOMPhotometricInterpretationConversion(),
			new DICOMPlanarConfigurationConversion(),
			new DICOMNumberOfFramesConversion(),
			new DICOMRowsConversion(),
			new DICOMColumnsConversion(),
			new DICOMBitsAllocatedConversion(),
			new DICOMBitsStoredConversion(),
			new DICOMHighBitConversion(),
			new DICOMPixelRepresentationConversion(),
			new DICOMRescaleInterceptConversion(),
			new DICOMRescaleSlopeConversion(),
			new DICOMRedPaletteColorLookupTableDescriptorConversion(),
			new DICOMGreenPaletteColorLookupTableDescriptorConversion(),
			new DICOMBluePaletteColorLookupTableDescriptorConversion(),
			new DICOMRedPaletteColorLookupTableDataConversion(),
			new DICOMGreenPaletteColorLookupTableDataConversion(),
			new DICOMBluePaletteColorLookupTableDataConversion()}){
		}
		/// <summary>
		/// Returns null whenever a required value is missing, a frame would run past the buffer, or
		/// the color model is not one of the three handled. Otherwise it returns the frame's array
		/// for a single frame, or an object[] of frames.
		/// </summary>
		public override object Convert(IDICOMValueRepresentation representation,DICOMValueField field){
			int valuelength=this.ValueLength;
			if(valuelength==0){
				return null;
			}
			// Assigning through the Endian setter swaps every byte pair of the field's buffer in
			// place when the order differs, so the reads below see the decoder's order; the buffer
			// is shared with whoever built the field.
			field.Endian=this.GetEndian();
			
			bool hasret;
			double intercept,slope;
			short pixelrepresentation,bitsallocated,bitsstored,highbit;
			int width,height;
			bool hascolumns=this.getImageSize(out width,out height);
			if(!hascolumns){
				return null;
			}
			// Columns and rows are held as short, so a zero or negative size stops decoding here.
			if(width<=0 || height<=0){
				return null;
			}
			int samplesperpixel;
			string photometric;
			int planarconfiguration;
			this.getImageType(out samplesperpixel,out photometric,out planarconfiguration);
			
			
			// The frame count defaults to one when its element is absent; a count larger than the
			// buffer's byte count cannot fit even one byte per frame, so it is refused early.
			int imagecount=this.getFrameValue();
			if(imagecount<=0 || imagecount>field.ValueField.Length){
				return null;
			}
			object[] imagelist=new object[imagecount];
			int index;
			long frameindex,framelength;
			
			// グレースケール
			if(samplesperpixel==1 && (photometric=="MONOCHROME1" || photometric=="MONOCHROME2")){
				// Rescaling is applied only when both intercept and slope were found.
				hasret=this.getImageRescaleInformation(out intercept,out slope);
				this.getImageBitInformation(out pixelrepresentation,out bitsallocated,out bitsstored,out highbit);
				short[] image;
				// Frames lie back to back, framelength bytes apart. For 12 bits and 3x3 pixels,
				// framelength is 108/8 = 13, while readlength, the bytes the packed decoder
				// actually touches, is (9+1)/2*3 = 15.
				framelength=(long)width*height*bitsallocated/8;
				long readlength=bitsallocated==12?((long)width*height+1)/2*3:framelength;
				for(int imagetag=0;imagetag<imagecount;imagetag++){
					frameindex=imagetag*framelength;
					if(!this.hasFrameData(field,frameindex,readlength)){
						return null;
					}
					index=(int)frameindex;
					image=this.getImage(field,index,valuelength,width,height,pixelrepresentation,bitsallocated,bitsstored,highbit);
					if(image==null){
						return null;
					}
					if(hasret){
						this.rescaleImage(image,intercept,slope);
					}
					// MONOCHROME1 is inverted after rescaling, so the mirror uses the rescaled
					// minimum and maximum.
					if(photometric=="MONOCHROME1"){
						this.reverseMonochromeImage(ref image);
					}
					imagelist[imagetag]=image;
				}
			// RGBカラー
			}else if(samplesperpixel==3 && photometric=="RGB"){
				byte[] image;
				for(int imagetag=0;imagetag<imagecount;imagetag++){
					framelength=(long)width*height*samplesperpixel;
					frameindex=imagetag*framelength;
					if(!this.hasFrameData(field,frameindex,framelength)){
						return null;
					}
					index=(int)frameindex;
					image=this.getRGBImage(field,index,valuelength,width,height,planarconfiguration,samplesperpixel);
					imagelist[imagetag]=image;
				}
			// ルックアップテーブル付き
			}else if(samplesperpixel==1 && photometric=="PALETTE COLOR"){
				int rlength,rfirstlutvalue,rbitsize,
					glength,gfirstlutvalue,gbitsize,
					blength,bfirstlutvalue,bbitsize;
				ushort[] rlutdata,glutdata,blutdata;
				hasret=this.getRGBPaletteColorDescription(
							out rlength,out rfirstlutvalue,out rbitsize,
							out glength,out gfirstlutvalue,out gbitsize,
							out blength,out bfirstlutvalue,out bbitsize);
				bool hasdata=this.getRGBPaletteColorData(out rlutdata,out glutdata,out blutdata);
				if(!hasret || !hasdata){
					return null;
				}
				// エンカプサレーションデータの場合
				if(valuelength!=field.ValueField.Length){
					field=this.trimEncapsulatedField(field);
					valuelength=field.ValueField.Length;
				}
				byte[] image;
				for(int imagetag=0;imagetag<imagecount;imagetag++){
					// Palette frames hold one index byte per pixel.
					framelength=(long)width*height;
					frameindex=imagetag*framelength;
					if(!this.hasFrameData(field,frameindex,framelength)){
						return null;
					}
					index=(int)frameindex;
					image=this.getPaletteColorImage(field,index,valuelength,width,height,
							rlength,rfirstlutvalue,rbitsize,
							glength,gfirstlutvalue,gbitsize,
							blength,bfirstlutvalue,bbitsize,
							rlutdata,glutdata,blutdata);
					imagelist[imagetag]=image;
				}
			}else{
				return null;
			}
			if(imagecount==1){
				return imagelist[0];
			}
			return imagelist;
		}
		/// <summary>
		/// Keeps index+length within the buffer; a 100-byte buffer accepts index 90 with length 10,
		/// but not length 11.
		/// </summary>
		private bool hasFrameData(DICOMValueField field,long index,long length){
			return index>=0 && length>=0 && index+length<=field.ValueField.Length;
		}
		/// <summary>
		/// The defaults describe a single-sample MONOCHROME2 image with planar configuration 0.
		/// Each dependent value must be boxed as short (string for photometric), because unboxing
		/// to any other type throws InvalidCastException.
		/// </summary>
		private void getImageType(out int samplesperpixel,out string photometricinterpretation,out int planarconfiguration){
			samplesperpixel=1;
			photometricinterpretation="MONOCHROME2";
			planarconfiguration=0;
			// 依存関係の要素で初期化
			DICOMDataElement element;
			DICOMElementTag tag;
			for(int i=0;i<this.DependElementList.Count;i++){
				element=(DICOMDataElement)DependElementList[i];
				tag=element.Tag;
				if(tag is DICOMSamplesPerPixelTag){
					samplesperpixel=(short)element.Value;
				}else if(tag is DICOMPhotometricInterpretationTag){
					photometricinterpretation=(string)element.Value;
				}else if(tag is DICOMPlanarConfigurationTag){
					planarconfiguration=(short)element.Value;
				}
			}
		}
		/// <summary>
		/// Columns give the width and rows the height; the method returns true only when both were
		/// found, and otherwise the missing size stays 0.
		/// </summary>
		private bool getImageSize(out int width,out int height){
			bool hascolumns=false;
			bool hasrows=false;
			width=0;
			height=0;
			// 依存関係の要素で初期化
			DICOMDataElement element;
			DICOMElementTag tag;
			for(int i=0;i<this.DependElementList.Count;i++){
				element=(DICOMDataElement)DependElementList[i];
				tag=element.Tag;
				if(tag is DICOMColumnsTag){
					width=(short)element.Value;
					hascolumns=true;
				}else if(tag is DICOMRowsTag){
					height=(short)element.Value;
					hasrows=true;
				}
			}
			if(!hascolumns){
				return false;
			}
			return hasrows;
		}
		/// <summary>
		/// Intercept defaults to 0 and slope to 1, an identity mapping, but the method returns true
		/// only when both elements are present.
		/// </summary>
		private bool getImageRescaleInformation(out double intercept,out double slope){
			bool hasintercept=false;
			bool hasslope=false;
			intercept=0;
			slope=1.0F;
			// 依存関係の要素で初期化
			DICOMDataElement element;
			DICOMElementTag tag;
			for(int i=0;i<this.DependElementList.Count;i++){
				element=(DICOMDataElement)DependElementList[i];
				tag=element.Tag;
				if(tag is DICOMRescaleInterceptTag){
					intercept=(double)element.Value;
					hasintercept=true;
				}else if(tag is DICOMRescaleSlopeTag){
					slope=(double)element.Value;
					hasslope=true;
				}
			}
			if(!hasintercept){
				return false;
			}
			return hasslope;
		}
		/// <summary>
		/// Without the elements, a signed 16-bit pixel with all 16 bits stored and high bit 15 is
		/// assumed.
		/// </summary>
		private void getImageBitInformation(out short pixelrepresentation,out short bitsallocated,out short bitsstored,out short highbit){
			// 初期値代入
			pixelrepresentation=1;
			bitsallocated=16;
			bitsstored=16;
			highbit=15;
			// 依存関係の要素で初期化
			DICOMDataElement element;
			DICOMElementTag tag;
			for(int i=0;i<this.DependElementList.Count;i++){
				element=(DICOMDataElement)DependElementList[i];
				tag=element.Tag;
				if(tag is DICOMPixelRepresentationTag){
					pixelrepresentation=(short)element.Value;
				}else if(tag is DICOMBitsAllocatedTag){
					bitsallocated=(short)element.Value;
				}else if(tag is DICOMBitsStoredTag){
					bitsstored=(short)element.Value;
				}else if(tag is DICOMHighBitTag){
					highbit=(short)element.Value;
				}
			}
			return;
		}
		/// <summary>
		/// The frame count is unboxed as long and then narrowed to int.
		/// </summary>
		private int getFrameValue(){
			int framecount=1;
			// 依存関係の要素で初期化
			DICOMDataElement dataelement;
			DICOMElementTag tag;
			for(int i=0;i<this.DependElementList.Count;i++){
				dataelement=(DICOMDataElement)DependElementList[i];
				tag=dataelement.Tag;
				if(tag is DICOMNumberOfFramesTag){
					framecount=(int)(long)dataelement.Value;
				}
			}
			return framecount;
		}
		/// <summary>
		/// Each channel's descriptor yields its entry count, first mapped value and bit size. A
		/// length of -1 marks a channel whose descriptor was not found, and any such channel fails
		/// the call.
		/// </summary>
		private bool getRGBPaletteColorDescription(out int rlength,out int rfirstlutvalue,out int rbitsize,
									 out int glength,out int gfirstlutvalue,out int gbitsize,
									 out int blength,out int bfirstlutvalue,out int bbitsize){
			rlength=-1;glength=-1;blength=-1;
			rfirstlutvalue=-1;gfirstlutvalue=-1;bfirstlutvalue=-1;
			rbitsize=-1;gbitsize=-1;bbitsize=-1;
			// 依存関係の要素で初期化
			DICOMDataElement element;
			DICOMElementTag tag;
			for(int i=0;i<this.DependElementList.Count;i++){
				element=(DICOMDataElement)DependElementList[i];
				tag=element.Tag;
				if(tag is DICOMRedPaletteColorLookupTableDescriptorTag){
					this.getPaletteColorDescription((short[])element.Value,out rlength,out rfirstlutvalue,out rbitsize);
				}else if(tag is DICOMGreenPaletteColorLookupTableDescriptorTag){
					this.getPaletteColorDescription((short[])element.Value,out glength,out gfirstlutvalue,out gbitsize);
				}else if(tag is DICOMBluePaletteColorLookupTableDescriptorTag){
					this.getPaletteColorDescription((short[])element.Value,out blength,out bfirstlutvalue,out bbitsize);
				}
			}
			if(rlength==-1){
				return false;
			}
			if(glength==-1){
				return false;
			}
			if(blength==-1){
				return false;
			}
			return true;
		}
		/// <summary>
		/// Reads the first three descriptor entries, so the array needs at least three; the entries
		/// are signed shorts, so a count above 32767 comes out negative.
		/// </summary>
		private void getPaletteColorDescription(short[] descriptor,out int length,out int firstlutvalue,out int bitsize){
			length=descriptor[0];
			firstlutvalue=descriptor[1];
			bitsize=descriptor[2];
		}
		/// <summary>
		/// Returns true only when all three lookup tables are present as ushort arrays.
		/// </summary>
		private bool getRGBPaletteColorData(out ushort[] rlutdata,out ushort[] glutdata,out ushort[] blutdata){
			rlutdata=null;
			glutdata=null;
			blutdata=null;
			// 依存関係の要素で初期化
			DICOMDataElement element;
			DICOMElementTag tag;
			for(int i=0;i<this.DependElementList.Count;i++){
				element=(DICOMDataElement)DependElementList[i];
				tag=element.Tag;
				if(tag is DICOMRedPaletteColorLookupTableDataTag){
					rlutdata=(ushort[])element.Value;
				}else if(tag is DICOMGreenPaletteColorLookupTableDataTag){
					glutdata=(ushort[])element.Value;
				}else if(tag is DICOMBluePaletteColorLookupTableDataTag){
					blutdata=(ushort[])element.Value;
				}
			}
			if(rlutdata==null){
				return false;
			}
			if(glutdata==null){
				return false;
			}
			if(blutdata==null){
				return false;
			}
			return true;
		}
		/// <summary>
		/// Fills width*height shorts starting at byte index. 16-bit samples are read two bytes
		/// apart through the inherited ToInt16, 8-bit samples one byte apart and widened; every
		/// value then passes through getImageValue to isolate the stored bits.
		/// </summary>
		private short[] getImage(DICOMValueField field,int index,int size,int width,int height,
				short pixelrepresentation,short bitsallocated,short bitsstored,short highbit){
			short[] image=new short[width*height];
			short pixelvalue;
			// 現時点では bitsallocated の 16 と 8 のみが適用されている。 8 でも short 配列に代入される。
			if(bitsallocated==16 || bitsallocated==8){
				for(int i=0;i<image.Length;i++){
					if(bitsallocated==16){
						pixelvalue=this.ToInt16(field,index+i*2);
					}else if(bitsallocated==8){
						pixelvalue=(short)field[index+i];
					}else{
						return null;
					}
					image[i]=this.getImageValue(pixelvalue,pixelrepresentation,bitsallocated,bitsstored,highbit);
				}
			// bitsallocated が 12bit の時は、エンコード基本スキーマにより変換。
			}else if(bitsallocated==12){
				// Each pass consumes three bytes for two pixels; bytes 0xAB,0xCD,0xEF give 0xABD
				// and 0xFCE. Both values are masked as if 16 bits were allocated, and with an odd
				// pixel count the last triple's second value is dropped.
				for(int i=0;i<image.Length;i+=2){
					byte b1=field[index+(i/2*3)];
					byte b2=field[index+(i/2*3)+1];
					byte b3=field[index+(i/2*3)+2];
					// 仕様書より
					pixelvalue=(short)(((b1>>4 & 0xf)<<8)+((b1 & 0xf)<<4)+(b2 & 0xf));
					image[i]=this.getImageValue(pixelvalue,pixelrepresentation,16,bitsstored,highbit);
					pixelvalue=(short)(((b3 & 0xf)<<8)+((b2>>4 & 0xf)<<4)+(b3>>4 & 0xf) );
					if(i+1<image.Length){
						image[i+1]=this.getImageValue(pixelvalue,pixelrepresentation,16,bitsstored,highbit);
					}
				}
			// それ以外のビット深度には、対応してない
			}else{
				return null;
			}
			return image;
		}
		// エンディアン処理変更のためのメソッド分割
		private short getImageValue(short pixelvalue,short pixelrepresentation,short bitsallocated,short bitsstored,short highbit){
			if(pixelrepresentation==1){
				pixelvalue=this.getSignedImageValue(pixelvalue,bitsallocated,bitsstored,highbit);
			}else{
				pixelvalue=this.getUnsignedImageValue(pixelvalue,bitsallocated,bitsstored,highbit);
			}
			return pixelvalue;
		}
		// pixelrepresentation 1: 2 の補数をとる
		private short getSignedImageValue(short pixelvalue,short bitsallocated,short bitsstored,short highbit){
			short result;
			ushort local=0xffff;
			ushort bit=(ushort)(1<<highbit);
			ushort state=(ushort)(pixelvalue & bit);
			if(state!=0){
				local<<=bitsstored;
				result=(short)((ushort)pixelvalue|local);
			}else{
				int s=bitsallocated-bitsstored;
				local>>=s;
				result=(short)(pixelvalue & local);
			}
			return result;
		}
		// pixelrepresentation 0: 2 の補数をとらない
		private short getUnsignedImageValue(short pixelvalue,short bitsallocated,short bitsstored,short highbit){
			short result;
			ushort local=0xffff;
			local>>=(bitsallocated-bitsstored);
			result=(short)(pixelvalue>>((highbit-bitsstored)+1) & local);// highbit 後 0 の数
			return result;
		}
		/// <summary>
		/// Maps each value to value*slope+intercept, rounded and written back into the same array
		/// as short; 1000 with slope 1 and intercept -1024 gives -24.
		/// </summary>
		private void rescaleImage(short[] image,double intercept,double slope){
			for(int i=0;i<image.Length;i++){
				image[i]=(short)ArithmeticConstant.RoundOff(image[i]*slope+intercept);
			}
			return;
		}
		private void reverseMonochromeImage(ref short[] image){
			// Mirrors the values within their own range, so the lowest MONOCHROME1 value (white)
			// becomes the highest, as MONOCHROME2 reads it.
			short max=short.MinValue,min=short.MaxValue;
			// The first pass finds the range; with min 0 and max 100, a value of 30 becomes 70.
			for(int i=0;i<image.Length;i++){
				if(image[i]>max) max=image[i];
				if(image[i]<min) min=image[i];
			}
			for(int i=0;i<image.Length;i++){
				image[i]=(short)(max+min-image[i]);
			}
		}
		/// <summary>
		/// The output is always interleaved, width*height*3 bytes, whatever the source layout.
		/// </summary>
		private byte[] getRGBImage(DICOMValueField field,int index,int size,int width,int height,int planarconfiguration,int samplesperpixel){
			byte[] image=new byte[width*height*samplesperpixel];
			if(planarconfiguration==0){ // interleaved, reordered to B,G,R
				for(int i=0;i<image.Length;i++){
					// Each position takes the mirrored byte within its source triple: i=3 reads
					// offset 5, i=4 reads offset 4, i=5 reads offset 3.
					image[i]=field.ValueField[index+(i-i%3)+(2-i%3)];
				}
			}else{ // planarconfiguration: PLANAR
				for(int sample=0;sample<3;sample++){
					for(int i=0;i<width*height;i++){
						// Plane s starts at byte s*width*height and is written to channel 2-s, so
						// the first plane lands at the third byte of each output pixel.
						image[i*3+(2-sample)]=field.ValueField[index+(sample*width*height+i)];
					}
				}
			}
			
			return image;
		}
		private byte[] getPaletteColorImage(DICOMValueField field,int index,int size,int width,int height,
									 int rlength,int rfirstlutvalue,int rbitsize,
									 int glength,int gfirstlutvalue,int gbitsize,
									 int blength,int bfirstlutvalue,int bbitsize,
									 ushort[] rlutdata,ushort[] glutdata,ushort[] blutdata){
			byte[] image=new byte[width*height*3];
			int pixelvalue;
			int n;
			for(int v=0;v<height;v++){
				for(int i=0;i<width;i++){
					n=v*width+i;
					// Each index byte selects an entry in every table, and the 16-bit entry is
					// scaled to a byte: 65535 gives 255, and 32768 gives 32768*255/65535 = 127 by
					// integer division.
					pixelvalue=field.ValueField[index+n];
					image[n*3]=(byte)(this.getLookupTableValue(blutdata,pixelvalue)*255/65535);
					image[n*3+1]=(byte)(this.getLookupTableValue(glutdata,pixelvalue)*255/65535);
					image[n*3+2]=(byte)(this.getLookupTableValue(rlutdata,pixelvalue)*255/65535);
				}
			}
			
			return image;
		}
		/// <summary>
		/// An index past the end of the table is clamped to its last entry; an empty table yields
		/// 0.
		/// </summary>
		private ushort getLookupTableValue(ushort[] lutdata,int pixelvalue){
			if(lutdata.Length==0){
				return 0;
			}
			return lutdata[Math.Min(pixelvalue,lutdata.Length-1)];
		}
		/// <summary>
		/// Concatenates the values of successive items into a new field with the same byte order.
		/// It stops when no further item header is found, a length does not fit, the data runs out,
		/// or the next four bytes equal targettag.
		/// </summary>
		private DICOMValueField trimEncapsulatedField(DICOMValueField field){
			DICOMElementTag targettag=new DICOMElementTag(new byte[]{(byte)0xff,(byte)0xfe,(byte)0xe0,(byte)0xdd},Endian.BigEndian);
			MemoryStream newms,sourcems=new MemoryStream(field.ValueField);
			newms=new MemoryStream();
			DICOMElementTag tag;
			byte[] taggath=new byte[4];
			while(true){
				int index,length;
				this.getItemValueInformation(sourcems,field.Endian,out index,out length);
				// Index 0 means no item header was found; the length check keeps Write inside the
				// buffer.
				if(index==0 || length<0 || length>field.ValueField.Length-index){
					break;
				}
				newms.Write(field.ValueField,index,length);
				// Moves past the copied value and reads the next four bytes to see whether
				// targettag follows.
				sourcems.Seek(index+length,SeekOrigin.Begin);
				if(sourcems.Read(taggath,0,taggath.Length)<taggath.Length){
					break;
				}
				tag=new DICOMElementTag(taggath,field.Endian);
				if(tag.Equals(targettag)){
					break;
				}
				sourcems.Seek(-1*taggath.Length,SeekOrigin.Current); // tag情報分進めた位置を元に戻す。
			}
			byte[] img=newms.ToArray();
			return new DICOMValueField(img,field.Endian);
		}
		/// <summary>
		/// Scans forward from the stream's current position in 2-byte steps, comparing the four
		/// bytes at each step with sourcetag. On a match it reads the following 4-byte length and
		/// sets index to the offset just after it. Without a match, index stays 0, which the caller
		/// treats as the end. A length of four 0xFF bytes decodes as -1 and also stops the caller.
		/// </summary>
		private void getItemValueInformation(Stream stream,Endian endian,out int index,out int length){
			index=0;
			length=0;
			DICOMElementTag sourcetag=new DICOMElementTag(new byte[]{(byte)0xff,(byte)0xfe,(byte)0xe0,(byte)0x00},Endian.BigEndian);
			sourcetag.Endian=endian;
			byte[] tagbyte=new byte[4];
			DICOMElementTag readytag;
			for(long i=stream.Position;i<stream.Length;i+=2){ // 2バイトずつ検索
				stream.Seek(i,SeekOrigin.Begin);
				stream.Read(tagbyte,0,tagbyte.Length);
				readytag=new DICOMElementTag(tagbyte,endian);
				if(readytag.Equals(sourcetag)){
					byte[] lengthbyte=new byte[4];
					stream.Read(lengthbyte,0,lengthbyte.Length);
					DICOMValueLength altlength=new DICOMValueLength(lengthbyte,endian);
					index=(int)stream.Position;
					length=altlength.ValueLength;
					return;
				}
			}
		}

		/// <summary>
		/// The expected byte total of all frames, built from columns, rows, frame count, bits
		/// allocated and samples per pixel with the same defaults as the getters. For 512x512
		/// pixels, 16 bits, one sample and one frame it gives 524288; with 12 bits it gives
		/// 512*512*1.5 = 393216.
		/// </summary>
		public int ValueLength {
			get {
				int columns,rows,bitsallocated,samplesperpixel,imagecount;
				string photometricinterpretation;
				
				// 各要素を依存残数から取得
				columns=0;
				rows=0;
				imagecount=1;
				bitsallocated=16;
				samplesperpixel=1;
				photometricinterpretation="MONOCHROME2";
				for(int i=0;i<this.DependElementList.Count;i++){
					DICOMDataElement element=(DICOMDataElement)DependElementList[i];
					if(element.Tag is DICOMColumnsTag){
						columns=(short)element.Value;
					}else if(element.Tag is DICOMRowsTag){
						rows=(short)element.Value;
					}else if(element.Tag is DICOMNumberOfFramesTag){
						imagecount=(int)(long)element.Value;
					}else if(element.Tag is DICOMBitsAllocatedTag){
						bitsallocated=(short)element.Value;
					}else if(element.Tag is DICOMSamplesPerPixelTag){
						samplesperpixel=(short)element.Value;
					}else if(element.Tag is DICOMPhotometricInterpretationTag){
						photometricinterpretation=(string)element.Value;
					}
				}
				
				// A missing or zero size returns -1.
				if(columns==0 || rows==0){
					return -1;
				}
				// 1 画像のバイト数合計
				double imagelength=columns*rows*(bitsallocated/8F)*samplesperpixel; // 1/8 を掛けることにより bit が byte に変換
				// bit が 4 の倍数以外の時、-1 を返す。
				if(bitsallocated%8!=0 && bitsallocated%4!=0){
					return -1;
				}
				
				// One frame's size is truncated to int before being multiplied by the frame count.
				return imagecount*(int)imagelength;
			}
		}
	}
}
