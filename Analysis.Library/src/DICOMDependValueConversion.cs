/*
 * Holds a fixed list of conversions that this one depends on, and collects at most one data
 * element for each of their tags. IsConvertible becomes true only when every dependency tag has a
 * matching collected element, and it is true at once when the dependency list is empty. Add
 * accepts only elements whose tags belong to a dependency and ignores a second element with the
 * same tag. Clear empties the collected elements so the same instance can gather a fresh set.
 */
using System;
using System.Collections;

namespace Analysis.Library
{
	/// <summary>
	/// Dependent Value Conversion Class
	/// </summary>
	public class DICOMDependValueConversion : DICOMValueConversion
	{
		private ArrayList dependConversionList;

		private ArrayList dependElementList;

		public DICOMDependValueConversion(DICOMElementTag tag, DICOMValueConversion[] dependconversion)
			: base(tag)
		{
			dependConversionList = new ArrayList();
			dependElementList = new ArrayList();

			dependConversionList.AddRange(dependconversion);
		}

		public bool IsConvertible
		{
			get
			{
				return examineDependDataList();
			}
		}

		public ArrayList DependConversionList
		{
			get
			{
				return dependConversionList;
			}
		}

		protected ArrayList DependElementList
		{
			get
			{
				return dependElementList;
			}
		}

		/// <summary>
		/// A quadratic scan that checks each dependency tag against every collected element's tag.
		/// </summary>
		protected virtual bool examineDependDataList()
		{
			for (int i = 0; i < dependConversionList.Count; ++i)
			{
				DICOMValueConversion dicomvalueconversion = (DICOMValueConversion)dependConversionList[i];
				bool find = false;

				for (int j = 0; j < dependElementList.Count; ++j)
				{
					if (((DICOMDataElement)dependElementList[j]).Tag.Equals(dicomvalueconversion.Tag))
					{
						find = true;
						break;
					}
				}

				if (find == false)
					return false;
			}

			return true;
		}

		public bool Contains(DICOMElementTag tag)
		{
			for (int i = 0; i < dependConversionList.Count; ++i)
			{
				if (((DICOMValueConversion)dependConversionList[i]).Tag.Equals(tag))
					return true;
			}

			return false;
		}

		public void Add(DICOMDataElement dependelement)
		{
			// An element whose tag matches no dependency is silently ignored.
			if (Contains(dependelement.Tag) == false)
				return;

			for (int i = 0; i < dependElementList.Count; ++i)
			{
				if (((DICOMDataElement)dependElementList[i]).Tag.Equals(dependelement.Tag))
					return;
			}

			dependElementList.Add(dependelement);
		}

		public void Clear()
		{
			dependElementList.Clear();
		}
	}
}
