using System;

namespace Net.DalbeTor.SOLLETIX.Datapage.HelperLib
{
    /// <summary>
    /// Use this attribute on an assembly to specify that a particular member or all, should not have strings encoded. Encoding hides secret strings.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
    public sealed class DoNotEncodeStringsAttribute : Attribute
    {
        /// <summary>
        /// Use this attribute on an assembly to specify that a particular member or all, should not have strings encoded. Encoding hides secret strings.
        /// </summary>
        public DoNotEncodeStringsAttribute()
        {
        }
    }
    /// <summary>
    /// Use this attribute to specify that a particular type or member should have strings encoded. Encoding hides secret strings.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
    public sealed class EncodeStringsAttribute : Attribute
    {
        /// <summary>
        /// Use this attribute to specify that a particular type or member should have strings encoded. Encoding hides secret strings.
        /// </summary>
        public EncodeStringsAttribute()
        {
        }
    }
}
