using System;

namespace Net.DalbeTor.SOLLETIX.Datapage.HelperLib
{
    /// <summary>
    /// Use this attribute on an assembly to specify that a particular member or all, should not have Proxy Method. Proxy Method hides member references.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
    public sealed class ExcludeFromMemberRefsProxyAttribute : Attribute
    {
        /// <summary>
        /// Use this attribute on an assembly to specify that a particular member or all, should not have Proxy Method. Proxy Method hides member references.
        /// </summary>
        public ExcludeFromMemberRefsProxyAttribute()
        {
        }
    }
}
