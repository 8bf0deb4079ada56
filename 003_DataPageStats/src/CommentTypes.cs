/*
 * Enumerates six comment kinds; members default to values zero through five.
 */
using System.Runtime.CompilerServices;

namespace DataPageStats
{
    enum CommentTypes
    {
        OPER,
        REPORT,
        INPUT,
        DOCUMENTATION,
        YESNO,
        READOUT
    };
}
