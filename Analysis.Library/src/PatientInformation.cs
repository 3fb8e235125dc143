/*
 * Holds one patient's identifying and study values as nine strings and lets them be locked against
 * writes with a one-way read-only flag that every property setter checks. Instances come from the
 * four-value constructor or from the parameterless one, which fills placeholders. ToStrings,
 * WriteXML and ReadXML all handle the same four core fields: name, ID, study date and study time.
 * Equals compares a different set. ReadXML skips forward to the PatientInformation start tag and
 * then fills fields from its child elements until the matching end tag. Clone copies all nine
 * fields together with the flag.
 */
using System;
using System.Xml;

using SurgicalSystem;

namespace Analysis.Library
{
    /// <summary>
    /// 　患者情報を扱うクラスです。
    /// </summary>
    public class PatientInformation : IXML_IO, ICloneable
    {
        //--------------------------(PatientInformation)に関係する制御文字--------------------------
        internal const string XMLElement_PatientInformation = "PatientInformation";

        /// <summary>
        /// WriteXML and ReadXML both use these names, so data written by one is found by the other
        /// only while the two use the same constant.
        /// </summary>
        private const string XMLLocalName_PatientName = "PatientName";
        private const string XMLLocalName_PatientID = "PatientID";
        private const string XMLLocalName_StudyDate = "StudyDate";
        private const string XMLLocalName_StudyTime = "StudyTime";
        //------------------------------------------------------------------------------------------


        private const string UnKnown = "";

        private string patientName;

        private string patientID;

        private string birthDate;

        private string sex;

        private string studyDate;

        private string studyTime;

        private string age;

        private string position;

        private string orientation;

        /// <summary>
        /// The parameterless constructor fills name, ID, study date and study time with "-". Age,
        /// position and orientation stay null.
        /// </summary>
        private string ConstPatientInformationStringInitial = "-";

        /// <summary>
        /// This starts false and is set only by ReadOnly. No member clears it, so once an instance
        /// is read-only it stays that way.
        /// </summary>
        private bool readOnlyFlag = false;

        /// <summary>
        /// The four values are stored as given, with no check. Sex and birth date start as the
        /// empty string, while age, position and orientation stay null.
        /// </summary>
        public PatientInformation(string patientname, string patientid, string studydate, string studytime)
        {
            patientName = patientname;

            patientID = patientid;

            studyDate = studydate;

            studyTime = studytime;

            sex = UnKnown;

            birthDate = UnKnown;
        }

        /// <summary>
        /// Clone also starts from this constructor and then overwrites every field, so the
        /// placeholders never reach a clone.
        /// </summary>
        public PatientInformation()
        {
            patientName = ConstPatientInformationStringInitial;

            patientID = ConstPatientInformationStringInitial;

            studyDate = ConstPatientInformationStringInitial;

            studyTime = ConstPatientInformationStringInitial;

            sex = UnKnown;

            birthDate = UnKnown;
        }

        public string PatientName
        {
            get
            {
                return patientName;
            }

            // Every setter ignores assignments silently once the object has been marked read-only.
            set
            {
                if (readOnlyFlag == false)
                {
                    patientName = value;
                }
            }
        }

        public string PatientID
        {
            get
            {
                return patientID;
            }

            set
            {
                if (readOnlyFlag == false)
                {
                    patientID = value;
                }
            }
        }

        public string StudyDate
        {
            get
            {
                return studyDate;
            }

            set
            {
                if (readOnlyFlag == false)
                {
                    studyDate = value;
                }
            }
        }

        public string StudyTime
        {
            get
            {
                return studyTime;
            }

            set
            {
                if (readOnlyFlag == false)
                {
                    studyTime = value;
                }
            }
        }

        public string BirthDate
        {
            get
            {
                return birthDate;
            }

            set
            {
                if (readOnlyFlag == false)
                {
                    birthDate = value;
                }
            }
        }

        public string Sex
        {
            get
            {
                return sex;
            }

            set
            {
                if (readOnlyFlag == false)
                {
                    sex = value;
                }
            }
        }

        public string Age
        {
            get
            {
                return age;
            }

            set
            {
                if (readOnlyFlag == false)
                {
                    age = value;
                }
            }
        }

        public string Position
        {
            get
            {
                return position;
            }

            set
            {
                if (readOnlyFlag == false)
                {
                    position = value;
                }
            }
        }

        public string Orientation
        {
            get
            {
                return orientation;
            }

            set
            {
                if (readOnlyFlag == false)
                {
                    orientation = value;
                }
            }
        }

        /// <summary>
        /// A blocked assignment raises no error, so a caller that needs to know whether a write
        /// took effect has to check this first.
        /// </summary>
        public bool IsReadOnly
        {
            get { return readOnlyFlag; }
        }

        /// <summary>
        /// This marks the passed instance itself and returns that same object, so every holder of
        /// the reference loses write access. Clone gives a separate copy.
        /// </summary>
        public static PatientInformation ReadOnly(PatientInformation dataobject)
        {
            // The flag is set on the caller's own instance rather than on a copy.
            dataobject.readOnlyFlag = true;

            return dataobject;
        }

