/*
 * Stores a file name and writes it as a FileName element inside a Parameter element; ReadXML reads
 * that same shape back.
 */
using System.Xml;
using Analysis.Library;

namespace Analysis.Control {
    public class DataParameter : IXML_IO {
        private const string xmlElementParameter = "Parameter";
        private const string xmlLocalNameFileName = "FileName";

        private string fileName;

        public DataParameter(string filename) {
            fileName = filename;
        }

        public string FileName {
            get { return fileName; }
        }

        public void WriteXML(XmlTextWriter writer) {
            writer.WriteStartElement(xmlElementParameter);
            writer.WriteElementString(xmlLocalNameFileName, fileName);
            writer.WriteEndElement();
        }

        public void ReadXML(XmlTextReader reader) {
            // Skips forward until the reader is on a Parameter node. This returns at the end of the
            // document if no such node follows.
            while (reader.Name != xmlElementParameter) {
                if (!reader.Read()) {
                    return;
                }
            }
            // Reads children until the closing Parameter tag; a FileName element replaces the
            // stored name, other elements are skipped, and if none appears the constructor's name
            // stays.
            while (reader.Read()) {
                if (reader.NodeType == XmlNodeType.Element) {
                    if (reader.LocalName.Equals(xmlLocalNameFileName)) {
                        fileName = reader.ReadString();
                    }
                } else if (reader.NodeType == XmlNodeType.EndElement && reader.Name == xmlElementParameter) {
                    return;
                }
            }
        }
    }
}
