using System.Windows;

namespace Net.DalbeTor.SOLLETIX.Datapage.HelperLib
{
    public partial class brushstyle : ResourceDictionary
    {
    }
}
