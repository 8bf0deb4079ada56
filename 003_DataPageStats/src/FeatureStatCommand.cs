/*
 * Writes a FeatureCmd element for one feature command. The element carries the command's ID and
 * Type as attributes, with nested elements for the theoretical centroid, vector, start and end
 * points and the measured centroid. WriteCommandStart opens the element and WriteCommandEnd closes
 * it, so the attributes and children written by WriteCommandData land inside it only when it is
 * called between those two.
 */
using System;


namespace DataPageStats
{
    class FeatureStatCommand : StatCommand
    {
        public FeatureStatCommand(PCDMISAutomation p_PCDMIS, int i_nCommandIndex, int i_nCommandCount)
            : base(p_PCDMIS, i_nCommandIndex, i_nCommandCount)
        {
        }

        public override void WriteCommandStart(object Command, XMLDataBaseFile DBFile)
        {
            DBFile.WriteStartElement("FeatureCmd");
        }

        public override void WriteCommandEnd(object Command, XMLDataBaseFile DBFile)
        {
            DBFile.WriteEndElement();
        }

        public override void WriteCommandData(object Command, XMLDataBaseFile DBFile)
        {
            // ToString on the returned value throws if the property yields null.
            string ID = PCDMIS.GetProperty(Command, "ID").ToString();
            Console.WriteLine("Writing out data for feature " + ID);
            DBFile.WriteAttributeString("ID", ID);


            string type = PCDMIS.GetProperty(Command, "Type").ToString();
            DBFile.WriteAttributeString("Type", type);


            // Each group is read at index 0 and is written only when all three of its parts have
            // text.
            WritePoint3D(Command, DBFile, "TheoCentroid", DataTypes.THEO_X, DataTypes.THEO_Y, DataTypes.THEO_Z );
            WriteVector3D(Command, DBFile, "TheoVector", DataTypes.THEO_I, DataTypes.THEO_J, DataTypes.THEO_K);
            WritePoint3D(Command, DBFile, "TheoStartPoint", DataTypes.THEO_SX, DataTypes.THEO_SY, DataTypes.THEO_SZ );
            WritePoint3D(Command, DBFile, "TheoEndPoint", DataTypes.THEO_EX, DataTypes.THEO_EY, DataTypes.THEO_EZ);
            WritePoint3D(Command, DBFile, "MeasCentroid", DataTypes.MEAS_X, DataTypes.MEAS_Y, DataTypes.MEAS_Z);
        }

        private void WritePoint3D(object Command, XMLDataBaseFile DBFile, string Name, DataTypes X, DataTypes Y, DataTypes Z)
        {
            string xvalue = PCDMIS.GetCommandText(Command, X, 0);
            string yvalue = PCDMIS.GetCommandText(Command, Y, 0);
            string zvalue = PCDMIS.GetCommandText(Command, Z, 0);
            // A single empty component drops the whole element, so the file never holds a partial
            // point.
            if (xvalue == String.Empty || yvalue == String.Empty || zvalue == String.Empty)
            {
                return;
            }
            
            DBFile.WriteStartElement(Name);

            DBFile.WriteAttributeString("X", xvalue );
            DBFile.WriteAttributeString("Y", yvalue );
            DBFile.WriteAttributeString("Z", zvalue );
            DBFile.WriteEndElement();
        }

        private void WriteVector3D(object Command, XMLDataBaseFile DBFile, string Name, DataTypes I, DataTypes J, DataTypes K)
        {
            string ivalue = PCDMIS.GetCommandText(Command, I, 0);
            string jvalue = PCDMIS.GetCommandText(Command, J, 0);
            string kvalue = PCDMIS.GetCommandText(Command, K, 0);
            // Follows the same all-or-nothing rule as WritePoint3D.
            if (ivalue == String.Empty || jvalue == String.Empty || kvalue == String.Empty)
            {
                return;
            }

            DBFile.WriteStartElement(Name);

            DBFile.WriteAttributeString("I", ivalue );
            DBFile.WriteAttributeString("J", jvalue );
            DBFile.WriteAttributeString("K", kvalue );
            DBFile.WriteEndElement();
        }
    }
}
