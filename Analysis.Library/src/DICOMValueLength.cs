/*
 * Decodes a 2- or 4-byte length field into an int using the host's byte order. Setting Endian or
 * calling Swap reverses the bytes into a new array and decodes them again, so the stored Endian
 * only records which way the bytes were last turned. Equals compares decoded lengths only.
 */
using System;
using System.Net;

namespace Analysis.Library {
	public class DICOMValueLength {
		private static int[] DataLength=new int[]{2,4};
		private byte[] source;
		private Endian endian;
		private int length;
		/// <summary>
		/// Any source length other than 2 or 4 throws; the array is kept rather than copied until
		/// the first swap replaces it.
		/// </summary>
		public DICOMValueLength(byte[] source,Endian endian){
			// データの長さが異なる場合
			bool exception=true;
			for(int i=0;i<DICOMValueLength.DataLength.Length;i++){
				if(source.Length==DICOMValueLength.DataLength[i]){
					exception=false;
				}
			}
			if(exception){
				throw new Exception("不正なデータ長。");
			}
			this.source=source;
			this.endian=endian;
			this.refreshValueLength();
		}
		public DICOMValueLength(byte[] source):this(source,BitConverter.IsLittleEndian?Endian.LittleEndian:Endian.BigEndian){
		}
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
		public int ValueLength {
			get { return this.length; }
		}
		#endregion
		#region オーバーライド
		public override bool Equals(object obj) {
			DICOMValueLength target=(DICOMValueLength)obj;
			if(!this.length.Equals(target.length)){
				return false;
			}
			return true;
		}
		#endregion
		#region メソッド
		/// <summary>
		/// Values decode as signed, so 0xFFFF or 0xFFFFFFFF give -1. Bytes 0x10,0x00 give 16 on a
		/// little-endian host, and 4096 after one Swap.
		/// </summary>
		protected virtual void refreshValueLength(){
			if(this.source.Length==2){
				this.length=BitConverter.ToInt16(this.source,0);
			}else if(this.source.Length==4){
				this.length=BitConverter.ToInt32(this.source,0);
			}
		}
		public void Swap(){
			if(this.endian==Endian.BigEndian){
				this.endian=Endian.LittleEndian;
			}else if(this.endian==Endian.LittleEndian){
				this.endian=Endian.BigEndian;
			}
			
			this.swapProcess();
		}
		private void swapProcess(){
			if(this.source.Length==2){
				short length=IPAddress.HostToNetworkOrder(BitConverter.ToInt16(this.source,0));
				this.source=BitConverter.GetBytes(length);
			}else if(this.source.Length==4){
				int length=IPAddress.HostToNetworkOrder(BitConverter.ToInt32(this.source,0));
				this.source=BitConverter.GetBytes(length);
			}
			this.refreshValueLength();
		}
		#endregion
		#region 複製
		public object Clone() {
			DICOMValueLength clone=new DICOMValueLength((byte[])this.source.Clone(),this.endian);
			clone.length=this.length;
			return clone;
		}
		#endregion
	}
}
