using System;

namespace Net.DalbeTor.SOLLETIX.Datapage.HelperLib
{
    /// <summary>
    /// Indicate that a field, property, method, class, etc. should not be obfuscated. 
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly
        | AttributeTargets.Module
        | AttributeTargets.Class
        | AttributeTargets.Struct
        | AttributeTargets.Enum
        | AttributeTargets.Method
        | AttributeTargets.Field
        | AttributeTargets.Interface
        | AttributeTargets.Delegate)]
    public sealed class DoNotObfuscateAttribute : Attribute { }

    /// <summary>
    /// Indicate that a class should not be obfuscated. 
    /// </summary>
    [AttributeUsage(AttributeTargets.Class
        | AttributeTargets.Struct
        | AttributeTargets.Enum
        | AttributeTargets.Interface)]
    public sealed class DoNotObfuscateTypeAttribute : Attribute { }

    /// <summary>
    /// Indicate that a field, property, method, class, etc. should not be pruned. 
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly
        | AttributeTargets.Module
        | AttributeTargets.Class
        | AttributeTargets.Struct
        | AttributeTargets.Enum
        | AttributeTargets.Constructor
        | AttributeTargets.Method
        | AttributeTargets.Property
        | AttributeTargets.Field
        | AttributeTargets.Event
        | AttributeTargets.Interface
        | AttributeTargets.Parameter
        | AttributeTargets.Delegate)]
    public sealed class DoNotPruneAttribute : Attribute { }

    /// <summary>
    /// Indicate that a class or interface should not be pruned. 
    /// </summary>
    [AttributeUsage(AttributeTargets.Class
        | AttributeTargets.Struct
        | AttributeTargets.Enum
        | AttributeTargets.Interface)]
    public sealed class DoNotPruneTypeAttribute : Attribute { }


    /// <summary>
    /// Indicate that a class should not be sealed. 
    /// </summary>
    [AttributeUsage(AttributeTargets.Class
        | AttributeTargets.Struct
        | AttributeTargets.Enum
        | AttributeTargets.Interface)]
    public sealed class DoNotSealTypeAttribute : Attribute { }

    /// <summary>
    /// Indicate that a method should be automatically instrumented for logging exceptions.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ReportExceptionAttribute : Attribute { }
}
