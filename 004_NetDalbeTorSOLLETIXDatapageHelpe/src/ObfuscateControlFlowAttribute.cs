using System;

namespace Net.DalbeTor.SOLLETIX.Datapage.HelperLib
{
    /// <summary>
    /// Use this attribute to specify that a type or a member should descend to a Control Flow Obfuscation phase.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
    public sealed class ObfuscateControlFlowAttribute : Attribute
    {
        /// <summary>
        /// Use this attribute to specify that a type or a member should descend to a Control Flow Obfuscation phase.
        /// </summary>
        public ObfuscateControlFlowAttribute()
        {
        }
    }

      /// <summary>
    /// Use this attribute to specify that a type or a member should not be obfuscated in a Control Flow Obfuscation phase.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
    public sealed class DoNotObfuscateControlFlowAttribute : Attribute
    {
        /// <summary>
        /// Use this attribute to specify that a type or a member should not be obfuscated in a Control Flow Obfuscation phase.
        /// </summary>
        public DoNotObfuscateControlFlowAttribute()
        {
        }
    }
}
