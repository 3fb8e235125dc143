using System;
using System.Xml;

namespace Analysis.Library
{
	/// <summary>
	/// 
	/// Angle
	/// Stores a trio of integers and provides
	/// method for initialization.
	/// 
	/// </summary>
	public struct Angle:ICloneable, IXML_IO
	{
		#region <Element>

		/// <summary>
		/// <Angle></Angle>
		/// </summary>
		private const string XMLElement_Angle		= "Angle";

		/// <summary>
		/// <Alpha></Alpha>
		/// </summary>
		private const string XMLLocalName_Alpha		= "Alpha";

		/// <summary>
		/// <Beta></Beta>
		/// </summary>
		private const string XMLLocalName_Beta		= "Beta";

		/// <summary>
		/// <Gamma></Gamma>
		/// </summary>
		private const string XMLLocalName_Gamma		= "Gamma";


		#endregion


		/// <summary>Alpha</summary>
		public int Alpha;

		/// <summary>Gamma</summary>
		public int Gamma;

		/// <summary>Beta</summary>
		public int Beta;




		/// <summary>
		/// constructor
		/// </summary>
		/// <param name="alpha">alpha</param>
		/// <param name="gamma">gamma</param>
		/// <param name="beta">beta</param>
		public Angle(int alpha, int gamma, int beta)
		{
			// Fields are assigned by name, so the alpha, gamma, beta parameter order is
			// independent of the Alpha, Beta, Gamma declaration order.
			Alpha = alpha;

			Beta = beta;

			Gamma = gamma;
		}




		/// <summary>
		/// Addition
		/// </summary>
		/// <param name="s1">s1</param>
		/// <param name="s2">s2</param>
		/// <returns>Angle</returns>
		public static Angle operator +(Angle s1, Angle s2)
		{
			// No range check is applied, so sums can leave the plus or minus 180 range the control
			// enforces, and int overflow wraps silently.
			Angle result;

			result.Alpha = s1.Alpha + s2.Alpha;

			result.Beta = s1.Beta + s2.Beta;

			result.Gamma = s1.Gamma + s2.Gamma;

			return result;
		}


		/// <summary>
		/// Subtraction
		/// </summary>
		/// <param name="s1">s1</param>
		/// <param name="s2">s2</param>
		/// <returns>Angle</returns>
		public static Angle operator -(Angle s1, Angle s2)
		{
			Angle result;

			result.Alpha = s1.Alpha - s2.Alpha;

			result.Beta = s1.Beta - s2.Beta;

			result.Gamma = s1.Gamma - s2.Gamma;

			return result;
		}


		/// <summary>
		/// ToString method
		/// </summary>
		/// <param name="Format">Format</param>
		/// <returns>string</returns>
		public string ToString(string Format)
		{
			// Output order is Alpha, Gamma, Beta, matching the constructor rather than the XML
			// element order.
			string result = 
				"[ " + Alpha.ToString(Format) + 
				", " + Gamma.ToString(Format) + 
				", " + Beta.ToString(Format) + 
				" ]";

			return result;
		}


		/// <summary>
		/// ToString method
		/// </summary>
		/// <returns>string</returns>
		public override string ToString()
		{
			string result = 
				"[ " + Alpha.ToString() + 
				", " + Gamma.ToString() + 
				", " + Beta.ToString() + 
				" ]";

			return result;
		}


		/// <summary>
		/// Equals method
		/// </summary>
		/// <param name="obj">Object</param>
		/// <returns>bool</returns>
		public override bool Equals(object obj)
		{
			bool result = true;

			// The unboxing cast throws InvalidCastException for a null or non-Angle argument
			// instead of returning false.
			Angle ang = (Angle)obj;

			if(ang.Alpha != this.Alpha)
			{
				result = false;
			}

			if(ang.Beta != this.Beta)
			{
				result = false;
			}

			if(ang.Gamma != this.Gamma)
			{
				result = false;
			}

			return result;
		}


		/// <summary>
		/// GetHashCode method
		/// </summary>
		/// <returns></returns>
		public override int GetHashCode() 
		{
			// This is the ValueType hash of the fields, so equal angles hash equally; any change
			// to Equals must keep that true.
			return base.GetHashCode ();
		}


		/// <summary>
		/// Clone method
		/// </summary>
		/// <returns>object</returns>
		public object Clone()
		{
			// Gamma is passed second because the constructor takes (alpha, gamma, beta).
			Angle result = new Angle
				(this.Alpha, this.Gamma, this.Beta);

