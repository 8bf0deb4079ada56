/*
 * Serializes an alignment command into an AlignmentCmd element. WriteCommandStart opens the
 * element, and WriteCommandData adds the looped alignment ID as an attribute followed by two child
 * matrix elements. WriteCommandEnd then closes it. Each matrix is written as three axis elements
 * carrying I, J and K, followed by an Offset element carrying X, Y and Z, all as text read through
 * the automation properties. Progress lines go to the console as each part is written.
 */
using System;

namespace DataPageStats
{
    class AlignmentStatCommand : StatCommand
    {
        public AlignmentStatCommand(PCDMISAutomation p_PCDMIS, int i_nCommandIndex, int i_nCommandCount): base(p_PCDMIS, i_nCommandIndex, i_nCommandCount)
        {
        }
        public override void WriteCommandStart(object Command, XMLDataBaseFile DBFile)
        {
            DBFile.WriteStartElement("AlignmentCmd");
        }
        public override void WriteCommandEnd(object Command, XMLDataBaseFile DBFile)
        {
            DBFile.WriteEndElement();
        }
        public override void WriteCommandData(object Command, XMLDataBaseFile DBFile)
        {
            // Both matrices are read from this nested object, not from the outer command.
            object AlignmentCommand = PCDMIS.GetProperty(Command, "AlignmentCommand");
 
            string AlignmentID = GetLoopedID(Command, "ID");


            // Written before WriteMatrix opens any child element, so the attribute lands on
            // AlignmentCmd itself.
            DBFile.WriteAttributeString("AlignmentID", AlignmentID);

            System.Console.WriteLine("Writing Alignment " + AlignmentID);

            System.Console.WriteLine("Writing MachineToPart Matrix");
            WriteMatrix(DBFile, AlignmentCommand, "MachineToPartMatrix");

            System.Console.WriteLine("Writing CadToPart Matrix");
            WriteMatrix(DBFile, AlignmentCommand, "CadToPartMatrix");
        }


        /// <summary>
        /// Emits one element named after the matrix property, e.g. MachineToPartMatrix, with the
        /// axes in primary, secondary, tertiary order and the offset last.
        /// </summary>
        private void WriteMatrix(XMLDataBaseFile DBFile, object AlignmentCmd, string MatrixName)
        {
            object Matrix = PCDMIS.GetProperty(AlignmentCmd, MatrixName);

            DBFile.WriteStartElement(MatrixName);

            WriteAxisData(DBFile, Matrix, "PrimaryAxis");
            WriteAxisData(DBFile, Matrix, "SecondaryAxis");
            WriteAxisData(DBFile, Matrix, "TertiaryAxis");
            WriteOffsetData(DBFile, Matrix);
            
            DBFile.WriteEndElement();
        }

        /// <summary>
        /// AxisName both selects which axis property of the matrix is read and names the emitted
        /// element.
        /// </summary>
        private void WriteAxisData(XMLDataBaseFile DBFile, object MachineToPartsMatrix, string AxisName)
        {
            object PrimaryAxis = PCDMIS.GetProperty(MachineToPartsMatrix, AxisName);

            DBFile.WriteStartElement(AxisName);
            DBFile.WriteAttributeString("I", PCDMIS.GetProperty(PrimaryAxis, "I").ToString());
            DBFile.WriteAttributeString("J", PCDMIS.GetProperty(PrimaryAxis, "J").ToString());
            DBFile.WriteAttributeString("K", PCDMIS.GetProperty(PrimaryAxis, "K").ToString());
            DBFile.WriteEndElement();
        }

        private void WriteOffsetData(XMLDataBaseFile DBFile, object MachineToPartsMatrix)
        {
            object Offset = PCDMIS.GetProperty(MachineToPartsMatrix, "Offset");
            
            DBFile.WriteStartElement("Offset");
            DBFile.WriteAttributeString("X", PCDMIS.GetProperty(Offset, "X").ToString());
            DBFile.WriteAttributeString("Y", PCDMIS.GetProperty(Offset, "Y").ToString());
            DBFile.WriteAttributeString("Z", PCDMIS.GetProperty(Offset, "Z").ToString());
            DBFile.WriteEndElement();
        }
    }
}
