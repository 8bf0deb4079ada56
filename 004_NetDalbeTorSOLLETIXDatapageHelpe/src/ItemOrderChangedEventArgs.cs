using System;

namespace Net.DalbeTor.SOLLETIX.Datapage.HelperLib
{
    /// <summary>
    /// Define Item Changed EventArgs
    /// </summary>
    public class ItemOrderChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Carries the position of the dragged item and of the item it was dropped on. Both are
        /// settable, so any handler may change them after construction.
        /// </summary>
        private int m_dragIndex;

        private int m_targetIndex;
        
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="dragIndex">Drag Item Index</param>
        /// <param name="targetIndex">Target Item Index</param>
        public ItemOrderChangedEventArgs(int dragIndex, int targetIndex)
        {
            m_dragIndex = dragIndex;
            m_targetIndex = targetIndex;
        }
 
        /// <summary>
        /// Drag Item Index
        /// </summary>
        public int DragIndex
        {
            get { return m_dragIndex; }
            set { m_dragIndex = value; }
        }

        /// <summary>
        /// Target Item Index
        /// </summary>
        public int TargetIndex
        {
            get { return m_targetIndex; }
            set { m_targetIndex = value; }
        }
    }
}