        /// <summary>
        /// The order is name, ID, study date, study time, and callers depend on these index
        /// positions. The values are read through the getters, which return the fields unchanged.
        /// </summary>
        public string[] ToStrings()
        {
            string[] array = new string[4];

            array[0] = PatientName;

            array[1] = PatientID;

            array[2] = StudyDate;

            array[3] = StudyTime;

            return array;
        }

        /// <summary>
        /// Equality uses name, ID, sex and birth date only. Study date, study time and the other
        /// fields are ignored. A non-PatientInformation argument makes the cast throw.
        /// </summary>
        public override bool Equals(Object obj)
        {
            // A null argument passes the cast, and reading o.patientName then throws a
            // NullReferenceException.
            PatientInformation o = (PatientInformation)obj;

            // Each check is an ordinal, case-sensitive string comparison, and the method returns
            // at the first mismatch. For example, two objects built with the same name and ID but
            // different study dates compare equal, because sex and birth date are the empty string
            // in both.
            if(!this.patientName.Equals(o.patientName))
            {
                return false;
            }
            
            if(!this.patientID.Equals(o.patientID))
            {
                return false;
            }
            
            if(!this.sex.Equals(o.sex))
            {
                return false;
            }
            
            if(!this.birthDate.Equals(o.birthDate))
            {
                return false;
            }
            
            return true;
        }


        #region IXML_IO メンバ

        /// <summary>
        /// Only name, ID, study date and study time are written, so sex, birth date, age, position
        /// and orientation do not survive a save and load.
        /// </summary>
        public void WriteXML(XmlTextWriter writer)
        {
            //
            // <PatientInformation>
            //
            writer.WriteStartElement(XMLElement_PatientInformation);

            //
            // <PatientName>
            //
            writer.WriteElementString(XMLLocalName_PatientName, this.patientName);

            //
            // <PatientID>
            //
            writer.WriteElementString(XMLLocalName_PatientID, this.patientID);

            //
            // <StudyDate>
            //
            writer.WriteElementString(XMLLocalName_StudyDate, this.studyDate);

            //
            // <StudyTime>
            //
            writer.WriteElementString(XMLLocalName_StudyTime, this.studyTime);
            
            //
            // </PatientInformation>
            //
            writer.WriteEndElement();
        }

        /// <summary>
        /// This writes the fields directly and bypasses the read-only flag. Unknown child elements
        /// are skipped.
        /// </summary>
        public void ReadXML(XmlTextReader reader)
        {
            //
            // <PatientInformation>まで進める。
            //
            while (reader.Name != XMLElement_PatientInformation)
            {
                // Reader.Name is checked before any read, so a reader already on the start tag is
                // not moved. If the input ends first, the method returns with every field
                // unchanged.
                if (!reader.Read())
                {
                    return;
                }
            }

            // Each Read moves to the next node, so child elements, their text and whitespace are
            // visited in document order.
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    // LocalName ignores any namespace prefix on child elements, while the start
                    // and end checks compare the full Name. A child that is absent leaves its
                    // field as it was. On an object from the parameterless constructor, for
                    // example, a missing StudyTime stays "-".
                    if (reader.LocalName.Equals(XMLLocalName_PatientName))
                    {
                        //
                        // <PatientName>
                        //
                        patientName = reader.ReadString();
                    }
                    else if (reader.LocalName.Equals(XMLLocalName_PatientID))
                    {
                        //
                        // <PatientID>
                        //
                        patientID = reader.ReadString();
                    }
                    else if (reader.LocalName.Equals(XMLLocalName_StudyDate))
                    {
                        //
                        // <StudyDate>
                        //
                        studyDate = reader.ReadString();
                    }
                    else if (reader.LocalName.Equals(XMLLocalName_StudyTime))
                    {
                        //
                        // <StudyTime>
                        //
                        studyTime = reader.ReadString();
                    }
                }
                else if (reader.NodeType == XmlNodeType.EndElement)
                {
                    // The loop stops on the closing tag of this element, so the caller goes on
                    // from there. Without this check the loop would keep reading into the nodes
                    // that follow.
                    if (reader.Name == XMLElement_PatientInformation)
                    {
                        //
                        // </PatientInformation>
                        //
                        break;
                    }
                }
            }
        }

        #endregion

        #region ICloneable メンバ

        /// <summary>
        /// The clone shares the same string references. Strings are immutable, so a later
        /// assignment on either object does not change the other.
        /// </summary>
        public object Clone()
        {
            PatientInformation pi = new PatientInformation();

            pi.patientName = patientName;
            pi.patientID = patientID;
            pi.studyDate = studyDate;
            pi.studyTime = studyTime;
            pi.sex = sex;
            pi.birthDate = birthDate;
            pi.age = age;
            pi.position = position;
            pi.orientation = orientation;
            // The read-only state is copied along, so a clone of a read-only object is read-only
            // as well.
            pi.readOnlyFlag = readOnlyFlag;

            return pi;
        }

        #endregion
    }
}
