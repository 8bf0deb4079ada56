/*
 * Reads, writes and deletes settings kept under a fixed main key in HKEY_CURRENT_USER, either in
 * that key or in a named subkey below it. The setters create the key path on demand. The getters
 * return null when the key or the value is absent, and GetParamValue and GetParamValues turn that
 * null into caller defaults. Most methods hand caught exceptions to
 * ExceptionHandler.ThrowException; RemoveKeysContainKeyCharts and RemoveEntries do not.
 * RemoveEntries walks a whole subtree through GetSubKeys, lists every match, then deletes whole
 * keys or single values whose name or data contains any of three strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;

namespace Net.DalbeTor.SOLLETIX.Datapage.HelperLib
{
    public class DPReg
    {
        #region Static Interface
        /// <summary>
        /// Root of all settings; the subkey overloads append a backslash and the subkey to it.
        /// </summary>
        public static readonly string MainKeyInReg = @"Software\RalraNor\DataPage+";

        /// <summary>
        /// CreateSubKey opens the main key for writing and creates it if absent, so a first write
        /// needs no setup. SetValue infers the value kind from the object type: an int is stored as
        /// a DWORD, a string as text.
        /// </summary>
        public static void SetRegValue(string name, object valule)
        {           
            try
            {
                using (RegistryKey mainKey = Registry.CurrentUser.CreateSubKey(MainKeyInReg))
                {
                    mainKey.SetValue(name, valule);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.ThrowException(ex);
            }
        }

        public static void SetRegValue(string subKey, string name, object valule)
        {
            try
            {
                using (RegistryKey mainKey = Registry.CurrentUser.CreateSubKey(MainKeyInReg + "\\" + subKey))
                {
                    mainKey.SetValue(name, valule);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.ThrowException(ex);
            }
        }

        /// <summary>
        /// Stores the value with an explicit RegistryValueKind instead of inferring it from the
        /// object type.
        /// </summary>
        public static void SetRegValue(string subKey, string name, object valule, RegistryValueKind kind)
        {
            try
            {
                using (RegistryKey mainKey = Registry.CurrentUser.CreateSubKey(MainKeyInReg + "\\" + subKey))
                {
                    mainKey.SetValue(name, valule, kind);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.ThrowException(ex);
            }
        }

        public static object GetRegValue(string name)
        {
            try
            {
                using (RegistryKey rk = Registry.CurrentUser.OpenSubKey(MainKeyInReg))
                {
                    // A missing main key gives null, the same as a missing value.
                    return (rk == null) ? null : rk.GetValue(name);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.ThrowException(ex);
                // Reached only if ThrowException returns; the caller then sees the same null as
                // for a missing value.
                return null;
            }
        }

        /// <summary>
        /// Opens the subkey read-only. Returns null when either the subkey or the value is missing,
        /// otherwise the stored object, such as an int for a DWORD.
        /// </summary>
        public static object GetRegValue(string subKey, string name)
        {
            try
            {
                using (RegistryKey rk = Registry.CurrentUser.OpenSubKey(MainKeyInReg + "\\" + subKey))
                {
                    if (rk == null)
                    {
                        return null;
                    }
                    else
                    {
                        return rk.GetValue(name);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.ThrowException(ex);
                return null;
            }
        }


        /// <summary>
        /// Opens the subkey writable and deletes the value only when it is listed, because
        /// RegistryKey.DeleteValue(name) throws for a missing value. A missing subkey returns with
        /// no effect.
        /// </summary>
        public static void DeleteRegValue(string subKey, string name)
        {
            try
            {
                RegistryKey rk = Registry.CurrentUser.OpenSubKey(MainKeyInReg + "\\" + subKey, true);
                if (rk == null)
                {
                    return;
                }
                if (IsRegeditKeyExisted(rk, name))
                {
                    rk.DeleteValue(name);
                }
                rk.Close();
            }
            catch (Exception ex)
            {
                ExceptionHandler.ThrowException(ex);
            }
        }

        /// <summary>
        /// Linear scan using case-sensitive string equality, so a name that differs only in letter
        /// case counts as absent.
        /// </summary>
        private static bool IsRegeditKeyExisted(RegistryKey regKey, string name)
        {
            string[] str = regKey.GetValueNames();
            foreach (string a in str)
            {
                if (a == name)
                {
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// Deletes every value in the subkey whose name contains name as a case-sensitive
        /// substring; subkeys below it are not visited. Exceptions are not caught here.
        /// </summary>
        public static void RemoveKeysContainKeyCharts(string regKeyStr, string name)
        {
            string[] strNamesLst;
            using (RegistryKey rk = Registry.CurrentUser.OpenSubKey(MainKeyInReg + "\\" + regKeyStr, true))
            {
                // The names are read once before any deletion, so removing values inside the loop
                // does not change what is iterated.
                strNamesLst = rk.GetValueNames();
                foreach (string valueName in strNamesLst)
                {
                    if (valueName.Contains(name))
                    {
                        rk.DeleteValue(valueName);
                    }
                }
            }
        }

        #region Get parameter values
        /// <summary>
        /// Only an absent subkey or value gives defaultValue; a stored zero or empty string is
        /// returned as stored.
        /// </summary>
        public static object GetParamValue(string subKey, string paramName, object defaultValue)
        {
            object paramValue = GetRegValue(subKey, paramName);
            if (paramValue == null)
            {
                paramValue = defaultValue;
            }
            return paramValue;
        }

        /// <summary>
        /// Expects a comma-separated string and returns its pieces as untrimmed strings, e.g. "1,2,
        /// 3" gives "1", "2", " 3". When nothing is stored, the defaultValues list itself is
        /// returned, not a copy.
        /// </summary>
        public static List<object> GetParamValues(string subKey, string paramName, List<object> defaultValues)
        {
            List<object> paramValues = new List<object>();
            object paramValue = GetRegValue(subKey, paramName);
            if (paramValue == null)
            {
                paramValues = defaultValues;
            }
            else
            {
                string paramStrs = (string)paramValue;
                string[] paramStr = paramStrs.Split(',');
                foreach (string str in paramStr)
                {
                    paramValues.Add(str);
                }
            }
            return paramValues;
        }
        #endregion
        #region Remove Special registy keys and entries

        /// <summary>
        /// Scans every key below targetPath, but not targetPath's own values. It compares each
        /// value's data, each value name and each full key name against the three strings, by
        /// case-insensitive substring, so an empty string matches everything. A key whose own name
        /// matches is deleted with its whole subtree and is not counted; otherwise only its
        /// matching values are deleted. The result is the number of values deleted.
        /// </summary>
        public static int RemoveEntries(string removedStr1, string removedStr2, string removedStr3, string targetPath, RegistryKey parentKey)
        {
            int count = 0;

            RegistryKey targetKey = parentKey.OpenSubKey(targetPath);
            // The subkeys are opened read-only and stay open until the final loop closes them.
            IEnumerable<RegistryKey> subKeys = GetSubKeys(targetKey);

            // Missing value data counts as an empty string. key.Name is the full path from the
            // hive name, so words in the path above targetPath can match too.
            var values = from key in subKeys
                         from valueName in key.GetValueNames()
                         select new { key, valueName } into a
                         select new { a, value = ((a.key.GetValue(a.valueName) ?? String.Empty).ToString()) } into a
                         where a.value.ToLower().Contains(removedStr1.ToLower())||
                         a.value.ToLower().Contains(removedStr2.ToLower())||
                        a.value.ToLower().Contains(removedStr3.ToLower())||
                            a.a.valueName.ToLower().Contains(removedStr1.ToLower())||
                         a.a.valueName.ToLower().Contains(removedStr2.ToLower()) ||
                         a.a.valueName.ToLower().Contains(removedStr3.ToLower()) ||
                         a.a.key.Name.ToLower().Contains(removedStr1.ToLower())||
                        a.a.key.Name.ToLower().Contains(removedStr2.ToLower())||
                        a.a.key.Name.ToLower().Contains(removedStr3.ToLower())
                            
                         select a.a.key;

            // The matches are all listed before anything is deleted. A key appears once for each
            // matching value, and keys below a deleted tree are gone when their turn comes.
            foreach (var value in values.ToList())
            {
                // Removing parentKey.Name and a backslash from the full path gives a path relative
                // to parentKey, which is reopened writable.
                using (RegistryKey ValueKey = parentKey.OpenSubKey(value.Name.Replace(parentKey.Name + "\\", ""), true))
                {
                    if (ValueKey == null)
                    {
                        continue;
                    }
                    if (ValueKey.Name.ToLower().Contains(removedStr1.ToLower())||
                        ValueKey.Name.ToLower().Contains(removedStr2.ToLower()) ||
                        ValueKey.Name.ToLower().Contains(removedStr3.ToLower()))
                    {
                        try
                        {
                            // Failures while deleting the tree are ignored, and the key is skipped
                            // either way.
                            parentKey.DeleteSubKeyTree(value.Name.Replace(parentKey.Name + "\\", ""));
                        }
                        catch (Exception)
                        {
                        }
                        continue;
                    }
                    // Names are read again on each visit, so values deleted on an earlier visit of
                    // the same key are not counted twice.
                    foreach (var item in ValueKey.GetValueNames())
                    {
                          string str= ValueKey.GetValue(item).ToString()   ;
                        if (ValueKey != null)
                        {
                            if (str.ToLower().Contains(removedStr1.ToLower())||
                                str.ToLower().Contains(removedStr2.ToLower()) ||
                                str.ToLower().Contains(removedStr3.ToLower())||
                                item.ToLower().Contains(removedStr1.ToLower())||
                                item.ToLower().Contains(removedStr2.ToLower())||
                                item.ToLower().Contains(removedStr3.ToLower())
                                )
                            {
                                ValueKey.DeleteValue(item);
                                count++;
                            }
                        }
                    }
                }

            }
            // Closes the read-only handles from GetSubKeys, the same list the query enumerated.
            foreach (RegistryKey key in subKeys)
            {
                key.Close();
            }
            if (targetKey != null)
            {
                targetKey.Close();
            }

            return count;
        }

        /// <summary>
        /// Depth-first, parent before children: e.g. child A with its own child A1, plus a sibling
        /// B, gives A, A1, B. A subkey that cannot be opened is left out together with its subtree,
        /// and errors while listing children leave that list partial. The caller must close every
        /// returned key.
        /// </summary>
        static IEnumerable<RegistryKey> GetSubKeys(RegistryKey keyParentArg)
        {
            var _lResult = new List<RegistryKey>();

            try
            {
                if (keyParentArg.SubKeyCount > 0)
                {
                    foreach (string _sSubKeyName in keyParentArg.GetSubKeyNames())
                    {
                        try
                        {
                            RegistryKey _keySubkey = keyParentArg.OpenSubKey(_sSubKeyName);
                            if (_keySubkey != null)
                            {
                                _lResult.Add(_keySubkey);

                                IEnumerable<RegistryKey> _lSubkeys = GetSubKeys(_keySubkey);

                                if (_lSubkeys != null)
                                    _lResult.AddRange(_lSubkeys);
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            return _lResult;
        }
          #endregion
        #endregion
    }
}
