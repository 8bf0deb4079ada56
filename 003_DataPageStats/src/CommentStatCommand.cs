/*
 * Serializes a comment command as a CommentCmd element whose attributes come from the nested
 * CommentCommand object. The comment type is written every time, while the ID, comment text and
 * input text are added only when non-empty.
 */
namespace DataPageStats
{
    class CommentStatCommand : StatCommand
    {
        public CommentStatCommand(PCDMISAutomation p_PCDMIS, int i_nCommandIndex, int i_nCommandCount): base(p_PCDMIS, i_nCommandIndex, i_nCommandCount)
        {
        }

        public override void WriteCommandStart(object Command, XMLDataBaseFile DBFile)
        {
            DBFile.WriteStartElement("CommentCmd");
        }
        public override void WriteCommandEnd(object Command, XMLDataBaseFile DBFile)
        {
            DBFile.WriteEndElement();
        }
        public override void WriteCommandData(object Command, XMLDataBaseFile DBFile)
        {
            object CommentCmd = PCDMIS.GetProperty(Command, "CommentCommand");

            // Casting to the CommentTypes enum makes ToString produce the member name rather than
            // a bare number, when the value matches a member.
            CommentTypes CommentType = (CommentTypes)PCDMIS.GetProperty(CommentCmd, "CommentType");
            DBFile.WriteAttributeString("CommentType", CommentType.ToString());

            // GetLoopedID suffixes only non-empty IDs, so an empty ID stays empty and the
            // attribute is skipped.
            string CommentID = GetLoopedID(Command, "ID");
            if ( ! string.IsNullOrEmpty(CommentID))
                DBFile.WriteAttributeString("CommentID", CommentID);

            string Comment = PCDMIS.GetProperty(CommentCmd, "Comment").ToString();
            if ( ! string.IsNullOrEmpty(Comment) )
                DBFile.WriteAttributeString("Comment", Comment);

            string Input = PCDMIS.GetProperty(CommentCmd, "Input").ToString();
            if (!string.IsNullOrEmpty(Input))
                DBFile.WriteAttributeString("Input", Input);
        }
    }
}
