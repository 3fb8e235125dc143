/*
 * Base for typed data packs: holds an untyped payload only subclasses can reach, plus a number
 * that is -1 until set.
 */
namespace Analysis.Control {
    public class DataPack {
        private object data;
        private int no;

        public DataPack() {
            data = null;
            no = -1;
        }

        protected object Data {
            get { return data; }
            set { data = value; }
        }

        public int No {
            get { return no; }
            set { no = value; }
        }
    }
}
