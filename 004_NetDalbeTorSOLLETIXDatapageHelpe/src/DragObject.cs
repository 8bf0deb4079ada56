/*
 * A plain holder for an item being dragged: its XAML text, its type, and an optional size it
 * wants.
 */
using System;
using System.Web.UI;
using System.Windows;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Net.DalbeTor.SOLLETIX.Datapage.HelperLib
{
    public class DragObject
    {
        public String Xaml { get; set; }
        public Type ItemType { get; set; }
        public Nullable<System.Windows.Size> DesiredSize { get; set; }
    }
}
