/*
 * Finds histogram thresholds by discriminant analysis and provides small helpers for sorting, XML
 * storage and point ordering. InClassVariance trims a bin range to its first and last nonzero bins
 * and picks the split bin that maximises the ratio of between-class to within-class variance.
 * InClassVarianceR calls it repeatedly on each side of every accepted split and collects the split
 * bins in an ArrayList. Mode writes and reads a count and an integer list as XML, and SortPoints
 * orders coordinates by distance from a centre.
 */
using System;
using System.Collections;
using System.Xml;
using System.Windows.Forms;
using SurgicalSystem;
using Analysis.Library;

namespace Analysis.Library {	
	// 最適閾値を自動決定する手法. 計算量が膨大.
	// 
	// 「自動しきい値決定法－判別分析法とモード法の比較」
	//	田村秀行 コンピュータ画像処理 p83-99 初版 1985 朝倉書店 ¥2,850
	//  判別分析法

	// In-class variance (判別分析法)
	//	田村秀行 コンピュータ画像処理入門
	//	pmin <= pmax
	//	bound 閾値
	//	bound は pmin <= bound <= pmax
	//	返値 boolean true = 閾値があった.
	//		  boolean false = 閾値が無かった.
	public partial class DataAnalysisLibrary {	
		/// <summary>
		/// trans is read at every index from pmin to pmax inclusive. bound is written only when a
		/// split is chosen, so callers should seed it with a value.
		/// </summary>
		public static bool InClassVariance(int pmin,int pmax,ref int bound,ref int[] trans) {
			int	a,b,e,	k,n;			// k,n:int	:pmin,pmax の範囲の間で有効な範囲
			double cc;
			int	i,g;
			float	f,r = 0,
					x,y,z,@as,
					bi,bj,bk,bl,bm = -1;
			
			// The first pass sets k to the first nonzero bin, n to the last, r to the total count
			// and g to the number of nonzero bins.
			k	= 0; n	= 0;
			i	= 0; g	= 0;
			for(a=pmin;a<=pmax;a++) {
				if((f = trans[a]) != 0) {
					if(i == 0) {
						k = a;
						i = 1;
					} else n = a;
					r += f; g++;
				}
			}
			pmin = k; pmax = n;
			if(g == 0) return false;
			if(g == 1) {
				bound = k;
				return true;
			}
			if(g == 2) {
				// With two occupied bins, the split is their midpoint; bins 10 and 15 give (25>>1)
				// = 12.
				bound = (n+k)>>1;
				return true;
			}

			f = 0;
			// f is the mean bin index over the trimmed range, weighted by count.
			for(a=pmin;a<=pmax;a++) f += a * trans[a];
			f /= r;
			cc = 0f;
			// Each candidate e splits the range into classes pmin..e and e+1..pmax. Both end bins
			// are skipped as candidates.
			for(e=pmin+1;e<=pmax-1;e++) {
				bk = 0f; z = 0f;
				for(b=pmin;b<=e;b++) {
					z	+= b * trans[b];
					bk	+= trans[b];
				}
				z = (bk <= 1.0E-7)? 0f: z / bk;
				bl = 0f; @as = 0f;
				for(b=e+1;b<=pmax;b++) {
					@as	+= b * trans[b];
					bl	+= trans[b];
				}
				@as = (bl <= 1.0E-7)? 0f: @as / bl;

				bi = 0f;
				for(b=pmin;b<=e;b++)
					bi += trans[b] * (b - z) * (b - z);
				bi = (bk <= 1.0E-7)? 0f: bi / bk;
				bj = 0f;
				for(b=e+1;b<=pmax;b++)
					bj += trans[b] * (b - @as) * (b - @as);
				bj = (bk <= 1.0E-7)? 0f: bj / bl;

				// x is the between-class variance and y the within-class variance. cc keeps the
				// largest ratio x/y, and bound keeps the e that gave it.
				x = bk * (z - f) * (z - f) + bl * (@as - f) * (@as - f);
				if(bk + bl <= 1.0E-7) continue;
				x /= (bk + bl);
				y = bk * bi + bl * bj;
				if(bk + bl <= 1.0E-7) continue;
				y /= (bk + bl);
				if(y <= 1.0E-7) continue;
				bm = x / y;
				if(cc < bm) {
					cc			= bm;
					bound	= e;
				}
			}
			// bm is still -1 only if every candidate was skipped.
			if(bm == -1f) return false;
			return true;
		}

