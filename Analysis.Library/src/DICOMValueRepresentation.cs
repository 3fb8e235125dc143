/*
 * Resolves a two-character code, read as ASCII from the first two bytes given, to a value
 * representation descriptor. Entries added to this instance through Add are searched first, then
 * the 26 shared defaults. The matched entry supplies Name, the lengths and the reserved flag,
 * while ValueType is cached separately. An unmatched code leaves both null, so reading Name,
 * MaxLength, MinLength or IsReserved then throws NullReferenceException.
 */
using System;
using System.Text;
using System.Collections;

namespace Analysis.Library {
	public class DICOMValueRepresentation: ICloneable, IDICOMValueRepresentation {
		// データのバイト数
		private const int DataLength=2;
		// デフォルトのバリュー表現
		private static IDICOMValueRepresentation[] defaultValueRepresentations=new IDICOMValueRepresentation[]{
				new DICOMAERepresentation(),
				new DICOMASRepresentation(),
				new DICOMATRepresentation(),
				new DICOMCSRepresentation(),
				new DICOMDARepresentation(),
				new DICOMDSRepresentation(),
				new DICOMDTRepresentation(),
				new DICOMFLRepresentation(),
				new DICOMFDRepresentation(),
				new DICOMISRepresentation(),
				new DICOMLORepresentation(),
				new DICOMLTRepresentation(),
				new DICOMOBRepresentation(),
				new DICOMOWRepresentation(),
				new DICOMPNRepresentation(),
				new DICOMSHRepresentation(),
				new DICOMSLRepresentation(),
				new DICOMSQRepresentation(),
				new DICOMSSRepresentation(),
				new DICOMSTRepresentation(),
				new DICOMTMRepresentation(),
				new DICOMUIRepresentation(),
				new DICOMULRepresentation(),
				new DICOMUNRepresentation(),
				new DICOMUSRepresentation(),
				new DICOMUTRepresentation()};

		private byte[] source;
		private Type type;
		private IDICOMValueRepresentation representation;
		private ArrayList usersValueRepresentationList;
		
		/// <summary>
		/// Needs at least two bytes, which are copied; anything after them is ignored.
		/// </summary>
		public DICOMValueRepresentation(byte[] source){
			this.usersValueRepresentationList=new ArrayList();
			this.source=new byte[]{source[0],source[1]};
			this.refreshValueRepresentationType();
		}
		#region プロパティ
		public string Name {
			get{return this.representation.Name;}
		}
		public IDICOMValueRepresentation[] DefaultValueRepresentations {
			get{return DICOMValueRepresentation.defaultValueRepresentations;}
		}
		public Type ValueType {
			get {return this.type;}
		}
		public long MaxLength {
			get {return this.representation.MaxLength;}
		}
		public long MinLength {
			get {return this.representation.MinLength;}
		}
		public bool IsReserved {
			get{return this.representation.IsReserved;}
		}
		#endregion
		#region パブリック
		/// <summary>
		/// Returns -1 if the name is already registered, otherwise the list index. This instance's
		/// type is then resolved again, so an entry for its own code takes effect.
		/// </summary>
		public int Add(IDICOMValueRepresentation valuerepresentation){
			// 既に名前が存在する時
			for(int i=0;i<this.usersValueRepresentationList.Count;i++){
				if(valuerepresentation.Name==((IDICOMValueRepresentation)this.usersValueRepresentationList[i]).Name){
					return -1;
				}
			}
			int index=this.usersValueRepresentationList.Add(valuerepresentation);
			this.refreshValueRepresentationType();
			return index;
		}
		/// <summary>
		/// Two instances are equal when their resolved value types match, so AE and CS, both
		/// string, compare equal; this instance's type must be resolved, or the call throws.
		/// </summary>
		public override bool Equals(object obj) {
			DICOMValueRepresentation sourcein=(DICOMValueRepresentation)obj;
			if(!this.type.Equals(sourcein.type)){
				return false;
			}
			return true;
		}
		#endregion
		#region インタフェースメソッド[ System.ICloneable ]
		/// <summary>
		/// The clone starts with an empty user list, so its descriptor is resolved from the
		/// defaults while its type is copied from this instance.
		/// </summary>
		public object Clone(){
			DICOMValueRepresentation clone=new DICOMValueRepresentation((byte[])this.source.Clone());
			clone.type=this.type;
			return clone;
		}
		#endregion
		#region プライベートメソッド
		protected virtual void refreshValueRepresentationType(){
			string name=Encoding.ASCII.GetString(this.source,0,DICOMValueRepresentation.DataLength);
			Type type=this.getTypeValueRepresentation(name,out this.representation);
			this.type=type;
		}
		/// <summary>
		/// Returns the first match's value type; when no name matches, it returns null and leaves
		/// the descriptor null.
		/// </summary>
		private Type getTypeValueRepresentation(string vr,out IDICOMValueRepresentation representation){
			representation=null;
			// 使用者の定義VRに関する情報と比較
			IDICOMValueRepresentation valuerepresentation;
			for(int i=0;i<this.usersValueRepresentationList.Count;i++){
				valuerepresentation=(IDICOMValueRepresentation)this.usersValueRepresentationList[i];
				if(vr==valuerepresentation.Name){
					representation=valuerepresentation;
					return representation.ValueType;
				}
			}
			// デフォルトのVRに関する情報と比較
			for(int i=0;i<DICOMValueRepresentation.defaultValueRepresentations.Length;i++){
				if(vr==DICOMValueRepresentation.defaultValueRepresentations[i].Name){
					representation=DICOMValueRepresentation.defaultValueRepresentations[i];
					return representation.ValueType;
				}
			}
			return null;
		}
		#endregion
	}
}
