/*
 * Pairs a MessageBoxResult with an optional payload object. Constructors that omit either part
 * fill it with MessageBoxResult.None or null, and both properties stay writable afterwards.
 */
using System.Windows;

namespace Net.DalbeTor.SOLLETIX.Datapage.HelperLib
{
    public class DialogData
    {
        public DialogData()
        {
            Result = MessageBoxResult.None;
            Data = null;
        }
        public DialogData(MessageBoxResult dr)
        {
            Result = dr;
            Data = null;
        }

        public DialogData(MessageBoxResult dr, object rs)
        {
            Result = dr;
            Data = rs;
        }
        public MessageBoxResult Result
        {
            get;
            set;
        }

        public object Data
        {
            get;
            set;
        }
    }
}
