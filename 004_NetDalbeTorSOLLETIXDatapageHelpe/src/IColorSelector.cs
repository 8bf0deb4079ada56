using System.Windows.Media;

namespace Net.DalbeTor.SOLLETIX.Datapage.HelperLib
{
    /// <summary>
    /// Picks the brush for the index-th entry of an item.
    /// </summary>
    public interface IColorSelector
    {
        Brush SelectBrush(object item, int index);
    }
}
