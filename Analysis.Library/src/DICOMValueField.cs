/*
 * Wraps a value's bytes together with their byte order. Setting Endian to a different value, or
 * calling Swap, reverses every byte pair in the buffer itself. Equals compares the bytes only and
 * ignores the order, and Clone copies the array.
 */
using System;
using System.Linq;
using System.Net;

namespace Analysis.Library {
	public class DICOMValueField: ICloneable {
		private byte[] source;
		private Endian endian;
		/// <summary>
		/// Odd lengths throw, since swapping works on byte pairs; the caller's array is kept rather
		/// than copied, so later swaps change it too.
		/// </summary>
		public DICOMValueField(byte[] source,Endian endian){
			if(source.Length%2!=0){
				throw new Exception("不正なデータフィールド。");
			}
			this.source=source;
			this.endian=endian;
		}
		public DICOMValueField(byte[] source):this(source,BitConverter.IsLittleEndian?Endian.LittleEndian:Endian.BigEndian){
		}
		#region インデクサ
		public byte this[int index]{
			get{return this.source[index];}
		}
		#endregion
		#region プロパティ
		public Endian Endian {
			get {return this.endian;}
			set {
				if(this.endian==value){
					return;
				}
				this.endian=value;
				this.swapProcess();
			}
		}
		public byte[] ValueField {
			get {return this.source;}
		}
		#endregion
		#region メソッドオーバーライド
		public override bool Equals(object obj) {
			DICOMValueField target=(DICOMValueField)obj;
			if(!this.source.SequenceEqual(target.source)){
				return false;
			}
			return true;
		}
		#endregion
		#region メソッド
		public void Swap(){
			if(this.endian==Endian.BigEndian){
				this.endian=Endian.LittleEndian;
			}else if(this.endian==Endian.LittleEndian){
				this.endian=Endian.BigEndian;
			}
			this.swapProcess();
		}
		private void swapProcess(){
			if(this.source.Length<2){
				return;
			}
			for(int i=0;i<this.source.Length;i+=2){
				// On a little-endian host, HostToNetworkOrder reverses the pair, so bytes
				// 0x12,0x34 become 0x34,0x12.
				short tag=IPAddress.HostToNetworkOrder(BitConverter.ToInt16(this.source,i));
				byte[] buffer=BitConverter.GetBytes(tag);
				this.source[i]=buffer[0];
				this.source[i+1]=buffer[1];
			}
		}
		#endregion
		#region インタフェースメソッド[ System.ICloneable ]
		public object Clone() {
			DICOMValueField clone=new DICOMValueField((byte[])this.source.Clone(),this.endian);
			return clone;
		}
		#endregion
	}
}
