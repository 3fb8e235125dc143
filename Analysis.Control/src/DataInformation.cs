/*
 * Pairs a data pack with a display name and a Parameter; a new instance starts with no data, the
 * name "Unknown" and a fresh Parameter, and each can be replaced.
 */
namespace Analysis.Control {
    public class DataInformation {
        private const string UnknownName = "Unknown";

        private string name;
        private DataPack data;
        private Parameter parameter;

        public DataInformation() {
            data = null;
            name = UnknownName;
            parameter = new Parameter();
        }

        public DataPack Data {
            get { return data; }
            set { data = value; }
        }

        public string Name {
            get { return name; }
            set { name = value; }
        }

        public Parameter Parameter {
            get { return parameter; }
            set { parameter = value; }
        }
    }
}
