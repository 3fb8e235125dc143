/*
 * Wraps an ArrayList so items go in and come out as DataInformation, passing each call straight
 * through. GetDataNoObject adds a linear search by the No of each item's pack.
 */
using System.Collections;

namespace Analysis.Control {
    public class DataList {
        private ArrayList dataList;

        public DataList(int datacapacity) {
            dataList = new ArrayList(datacapacity);
        }

        public DataInformation this[int index] {
            get { return (DataInformation)dataList[index]; }
        }

        public int Count {
            get { return dataList.Count; }
        }

        public int Capacity {
            get { return dataList.Capacity; }
        }

        public bool Contains(DataInformation data) {
            return dataList.Contains(data);
        }

        public void Insert(int index, DataInformation data) {
            dataList.Insert(index, data);
        }

        public void Reverse(int index, int count) {
            dataList.Reverse(index, count);
        }

        public void Clear() {
            dataList.Clear();
        }

        public int Add(DataInformation data) {
            return dataList.Add(data);
        }

        public void Remove(DataInformation data) {
            dataList.Remove(data);
        }

        public void RemoveAt(int index) {
            dataList.RemoveAt(index);
        }

        /// <summary>
        /// Returns the first item whose pack has the given No, or null when none matches or the
        /// list is empty; each item checked must have a non-null Data.
        /// </summary>
        public DataInformation GetDataNoObject(int no) {
            DataInformation result = null;
            for (int i = 0; i < dataList.Count; i++) {
                DataInformation item = (DataInformation)dataList[i];
                if (item.Data.No == no) {
                    result = item;
                    break;
                }
            }
            return result;
        }
    }
}
