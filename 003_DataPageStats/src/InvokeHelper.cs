/*
 * Wraps late-bound calls on objects whose type is known only at run time, using Type.InvokeMember
 * to get or set properties and to call methods by name; for COM objects these calls go through the
 * dispatch interface. The three command helpers cast a DataTypes value to int and pass it, with an
 * index where one is needed, to the command's GetText, GetFieldValue and GetDataTypeCount methods.
 */
using System;
using System.Reflection;

namespace DataPageStats
{
    class InvokeHelper
    {
        public void SetProperty(object i_obj, string i_sPropertyName, object i_Value)
        {
            Object[] args = new Object[] { i_Value};
            i_obj.GetType().InvokeMember(i_sPropertyName, BindingFlags.SetProperty,
                                          null, i_obj, args);
        }


        public object GetProperty(object i_obj, string i_sPropertyName)
        {
            // Passing null as the argument array calls the property getter with no parameters.
            return i_obj.GetType().InvokeMember(i_sPropertyName, BindingFlags.GetProperty,
                                          null, i_obj, null);
        }

        public object CallMethod(object i_obj, string i_sMethodName)
        {
            return i_obj.GetType().InvokeMember(i_sMethodName, BindingFlags.InvokeMethod,
                                         null, i_obj, null);
        }

        public object CallMethod(object i_obj, string i_sMethodName, object i_SingleParam)
        {
            Object[] args = new Object[] { i_SingleParam };
            return i_obj.GetType().InvokeMember(i_sMethodName, BindingFlags.InvokeMethod,
                                         null, i_obj, args);
        }

        public object CallMethod(object i_obj, string i_sMethodName, object[] i_Parameters)
        {
            return i_obj.GetType().InvokeMember(i_sMethodName, BindingFlags.InvokeMethod,
                                         null, i_obj, i_Parameters);
        }



        // Helper functions for the commands in PCDMIS:
        public string GetCommandText(object i_command, DataTypes DataType, int TypeIndex)
        {
            Object[] args = new Object[] {(int)DataType, TypeIndex};
            // ToString is applied to the result, so a null return throws NullReferenceException
            // instead of giving an empty string.
            return i_command.GetType().InvokeMember("GetText", BindingFlags.InvokeMethod,
                                          null, i_command, args).ToString();
        }

        public int GetCommandIntegerValue(object i_command, DataTypes DataType, int TypeIndex)
        {
            Object[] args = new Object[] { (int)DataType, TypeIndex };
            // The result is unboxed directly, so any result other than a boxed int throws
            // InvalidCastException.
            return (int)i_command.GetType().InvokeMember("GetFieldValue", BindingFlags.InvokeMethod,
                                          null, i_command, args);
        }

        public int GetCommandDataTypeCount(object i_command, DataTypes DataType)
        {
            Object[] args = new Object[] { (int)DataType };
            return (int)i_command.GetType().InvokeMember("GetDataTypeCount", BindingFlags.InvokeMethod,
                                          null, i_command, args);
        }
    }
}
