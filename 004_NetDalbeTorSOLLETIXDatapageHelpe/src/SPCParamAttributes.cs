using System;

namespace Net.DalbeTor.SOLLETIX.Datapage.HelperLib
{
    /// <summary>
    /// Codes used in the SPC parameter attributes: the data type of a value and its allowed range.
    /// </summary>
    public static class ParamCode
    {
        public const string DATATYPE_INT = "INT";
        public const string DATATYPE_INT_HEX = "INT_HEX";
        public const string DATATYPE_DOUBLE = "DOUBLE";
        public const string DATATYPE_BOOLEAN = "BOOLEAN";
        public const string DATATYPE_LIST_INDIVIDUAL = "LIST_INDIVIDUAL";
        public const string DATATYPE_LIST_SUBGROUP = "LIST_SUBGROUP";

        public const string RANGE_BOOLEAN = "Y,N";
        public const string RANGE_INT_POSITIVE = ">=0";
        public const string RANGE_INT_POSITIVE_NONZERO = ">0";
        public const string RANGE_AS_SPECIFIED = "AsSpecified";
    }

    /// <summary>
    /// Level, data type, default, range and stored default of a parameter, in that order; on a
    /// parameter group, its level and what it does.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property)]
    public class SPCParamQualifiersAttribute : Attribute
    {
        public SPCParamQualifiersAttribute(params string[] qualifiers)
        {
            Qualifiers = qualifiers;
        }

        public string[] Qualifiers { get; private set; }
    }

    /// <summary>
    /// The windows that edit the parameter group.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class SPCParamCalledByAttribute : Attribute
    {
        public SPCParamCalledByAttribute(params string[] callers)
        {
            Callers = callers;
        }

        public string[] Callers { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class SPCParamCategoryAttribute : Attribute
    {
        public SPCParamCategoryAttribute(string category)
        {
            Category = category;
        }

        public string Category { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class SPCParamClassTypeAttribute : Attribute
    {
        public SPCParamClassTypeAttribute(SPCParamClassTypes classType)
        {
            ClassType = classType;
        }

        public SPCParamClassTypes ClassType { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property)]
    public class SPCParamDescriptionAttribute : Attribute
    {
        public SPCParamDescriptionAttribute(string description)
        {
            Description = description;
        }

        public string Description { get; private set; }
    }

    /// <summary>
    /// The assembly and class that hold the parameter group.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class SPCParamAssociatedClassAttribute : Attribute
    {
        public SPCParamAssociatedClassAttribute(string assemblyName, string className, bool isShared)
        {
            AssemblyName = assemblyName;
            ClassName = className;
            IsShared = isShared;
        }

        public string AssemblyName { get; private set; }

        public string ClassName { get; private set; }

        public bool IsShared { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class SPCParamReasonableRangeValueAttribute : Attribute
    {
        public SPCParamReasonableRangeValueAttribute(bool isChecked, string range)
        {
            IsChecked = isChecked;
            Range = range;
        }

        public bool IsChecked { get; private set; }

        public string Range { get; private set; }
    }

    /// <summary>
    /// The parameter may be set from outside the program.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class SPCParamExternalAccessAttribute : Attribute
    {
    }

    /// <summary>
    /// The parameter is kept in the registry.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class SPCParamRegAccessAttribute : Attribute
    {
    }
}
