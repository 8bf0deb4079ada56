/*
 * Class-only attribute that copies a string array into the settable DispAttribute list when it is
 * constructed.
 */
using System.Collections.Generic;

namespace Net.DalbeTor.SOLLETIX.Datapage.HelperLib
{
    [System.AttributeUsage(System.AttributeTargets.Class)]
    public class ClassInfoAttribute : System.Attribute
    {
        public ClassInfoAttribute(string[] values)
        {
            DispAttribute = new List<string>(values);
        }
        public List<string> DispAttribute { get; set; }
    }
}