			return result;
		}


		/// <summary>
		/// 
		/// ReadXML
		/// Read Angle by specifying a Xml reader. 
		/// 
		/// <![CDATA[
		/// 
		/// <Angle>
		/// 
		/// 	<Alpha>
		/// int
		/// 	</Alpha>
		/// 
		/// 	<Beta>
		/// int
		/// 	</Beta>
		/// 
		/// 	<Gamma>
		/// int
		/// 	</Gamma>
		/// 
		/// </Angle>
		/// 
		/// ]]>
		/// 
		/// </summary>
		/// <param name="reader">reader</param>
		public void ReadXML(XmlTextReader reader)
		{
			// This skips forward to the first node named Angle, so the reader may start anywhere
			// before it. If no such node exists, the method returns at end of input without
			// changing any field.
			while(reader.Name != XMLElement_Angle)
			{
				if(!reader.Read())
					return;
			}

			// Child elements may appear in any order, and unknown elements are skipped. An element
			// that is missing leaves the earlier value of that field.
			while(reader.Read())
			{
				if(reader.NodeType == XmlNodeType.Element)
				{

					if(reader.LocalName.Equals(XMLLocalName_Alpha))
					{
						// ReadString leaves the reader on the end tag, which the EndElement branch
						// then ignores because its name is not Angle. Text that is not numeric
						// makes Convert throw FormatException.
						this.Alpha = 
							Convert.ToInt32(reader.ReadString());
					}

					else if(reader.LocalName.Equals(XMLLocalName_Beta))
					{
						this.Beta = 
							Convert.ToInt32(reader.ReadString());
					}

					else if(reader.LocalName.Equals(XMLLocalName_Gamma))
					{
						this.Gamma = 
							Convert.ToInt32(reader.ReadString());
					}
				}

				else if(reader.NodeType == XmlNodeType.EndElement)
				{
					// Stopping at the matching end tag leaves the reader positioned so that
					// callers can continue reading the enclosing document.
					if(reader.Name == XMLElement_Angle)
						break;
				}

				else continue;
			}
		
		}


		/// <summary>
		/// 
		/// WriteXML
		/// Write Angle by specifying a Xml writer. 
		/// 
		/// <![CDATA[
		/// 
		/// <Angle>
		/// 
		/// 	<Alpha>
		/// int
		/// 	</Alpha>
		/// 
		/// 	<Beta>
		/// int
		/// 	</Beta>
		/// 
		/// 	<Gamma>
		/// int
		/// 	</Gamma>
		/// 
		/// </Angle>
		/// 
		/// ]]>
		/// 
		/// </summary>
		/// <param name="writer">writer</param>
		public void WriteXML(XmlTextWriter writer)
		{
			// Elements are written in Alpha, Beta, Gamma order; ReadXML accepts any order.
			writer.WriteStartElement(XMLElement_Angle);

			writer.WriteElementString(XMLLocalName_Alpha, 
				Alpha.ToString());

			writer.WriteElementString(XMLLocalName_Beta, 
				Beta.ToString());

			writer.WriteElementString(XMLLocalName_Gamma, 
				Gamma.ToString());

			writer.WriteEndElement();
		}
	

		/// <summary>
		/// 
		/// Initialize
		/// Initializes Angle to all zero.
		/// 
		/// </summary>
		public void Initialize()
		{
			Alpha = 0;

			Beta = 0;

			Gamma = 0;
		}


		/// <summary>
		/// 
		/// GetAngle
		/// Gets all members.
		/// 
		/// </summary>
		/// <param name="alpha">alpha</param>
		/// <param name="gamma">gamma</param>
		/// <param name="beta">beta</param>
		public void GetAngle(
			out int alpha, out int gamma, out int beta)
		{
			// Out parameters follow the constructor order (alpha, gamma, beta).
			alpha = Alpha;

			gamma = Gamma;

			beta = Beta;
		}


		/// <summary>
		/// 
		/// SetAngle
		/// Sets all members.
		/// 
		/// </summary>
		/// <param name="alpha">alpha</param>
		/// <param name="gamma">gamma</param>
		/// <param name="beta">beta</param>
		public void SetAngle(int alpha, int gamma, int beta)
		{
			// Same parameter order as the constructor: (alpha, gamma, beta).
			this.Alpha = alpha;

			this.Gamma = gamma;

			this.Beta = beta;
		}

	}
}