		public static 	void InClassVarianceR(int pmin,int pmax,ArrayList threshould,int[] trans) {
			int a,b,e,init;
			bool c;

			// Seeding init with pmin means that an untouched bound equals pmin, which the next
			// check rejects.
			init = pmin;
			c = InClassVariance(pmin,pmax,ref init,ref trans);
			e = init;
			// A split is rejected at either end of the range, or where no bin holds a higher count
			// than the split bin. This ends the recursion.
			if(e == pmin || e == pmax) c = false;
			else {
				b = 0;
				for(a=pmin;a<=pmax;a++) {
					if(trans[a] > trans[e]) b++;
				}
				if(b == 0) c = false;
			}

			if(c) {
				threshould.Add(e);
				// Thresholds are added in depth-first order, so the list is not sorted.
				if(e > pmin) InClassVarianceR(pmin,e,threshould,trans);
				if(e+1 < pmax) InClassVarianceR(e+1,pmax,threshould,trans);
			}
		}

		// 昇順に再配置
		public static void SortMin(int[] A) {
			int a = A.GetLength(0);
			int tmp;
			// Bubble sort, ascending, in place.
			for(int i=0; i<a; i++)
				for(int j=0; j<a-i-1; j++)
					if(A[j+1] < A[j]) {
						tmp = A[j+1];
						A[j+1] = A[j];
						A[j] = tmp;
					}
		}

		// 分布の極大値 Collections.ArrayListで Value を定義. int で定義.
		// 分布の最大値 Count. long で定義.
		public struct Mode : IXML_IO {
			public ArrayList Value;
			public long Count;

			public void ReadXML(XmlTextReader reader){
				Value = new ArrayList();
				string ElementName;
				int length = 0;
				while (reader.Name != this.GetType().Name)
				{
					if(!reader.Read()) return;
				}

				while(reader.Read()) {
					if (reader.NodeType == XmlNodeType.Element) {
						if(reader.LocalName.Equals("Count")){
							// Count is parsed as Int32 and then widened, so values beyond the int
							// range fail to parse.
							Count = (long)Convert.ToInt32(reader.ReadString());
						}
						if(reader.Name == "Value") {
							while(reader.Read()) {
								if(reader.LocalName.Equals("Length")) {
									length = Convert.ToInt32(reader.ReadString());
									break;
								}
							}
							for (int i=0; i< length; i++){
								// The name is D plus the index zero-padded to the digit count of
								// length; 12 items give D00 to D11, the same padding WriteXML
								// uses.
								ElementName = "D"+ i.ToString().PadLeft(length.ToString().Length, '0');
								do{
								}while( reader.LocalName.Equals(ElementName) == false && reader.Read());
								if (reader.LocalName.Equals(ElementName)) Value.Add(Convert.ToInt32(reader.ReadString()));
							}
						}
					}
					if ( reader.NodeType == XmlNodeType.EndElement && reader.Name == this.GetType().Name) {
						return;
					}
				}
			}
			public void WriteXML(XmlTextWriter writer) {
				writer.WriteStartElement(this.GetType().Name);
				writer.WriteElementString("Count",Count.ToString());
					writer.WriteStartElement("Value");
						string ElementName;
						int digit = Value.Count.ToString().Length;
						writer.WriteElementString("Length",Value.Count.ToString());
						for(int i=0; i< Value.Count; i++){
							ElementName = "D"+ i.ToString().PadLeft(digit,'0');
							writer.WriteElementString(ElementName, ((int)Value[i]).ToString());
						}
					writer.WriteEndElement();
				writer.WriteEndElement();
			}
		}

		// sorted to picture center.
		//  x:width axis
		// 	y:height axis
		//
		// 配列をピクチャの中心に関して中心から外側に向かって昇順にソートサする.
		private class SortPoints : IComparer {
			private CoordinateF center;

			// center is image.Width/2,image.Height/2!!
			public SortPoints(CoordinateF center) {
				this.center	= center;
			}

			public int Compare(object x,object y) {
				float	a,b;
				CoordinateF tmp;
				
				// Squared distances are compared, so no square root is needed; nearer points sort
				// first.
				tmp = ((Coordinate)x).ToSingle() - center;
				a = tmp.GetInnerProduct(tmp); tmp = ((Coordinate)y).ToSingle() - center;
				b = tmp.GetInnerProduct(tmp);
				if(a > b) return 1;
				if(a < b) return -1;
				return 0;
			}
			public CoordinateF Center { get { return center; } }
		}
	}
}
