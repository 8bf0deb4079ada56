/*
 * Declares a public class with no state and an empty constructor.
 */
namespace CLRClassesLib
{
    public class XZipper
    {
        public XZipper()
        {
        }
    }
}
