using System;

namespace Net.DalbeTor.SOLLETIX.Datapage.HelperLib
{
    /// <summary>
    /// Use this attribute to specify that an element should always be renamed to a given name.
    /// </summary>
    /// <remarks>
    /// If new name is null empty then no renaming is performed.
    /// </remarks>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Method | AttributeTargets.Field | AttributeTargets.Interface)]
    public sealed class ObfuscateToAttribute : Attribute
    {
        /// <summary>
        /// Use this attribute to specify that an element should always be renamed to a given name.
        /// </summary>
        /// <param name="newName"></param>
        /// <remarks>
        /// If new name is null empty then no renaming is performed.
        /// </remarks>
        public ObfuscateToAttribute(string newName)
        {
        }
    }

    /// <summary>
    /// Use this attribute to specify that a namespace should be renamed to a given name.
    /// </summary>
    /// <remarks>
    /// If new name is null empty then no renaming is performed.
    /// </remarks>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface)]
    public sealed class ObfuscateNamespaceToAttribute : Attribute
    {
        /// <summary>
        /// Use this attribute to specify that a namespace should be renamed to a given name.
        /// </summary>
        /// <param name="newName"></param>
        /// <remarks>
        /// If new name is null empty then no renaming is performed.
        /// </remarks>
        public ObfuscateNamespaceToAttribute(string newName)
        {
        }
    }
}
