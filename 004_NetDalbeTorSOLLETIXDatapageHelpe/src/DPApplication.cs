/*
 * Static helpers for a WPF application: page-based and window-based modal dialogs, resource and
 * image loading, reflection-driven property copying, folder and spreadsheet column-name utilities,
 * config reading and writing, and license checks. License state comes from two sources.
 * IsTimeLicOK decrypts a license file into strTimeLicenseWhole and clears IsNotTimeDemoMode, after
 * which GetProp answers every module query itself. Otherwise GetProp, Prop and vv call the 32-bit
 * or 64-bit native entry points, chosen by pointer size. The module getters IsDP, IsC, IsRD,
 * MaxProp and IsE build on IsPropOk, and CheckDPHasp and CheckRDHasp combine IsE with a module
 * check to decide whether the application shuts down. The property copiers share one set of name
 * exclusions and type rules, which JudgeIfDealWithProp holds for the variants driven by a name
 * list.
 */
using System;
using System.Net;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Xml.Linq;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Controls;
using System.Reflection;
using System.Media;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Media;
using System.Windows.Resources;
using System.Web.Configuration;
using System.Windows.Navigation;
using System.Globalization;
using System.Resources;
using System.Windows.Input;
using System.Windows.Controls.Primitives;
using System.Runtime.InteropServices;
using System.Windows.Threading;
using System.Configuration;
using System.Windows.Interop;

namespace Net.DalbeTor.SOLLETIX.Datapage.HelperLib
{
    /// <summary>
    /// Holds only static members, so every field below is shared by all callers in the process and
    /// is read and written without any locking.
    /// </summary>
    public class DPApplication
    {
        #region 变量
        /// <summary>
        /// Chooses the base folder in GetDefaultReportDirection and GetDefaultTemplateDirection:
        /// the desktop value uses the executable's startup folder, and any other value uses the
        /// TEMP environment variable.
        /// </summary>
        public static DPApplicationType ApplicationType = DPApplicationType.DPPlusDeskTop;//应用程序类型；
        /// <summary>
        /// Reflection filter for the property copiers: only public instance properties are
        /// enumerated, so static and non-public properties are never copied.
        /// </summary>
        private static BindingFlags flags=BindingFlags.Instance|BindingFlags.Public|BindingFlags.GetProperty|BindingFlags.SetProperty;
        /// <summary>
        /// Names that CopyPropertyValues, CopySamePropertyValues and JudgeIfDealWithProp skip
        /// whatever the two object types are; Contains matches them exactly and case-sensitively.
        /// </summary>
        private static string[] excludePropertyNames = new string[] { "Child", "Content", "TabIndex", "Resources","DataContext","BindingGroup","Language","OverridesDefaultStyle","InputScope","Uid" };
        /// <summary>
        /// Names skipped only when source and target differ in full type name; between two objects
        /// of the same type these are copied like any other property.
        /// </summary>
        private static string[] excludePropertyNamesWhenDifferentType = new string[] {"Template","FocusVisualStyle","Style" };
        /// <summary>
        /// Created once and reused by every DoEvents call; ExitFrame receives the nested
        /// DispatcherFrame as its state argument.
        /// </summary>
        private static DispatcherOperationCallback exitFrameCallback = new DispatcherOperationCallback(ExitFrame);

        #region 全局类实例
        /// <summary>
        /// Starts null; nothing in this class fills or reads it.
        /// </summary>
        public static List<ChartTypeMetadata> ChartTypeList = null;

        #endregion
        #region 时间锁时重载
        /// <summary>
        /// Filled by IsTimeLicOK with the decrypted license text and later parsed by IsFE; it stays
        /// empty until a decryption yields a non-empty string.
        /// </summary>
        public static string strTimeLicenseWhole = string.Empty;
        /// <summary>
        /// True until IsTimeLicOK succeeds and sets it to false; nothing in this class sets it
        /// back. While false, GetProp answers without the native library, and IsDP and IsC return
        /// true early.
        /// </summary>
        public static bool IsNotTimeDemoMode = true;
        #endregion
        #endregion

        #region Hasp License
        /// <summary>
        /// 加载prop.dll库,得到锁的属性
        /// </summary>
        [DllImport("prop.dll", EntryPoint = "#3")]
        public static extern int GetProp32(int ModuleName,   ref  Single notused, ref int ModuleData);


        /// <summary>
        /// The 32-bit exports are bound by ordinal rather than by name; Prop wraps this one, and
        /// IsPropOk treats a return of 0 as a present device.
        /// </summary>
        [DllImport("prop.dll", EntryPoint = "#1")]
        public static extern int Prop32();

        /// <summary>
        /// Fills sysid, data and guard through its ref parameters; GetLockInfo reads only sysid,
        /// and only when the return is positive.
        /// </summary>
        [DllImport("prop.dll", EntryPoint = "#8")]
        public static extern int vv32(ref  Int64 sysid, ref  Int64 data, ref Int16 guard);


        /// <summary>
        /// 64-bit counterpart of GetProp32 with the same signature; it is chosen when IntPtr.Size
        /// is 8, so the bitness of the process, not of the OS, decides which library is loaded.
        /// </summary>
        [DllImport("prop64.dll", EntryPoint = "#3")]
        public static extern int GetProp64(int ModuleName, ref  Single notused, ref int ModuleData);

 
        /// <summary>
        /// Chosen by Prop in a 64-bit process.
        /// </summary>
        [DllImport("prop64.dll", EntryPoint = "#1")]
        public static extern int Prop64();

          /// <summary>
          /// Chosen by vv in a 64-bit process.
          /// </summary>
          [DllImport("prop64.dll", EntryPoint = "#8")]
        public static extern int vv64(ref  Int64 sysid, ref  Int64 data, ref  Int16 guard);
        #endregion

        #region 判断应用程序类型
        /// <summary>
        /// 判断是否为浏览器程序
        /// </summary>
        public static bool IsBrowserApplication
        {
            get
            {
                // True when the application runs hosted in a browser; the dialog helpers and the
                // license getters branch on this value.
                return System.Windows.Interop.BrowserInteropHelper.IsBrowserHosted;
            }
        }
        public static bool IsRemoteBrowserApplication
        {
            get
            {
                // Also requires the launch URI to have a host name, so a browser-hosted
                // application started from a local drive path, whose Source has an empty Host,
                // does not count as remote.
                return (System.Windows.Interop.BrowserInteropHelper.IsBrowserHosted && BrowserInteropHelper.Source != null && !string.IsNullOrEmpty(BrowserInteropHelper.Source.Host));
            }
        }
        #endregion

        #region 打开显示对话框

        /// <summary>
        /// 获取一个FrameworkElement所在的Page
        /// </summary>
        /// <param name="element"></param>
        public static Page GetHostPage(FrameworkElement element)
        {
            // Walks the logical Parent chain, not the visual tree, starting with element itself;
            // the walk stops at the first Page, or when a parent is not a FrameworkElement.
            for (FrameworkElement parent = element; parent != null; parent = parent.Parent as FrameworkElement)
                if (parent is Page)
                    return parent as Page;

            // Null also covers a null element, because the loop body never runs;
            // ShowModalPage(FrameworkElement, ...) then returns without navigating.
            return null;
        }

        /// <summary>
        /// 打开一个指定的PageFuction
        /// </summary>
        /// <param name="host">主Page</param>
        /// <param name="child">dlg</param>
        /// <param name="returnEvent">PageFunction.return事件</param>
        public static void ShowModalPage(Page host, PageFunction<DialogData> child, ReturnEventHandler<DialogData> returnEvent)
        {
            // The wait cursor is cleared at the end of this method, once Navigate returns, so it
            // covers only the call and not the later loading of the page.
            Mouse.OverrideCursor = Cursors.Wait;
            // A VisualBrush of the host at 80% opacity becomes the dialog page's background, so
            // the host stays visible behind the dialog.
            VisualBrush vb = new VisualBrush(host);
            vb.Opacity = 0.8;
            child.Background = vb;
            // Keeps the dialog page out of the navigation journal, so going Back after the dialog
            // returns does not land on it again.
            child.RemoveFromJournal = true;

            // A null handler is allowed; the dialog is then shown with no one observing its Return
            // event.
            if (returnEvent != null)
                child.Return += returnEvent;

            host.NavigationService.Navigate(child);
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// 打开一个指定的PageFuction
        /// </summary>
        /// <param name="element">a frameworkelelment inside any pages</param>
        /// <param name="child">dlg</param>
        /// <param name="returnEvent">PageFunction.return事件</param>
        public static void ShowModalPage(System.Windows.FrameworkElement element, PageFunction<DialogData> child, ReturnEventHandler<DialogData> returnEvent)
        {
            // The host is found by walking up from element; without an enclosing Page nothing is
            // shown and returnEvent is never attached.
            Page host = GetHostPage(element);
            if (host == null)
                return;

            // Without a handler the child is shown directly through the Page overload. With one,
            // the child and the handler are handed to an IntermediatePage, which is what gets
            // navigated to.
            if (returnEvent == null)
            {
                ShowModalPage(host, child, null);
                return;
            }

            // Here the wrapper page gets a fully opaque brush of the host, unlike the 0.8 used
            // when the child is shown directly; the child itself is given no background in this
            // method.
            Mouse.OverrideCursor = Cursors.Wait;
            IntermediatePage intermediatedPage = new IntermediatePage();
            intermediatedPage.ChildPage = child;
            intermediatedPage.ReturnEvent = returnEvent;
            VisualBrush vb = new VisualBrush(host);
            vb.Opacity = 1;
            intermediatedPage.Background = vb;
            intermediatedPage.RemoveFromJournal = true;
            host.NavigationService.Navigate(intermediatedPage);
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// 打开一个指定的PageFuction
        /// </summary>
        /// <param name="host">主NavigationWindow</param>
        /// <param name="child">dlg</param>
        /// <param name="returnEvent">PageFunction.return事件</param>
        public static void ShowModalPage(NavigationWindow host, PageFunction<DialogData> child, ReturnEventHandler<DialogData> returnEvent)
        {
            // Same steps as the Page overload, but the brush paints the NavigationWindow and
            // navigation goes through the window's own service.
            Mouse.OverrideCursor = Cursors.Wait;
            VisualBrush vb = new VisualBrush(host);
            vb.Opacity = 0.8;
            child.Background = vb;
            child.RemoveFromJournal = true;

            if (returnEvent != null)
                child.Return += returnEvent;

            host.NavigationService.Navigate(child);
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// 自动设置所有者，开启某个窗体的模态对话框
        /// 类型必须为Window对象
        /// </summary>
        public static bool? ShowDialog(Window dlg)
        {
            // Delegates with isDefaultPosition true, so the dialog is centred on its owner.
            return ShowDialog(dlg, true);
        }

        /// <summary>
        /// 自动设置所有者，开启某个窗体的模态对话框
        /// 类型必须为Window对象
        /// </summary>
        public static bool? ShowDialog(Window dlg, bool isDefaultPosition)
        {
            // A null dialog returns null without touching the main window.
            if (dlg == null)
                return null;

            // Holds the main window's IsEnabled from before the dialog. It stays null unless the
            // browser branch ran, and a non-null value is the signal to restore it afterwards.
            bool? mBrushFlag = null;
            bool origIsTopMost = dlg.Topmost;
            // In a browser host the main window is disabled and the dialog is kept topmost instead
            // of being owned; on the desktop, setting Owner to the main window is all that is
            // done.
            if (IsBrowserApplication)
            {
                if (System.Windows.Application.Current != null)
                {
                    mBrushFlag = System.Windows.Application.Current.MainWindow.IsEnabled;
                    System.Windows.Application.Current.MainWindow.IsEnabled = false;//浏览器中的主界面需要拦截
                }
                dlg.Topmost = true;
            }
            else if (System.Windows.Application.Current != null)//桌面模式下使用
            {
                dlg.Owner = System.Windows.Application.Current.MainWindow;
            }

            // When isDefaultPosition is false, whatever WindowStartupLocation the dialog already
            // had is kept.
            if (isDefaultPosition)
                dlg.WindowStartupLocation = WindowStartupLocation.CenterOwner;

            // ShowDialog blocks until the dialog closes, so the restore steps below run only after
            // that.
            bool? result = dlg.ShowDialog();
            if (mBrushFlag != null)
            {
                System.Windows.Application.Current.MainWindow.IsEnabled = mBrushFlag ?? true;//浏览器中的主界面需要拦截
            }
            // Topmost is put back on every path, including the desktop path, where it was never
            // changed.
            dlg.Topmost = origIsTopMost;
            return result;
        }

        #endregion


        #region 得到物理上的文件的FileSize
        /// <summary>
        /// 得到物理上的文件的FileSize
        /// </summary>
        public static long GetFileSize(String filePath)
        {
            // A missing file and an empty file both give 0, so 0 alone does not prove the file
            // exists.
            if (!File.Exists(filePath))
            {
                return 0;
            }

            FileInfo fileInfo = new FileInfo(filePath);
            return fileInfo.Length;
        }
        #endregion

        #region 获取Resource资源相关

        /// <summary>
        /// 根据相对地址获取资源Stream
        /// </summary>
        public static Stream GetResourceStream(string uriString)
        {
            try
            {
                // The string must be a relative URI, resolved against the application's resources
                // and content files; an absolute string makes the Uri constructor throw, which
                // lands in the catch.
                System.Uri uri = new System.Uri(uriString, UriKind.Relative);
                StreamResourceInfo info = Application.GetResourceStream(uri);
                return info.Stream;
            }
            catch (Exception exp)
            {
                // Callers get null whenever ThrowException returns instead of throwing.
                ExceptionHandler.ThrowException(exp);
                return null;
            }
        }

        /// <summary>
        /// 得到Assembly中Resource里指定键的Stream
        /// </summary>
        public static Stream GetDictionaryEntryStream(string dicEntryKeyName, System.Reflection.Assembly asmb)
        {
            // WPF compiles an assembly's XAML and resource files into a resource set whose base
            // name is the assembly name with a .g suffix; this reads that set.
            ResourceManager rm = new ResourceManager(asmb.GetName().Name + ".g", asmb);
            // createIfNotExists and tryParents are both true, so a culture without its own set
            // falls back to parent cultures and then to the neutral set.
            ResourceSet rs = rm.GetResourceSet(CultureInfo.CurrentCulture, true, true);
            IEnumerable<DictionaryEntry> dics = from DictionaryEntry s in rs
                                                select s;
            if (dics == null)
                return null;
            // Keys are compared ignoring case, so images/logo.png matches Images/Logo.png. The
            // first match wins, and a value that is not a Stream yields null.
            IEnumerable<object> q = from p in dics
                                    where p.Key.ToString().Equals(dicEntryKeyName, StringComparison.CurrentCultureIgnoreCase)
                                    select p.Value;

            return q.FirstOrDefault() as Stream;
        }


        public static ImageSource ConvertDictionaryEntryToImageSource(string dicEntryKeyName, System.Reflection.Assembly asmb)
        {
            // Returns null when the key is missing, because GetImageFromStream maps a null stream
            // to null.
            Stream dicStream = DPApplication.GetDictionaryEntryStream(dicEntryKeyName, asmb);
            return DPApplication.GetImageFromStream(dicStream);

        }
        /// <summary>
        /// 根据流得到ImageSource
        /// </summary>
        public static ImageSource GetImageFromStream(Stream strm)
        {
            if (strm != null)
            {
                ImageSource src;
                // ImageSourceConverter decodes whatever image format the stream holds; data it
                // cannot decode makes ConvertFrom throw, and that is not caught here.
                ImageSourceConverter ic = new ImageSourceConverter();
                src = (ImageSource)ic.ConvertFrom(strm);
                return src;
            }
            return null;

        }
        public static ImageBrush ConvertDictionaryEntryToImageBrush(string dicEntryKeyName, System.Reflection.Assembly asmb)
        {
            ImageSource src = ConvertDictionaryEntryToImageSource(dicEntryKeyName, asmb);
            if (src != null)
            {
                ImageBrush brsh = new ImageBrush();
                brsh.ImageSource = src;
                return brsh;
            }
            return null;

        }
        public static void AddResourceToApp(Application app, string xamlResource)
        {
            // Looks for a merged dictionary whose Source string equals xamlResource exactly, so
            // repeated calls with the same string add it once; a different spelling of the same
            // path counts as new.
            bool found = false;
            foreach (ResourceDictionary mergeDict in app.Resources.MergedDictionaries)
            {
                if (mergeDict.Source != null && mergeDict.Source.ToString() == xamlResource)
                {
                    found = true;
                    break;
                }
            }
            // The braces after the return form a plain block, reached only when no match was
            // found.
            if (found) { return; }
            {
                ResourceDictionary dict = new ResourceDictionary();
                // The relative URI is resolved against the application, and setting Source loads
                // the XAML at once; a bad path throws here, before anything is added.
                dict.Source = new Uri(xamlResource, UriKind.Relative);
                app.Resources.MergedDictionaries.Add(dict);
            }
        }
        #endregion

        #region 获取ListBox中某个ListBoxItem对应的Rect,返回的是绝对坐标(CurrentFrame下的默认坐标)

        public static ListBoxItem GetSelectedListBoxItem(System.Windows.Controls.ListBox lst)
        {
            // Null when nothing is selected.
            if (lst.SelectedItem == null)
            {
                return null;
            }

            // Containers may not exist yet, for example before the list has been laid out; in that
            // case null is returned without asking the generator.
            if (lst.ItemContainerGenerator.Status != GeneratorStatus.ContainersGenerated)
            {
                return null;
            }
            // With UI virtualization, ContainerFromItem can still return null when the selected
            // item is scrolled out of view.
            return lst.ItemContainerGenerator.ContainerFromItem(lst.SelectedItem) as ListBoxItem;

        }
        public static Rect GetListBoxItemScreenRect(ListBoxItem lstItem)
        {
            // The item's top-left corner in screen coordinates is combined with its ActualWidth
            // and ActualHeight; PointToScreen needs the item to be connected to a presentation
            // source.
            Point pScreen = lstItem.PointToScreen(new Point(0, 0));
            return new Rect(pScreen.X, pScreen.Y, lstItem.ActualWidth, lstItem.ActualHeight);
        }
        public static Rect GetListBoxItemRect(ListBoxItem lstItem, Visual relativeTo)
        {
            // Converting to screen coordinates and back into relativeTo gives the corner in
            // relativeTo's space even when the two elements share no ancestor path; relativeTo
            // must also be connected to a presentation source.
            Point pScreen = lstItem.PointToScreen(new Point(0, 0));
            pScreen = relativeTo.PointFromScreen(pScreen);
            return new Rect(pScreen.X, pScreen.Y, lstItem.ActualWidth, lstItem.ActualHeight);

        }
        #endregion

        #region 属性复制相关


        /// <summary>
        /// The properties of the from is assigned to the otherobject specified.  
        /// Please notice that if this method is invoked two time successively,
        /// the second copying will be omitted since there is no changes needed
        /// as the properties being the same as fromObject.
        /// </summary>
        /// <param name="fromObject">Specified object</param>
        /// <param name="toObject">Destination object</param>
        public static void CopyPropertyValues(object fromObject, object toObject)
        {
            // Unlike CopyIncludePropertyValues, which returns silently, this throws on a null
            // argument.
            if (fromObject == null) 
                throw new ArgumentNullException("from", "The object you are copying from cannot be null");

            if (toObject == null) 
                throw new ArgumentNullException("to", "The object you are copying to cannot be null");

            // Copying an object onto itself does nothing.
            if (object.ReferenceEquals(fromObject,toObject))
                return ;
            Type fromType = fromObject.GetType();
            Type toType = toObject.GetType();
            // Types are compared by full name; a difference turns on the extra exclusion of
            // template and style names.
            bool isDifferentType = fromType.FullName != toType.FullName;
            PropertyInfo[] properties = fromType.GetProperties(flags);
            string filedName;
            foreach (PropertyInfo sourcePropertyInfo in properties)
            {
                filedName = sourcePropertyInfo.Name;
                // A name the target type lacks, a source that cannot be read or a target that
                // cannot be written is skipped.
                if (toType.GetProperty(filedName) == null) continue;
                if (!sourcePropertyInfo.CanRead) continue;
                PropertyInfo destinctPropertyInfo = toType.GetProperty(sourcePropertyInfo.Name);
                if (destinctPropertyInfo == null) continue;
                if (!destinctPropertyInfo.CanWrite) continue;
                if (excludePropertyNames.Contains(sourcePropertyInfo.Name))
                {
                    continue;
                }
                if (isDifferentType && excludePropertyNamesWhenDifferentType.Contains(sourcePropertyInfo.Name))
                {
                    continue;
                }
               
               

                // The target property's type must accept the source's type: an object-typed target
                // takes a Brush, but a Brush-typed target does not take an object.
                if (destinctPropertyInfo.PropertyType.IsAssignableFrom(sourcePropertyInfo.PropertyType))
                {
                    object sourcePropertyValue = sourcePropertyInfo.GetValue(fromObject, null);
                    // Both current values are read so that equal values are not set again; Equals
                    // on a reference type without an override compares identity, so a distinct but
                    // identical object is still assigned.
                    object destinctPropertyValue = toType.GetProperty(filedName).GetValue(toObject, null);
                    if (sourcePropertyValue != null)
                    {
                        if (!sourcePropertyValue.Equals(destinctPropertyValue))
                        {
                            destinctPropertyInfo.SetValue(toObject, sourcePropertyValue, null);
                        }
                    }
                    else if (destinctPropertyValue != null)
                    {
                        destinctPropertyInfo.SetValue(toObject, null, null);
                    }

                }
            }
            // Attached layout properties are not CLR properties of the element, so the reflection
            // loop never sees them; for any pair of UIElements the Canvas offsets and Grid
            // placement are copied here.
            UIElement sourceUIelement = fromObject as UIElement;
            UIElement destUIelement = toObject as UIElement;
            if (sourceUIelement != null && destUIelement != null)
            {
                Canvas.SetLeft(destUIelement, Canvas.GetLeft(sourceUIelement));
                Canvas.SetTop(destUIelement, Canvas.GetTop(sourceUIelement));
                Canvas.SetRight(destUIelement, Canvas.GetRight(sourceUIelement));
                Canvas.SetBottom(destUIelement, Canvas.GetBottom(sourceUIelement));

                Grid.SetRow(destUIelement, Grid.GetRow(sourceUIelement));
                Grid.SetColumn(destUIelement, Grid.GetColumn(sourceUIelement));
                Grid.SetRowSpan(destUIelement, Grid.GetRowSpan(sourceUIelement));
                Grid.SetColumnSpan(destUIelement, Grid.GetColumnSpan(sourceUIelement));
            }

        }

        /// <summary>
        /// Copy Include Property
        /// </summary>
        /// <param name="fromObject">原始对象</param>
        /// <param name="toObject">目标对象</param>
        /// <param name="includePropertyNameList">copy属性名字数组</param>
        public static void CopyIncludePropertyValues(object fromObject, object toObject, List<string>includePropertyNameList)
        {
            // A null argument, or the same object on both sides, returns without copying and
            // without an exception.
            if (CheckCopyObjs(fromObject, toObject))
                return;
           
            Type fromType = fromObject.GetType();
            Type toType = toObject.GetType();
            bool isDifferentType = fromType.FullName != toType.FullName;

            // Used below only to confirm that a named property is one of the public instance
            // properties that flags selects.
            PropertyInfo[] properties = fromType.GetProperties(flags);
            PropertyInfo sourcePropertyInfo;
            PropertyInfo destinctPropertyInfo;

            foreach (string filedName in includePropertyNameList)
            {
                // The property is looked up on the source type and must be one of its public
                // properties. Names the source type lacks are skipped.
                sourcePropertyInfo = fromType.GetProperty(filedName);
                if (sourcePropertyInfo==null||!properties.Contains(sourcePropertyInfo))
                    continue;

                destinctPropertyInfo = toType.GetProperty(sourcePropertyInfo.Name);
                
                // JudgeIfDealWithProp returns true to skip a property; false means a readable
                // source, a writable target, assignable types and no exclusion.
                if (!JudgeIfDealWithProp(ref toType, filedName, sourcePropertyInfo, destinctPropertyInfo, isDifferentType))
                {  
                    object sourcePropertyValue = sourcePropertyInfo.GetValue(fromObject, null);
                    object destinctPropertyValue = destinctPropertyInfo.GetValue(toObject, null);
                    if (sourcePropertyValue != null)
                    {
                        if (!sourcePropertyValue.Equals(destinctPropertyValue))
                        {
                            // A value that is a UIElement is left out, so one element is not
                            // shared between source and target; null and all other values are
                            // copied.
                            UIElement sourceUI = sourcePropertyValue as UIElement;
                            if (sourceUI == null)
                            {
                                destinctPropertyInfo.SetValue(toObject, sourcePropertyValue, null);
                            }
                        }
                    }
                    else if (destinctPropertyValue != null)
                    {
                        destinctPropertyInfo.SetValue(toObject, null, null);
                    }
                }
            }
        }

        /// <summary>
        /// Copy Same Property
        /// </summary>
        /// <param name="fromObject">原始对象</param>
        /// <param name="toObject">目标对象</param>
        /// <param name="excludePropertyNameList">排除的属性名字数组</param>
        public static void CopySamePropertyValues(object fromObject, object toObject, List<string>excludePropertyNameList)
        {
        // Throws on null like CopyPropertyValues, rather than returning quietly like
        // CopyIncludePropertyValues.
        if (fromObject == null)
                throw new ArgumentNullException("from", "The object you are copying from cannot be null");

            if (toObject == null)
                throw new ArgumentNullException("to", "The object you are copying to cannot be null");

            if (object.ReferenceEquals(fromObject, toObject))
                return;
            Type fromType = fromObject.GetType();
            Type toType = toObject.GetType();
            bool isDifferentType = fromType.FullName != toType.FullName;
           
            PropertyInfo[] properties = fromType.GetProperties(flags);
            string filedName;
            foreach (PropertyInfo sourcePropertyInfo in properties)
            {
                filedName = sourcePropertyInfo.Name;
               
                // The target lookup runs before the null check below, so a missing property yields
                // null here and is skipped a few lines further on.
                PropertyInfo destinctPropertyInfo = toType.GetProperty(sourcePropertyInfo.Name);
                if (toType.GetProperty(filedName) == null) continue;
                if (!sourcePropertyInfo.CanRead) continue;
                
                if (destinctPropertyInfo == null) continue;
                if (!destinctPropertyInfo.CanWrite) continue;
                if (excludePropertyNames.Contains(sourcePropertyInfo.Name))
                {
                    continue;
                }
                if (isDifferentType && excludePropertyNamesWhenDifferentType.Contains(sourcePropertyInfo.Name))
                {
                    continue;
                }
               
               

                // The caller's exclusions are checked only after the type test, but the effect is
                // the same: listed names are never copied.
                if (destinctPropertyInfo.PropertyType.IsAssignableFrom(sourcePropertyInfo.PropertyType))
                {
                    // if the exclude name list exists and the current name is contained in the list,the current name will be skipped
                     //    如果排除名称列表存在，并且当前列表包含当前名称，则跳过当前名称
                    if (excludePropertyNameList != null && excludePropertyNameList.Contains(sourcePropertyInfo.Name))
                        continue;

                    object sourcePropertyValue = sourcePropertyInfo.GetValue(fromObject, null);
                    object destinctPropertyValue = toType.GetProperty(filedName).GetValue(toObject, null);
                    if (sourcePropertyValue != null)
                    {
                        if (!sourcePropertyValue.Equals(destinctPropertyValue))
                        {
                            // As in CopyIncludePropertyValues, UIElement values are not copied.
                            UIElement sourceUI = sourcePropertyValue as UIElement;
                            if (sourceUI == null)
                            {
                                destinctPropertyInfo.SetValue(toObject, sourcePropertyValue, null);
                            }
                        }
                    }
                    else if (destinctPropertyValue != null)
                    {
                        destinctPropertyInfo.SetValue(toObject, null, null);
                    }

                }
            }
        }

        /// <summary>
        /// 复制定义在Class中的、对话框（导入、导出）的属性。
        /// </summary>
        /// <param name="fromObject"></param>
        /// <param name="toObject"></param>
        public static void CopyFilterPropertyValues(object fromObject, object toObject)
        {
            List<string> classAttrributeList = new List<string>();
            // Reads the ClassInfoAttribute declared directly on the source type, without searching
            // inherited attributes, and copies the names in the first one's DispAttribute list;
            // the source type must carry at least one such attribute.
            ClassInfoAttribute[] atts = fromObject.GetType().GetCustomAttributes(typeof(ClassInfoAttribute), false) as ClassInfoAttribute[];
            for (int i = 0; i < atts[0].DispAttribute.Count; i++)
            {
                classAttrributeList.Add(atts[0].DispAttribute[i]);
            }
            CopyPropertys(fromObject, toObject, classAttrributeList);
        }

        #region 处理复制属性的工具

        private static void CopyPropertys(object fromObject, object toObject, List<string> ClassAttrributeList)
        {

            // Returns quietly for a null argument or a self-copy.
            if (CheckCopyObjs(fromObject, toObject))
                return;

            Type fromType = fromObject.GetType();
            Type toType = toObject.GetType();
            bool isDifferentType = fromType.FullName != toType.FullName;
            PropertyInfo sourcePropertyInfo;
            PropertyInfo destinctPropertyInfo;
            foreach (string filedName in ClassAttrributeList)
            {
                // The same name is looked up on both types, and JudgeIfDealWithProp then decides
                // whether it may be copied.
                sourcePropertyInfo = fromType.GetProperty(filedName);
                destinctPropertyInfo = toType.GetProperty(filedName);
                if (!JudgeIfDealWithProp(ref toType, filedName, sourcePropertyInfo, destinctPropertyInfo, isDifferentType))
                {
                    // Only non-null source values are written, and without comparing them to the
                    // target's value; a null source leaves the target unchanged, unlike the other
                    // copiers, which clear it.
                    object originalValue = sourcePropertyInfo.GetValue(fromObject, null);
                    if (originalValue != null)
                    {
                        SetObjectValue(toObject, destinctPropertyInfo, originalValue);
                    }
                }
            }

        }

        /// <summary>
        /// The single place where CopyPropertys writes a value.
        /// </summary>
        private static void SetObjectValue(object toObject, PropertyInfo destinctPropertyInfo, object originalValue)
        {
            destinctPropertyInfo.SetValue(toObject, originalValue, null);
        }

        /// <summary>
        /// Returns true when the property must be skipped and false when it can be copied. It
        /// checks in order: the target has the name, the source can be read, the target can be
        /// written, the name is not excluded, the name is not excluded for differing types, and the
        /// types are assignable. toType is passed by ref but never reassigned.
        /// </summary>
        private static bool JudgeIfDealWithProp(ref Type toType, string originalPropertyName, PropertyInfo originalPropertyInfo, PropertyInfo destinctPropertyInfo, bool isDifferentType)
        {
            //有相同名称的属性
            if (toType.GetProperty(originalPropertyName) == null)
                return true;

            //可读取
            if (!originalPropertyInfo.CanRead)
                return true;

            //可设置
            if (destinctPropertyInfo == null || !destinctPropertyInfo.CanWrite)
                return true;

            //排除的属性
            if (excludePropertyNames.Contains(originalPropertyInfo.Name))
                return true;

            //类型不同，又排除时
            if (isDifferentType && excludePropertyNamesWhenDifferentType.Contains(originalPropertyInfo.Name))
                return true;

            //属性类型兼容
            if (!destinctPropertyInfo.PropertyType.IsAssignableFrom(originalPropertyInfo.PropertyType))
                return true;

            return false;
        }

        /// <summary>
        /// True means there is nothing to copy: either argument is null, or both are the same
        /// object.
        /// </summary>
        private static bool CheckCopyObjs(object fromObject, object toObject)
        {
            return (fromObject == null
                || toObject == null
                || object.ReferenceEquals(fromObject, toObject));
        }

        #endregion

        #endregion

        #region 流的处理
        public static void Pump(Stream input, Stream output)
        {
            int count;
            // Copies from input's current position to its end in 4096-byte chunks. Neither stream
            // is flushed, closed or rewound, so a caller that has just written input must reset
            // its Position first.
            byte[] buffers = new byte[4096];
            // Read returns 0 only at the end of the stream, so a short read does not end the loop.
            while ((count = input.Read(buffers, 0, buffers.Length)) != 0)
            {
                output.Write(buffers, 0, count);
            }
        }
        #endregion

        #region 返回Report生成时的默认文件夹

        public static string GetDefaultReportDirection()
        {
            string path;
            if (ApplicationType == DPApplicationType.DPPlusDeskTop)
                path = System.Windows.Forms.Application.StartupPath;
            else
                path = System.Environment.GetEnvironmentVariable("TEMP");

            // The folder is created if absent and returned with a trailing backslash, so callers
            // can append a file name directly; a startup path of C:\App gives C:\App\Reports\.
            string direction = path + @"\Reports\";
            if (!Directory.Exists(direction))
            {
                Directory.CreateDirectory(direction);
            }
            return direction;
        }
        public static string GetDefaultTemplateDirection()
        {
            string path;
            if (ApplicationType == DPApplicationType.DPPlusDeskTop)
                path = System.Windows.Forms.Application.StartupPath;
            else
                path = System.Environment.GetEnvironmentVariable("TEMP");

            // Same construction as the reports folder, e.g. C:\App\TemplateRpts\.
            string direction = path + @"\TemplateRpts\";
            if (!Directory.Exists(direction))
            {
                Directory.CreateDirectory(direction);
            }
            return direction;
        }

        /// <summary>
        /// 得到当前系统的工作目录
        /// </summary>
        public static string CurrentDirectory
        {
            get
            {
                // Uses the folder of the assembly holding this code, which can differ from the
                // process working directory that PlaySounds, IsTimeLicOK and ReadDPLangSetting
                // rely on.
                Assembly asb = Assembly.GetExecutingAssembly();
                string directory = System.IO.Path.GetDirectoryName(asb.Location);
                return directory;
            }
        }

        /// <summary>
        /// 强制文件路径
        /// </summary>
        public static string ForceCreateDirectory(String path)
        {
            // Null or empty input returns an empty string and creates nothing; this is also where
            // the recursion ends once a root has no parent.
            if (String.IsNullOrEmpty(path))
            {
                return String.Empty;
            }

            // A path with no root, such as Output\Logs, is put under CurrentDirectory as <assembly
            // folder>\Output\Logs; a path with only a leading backslash or a drive counts as
            // rooted and is left as it is.
            string PathRoot = Path.GetPathRoot(path);
            if (String.IsNullOrEmpty(PathRoot))
            {
                path = String.Format(@"{0}\{1}", CurrentDirectory, path);
            }

            // Parents are created first by recursion; for a root such as C:\, GetDirectoryName
            // returns null, and the recursive call with null returns at the first check.
            string parentPath = Path.GetDirectoryName(path);
            if (!Directory.Exists(parentPath))
            {
                ForceCreateDirectory(parentPath);
            }

            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            // Returns the possibly rewritten absolute path, not necessarily the string passed in.
            return path;

        }
        public static string ConvertIntToColumnName(int col)
        {
            // Zero-based: 0 gives A and 25 gives Z. For 26, col1 = 1 and col2 = 0, so the result
            // is name(0) + name(0) = AA; for 702, col1 = 27 and col2 = 0, giving name(26) + A =
            // AAA. col is expected not to be negative.
            int col1 = col / 26;
            int col2 = col % 26;
            if (col1 == 0)
            {
                char lttmp = 'A';
                // Reached only for 0 to 25, so the sum stays within A to Z.
                return ((char)(col + lttmp)).ToString();
            }
            // Subtracting 1 turns the quotient into the zero-based index of the leading letters,
            // e.g. 51 gives col1 = 1, so name(0) + name(25) = AZ.
            return ConvertIntToColumnName(col1 - 1) + ConvertIntToColumnName(col2);
        }

        public static int ConvertColumnNameToInt(string colName)
        {
            int result = 0;

            for (int i = 0; i < colName.Length; i++)
            {

                char ch = colName[i];

                if (ch >= 'a' && ch <= 'z')
                {
                    // The inverse of ConvertIntToColumnName: letters count from 1 and the sum
                    // from 0, so AA gives 1 * 26 + 1 - 1 = 26. Characters that are not letters
                    // are ignored.
                    result = result * 26 + ch - 'a' + 1;
                }

                else if (ch >= 'A' && ch <= 'Z')
                {
                    result = result * 26 + ch - 'A' + 1;
                }
            }

            // Subtracting 1 makes the result zero-based, so A gives 0 and ZZ gives 702 - 1 = 701;
            // an empty string gives -1.
            return result - 1;
        }
        #endregion
        public static void DoEvents()
        {
            // Runs a nested message loop so that dispatcher work queued ahead of the
            // Background-priority ExitFrame callback is processed before this returns.
            DispatcherFrame nestedFrame = new DispatcherFrame();

            DispatcherOperation exitOperation =
                Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, exitFrameCallback, nestedFrame);

            // PushFrame blocks until the frame's Continue becomes false, and it must be called on
            // the dispatcher's own thread.
            Dispatcher.PushFrame(nestedFrame);
            // If the frame wasn't continued by our callback, then
            // exitOperation hasn't completed.  We'll abort it now, which
            // is safe because its work (setting Frame.Continue to false)
            // isn't necessary anymore anyway.
            if (exitOperation.Status != DispatcherOperationStatus.Completed)
            {
                exitOperation.Abort();
            }
        }
        private static object ExitFrame(object state)
        {
            DispatcherFrame frame = state as DispatcherFrame;
            // Setting Continue to false ends the nested PushFrame loop in DoEvents.
            frame.Continue = false;
            return null;
        }

        /// <summary>
        /// 字符串转换枚举
        /// </summary>
        /// <param name="strCadView"></param>
        public static ShowCadViewMode StringToCadViewMode(string strCadView)
        {
            // Accepts either the sign notation, such as X+, or the enum member name, both compared
            // ignoring case under the current culture; null or any other text falls through to
            // Default.
            if (String.Equals(strCadView, "X+", StringComparison.CurrentCultureIgnoreCase)
                || String.Equals(strCadView, ShowCadViewMode.XPlus.ToString(), StringComparison.CurrentCultureIgnoreCase))
            {
                return ShowCadViewMode.XPlus;
            }

            if (String.Equals(strCadView, "X-", StringComparison.CurrentCultureIgnoreCase)
                || String.Equals(strCadView, ShowCadViewMode.XMinus.ToString(), StringComparison.CurrentCultureIgnoreCase))
            {
                return ShowCadViewMode.XMinus;
            }

            if (String.Equals(strCadView, "Y+", StringComparison.CurrentCultureIgnoreCase)
                || String.Equals(strCadView, ShowCadViewMode.YPlus.ToString(), StringComparison.CurrentCultureIgnoreCase))
            {
                return ShowCadViewMode.YPlus;
            }

            if (String.Equals(strCadView, "Y-", StringComparison.CurrentCultureIgnoreCase)
                || String.Equals(strCadView, ShowCadViewMode.YMinus.ToString(), StringComparison.CurrentCultureIgnoreCase))
            {
                return ShowCadViewMode.YMinus;
            }

            if (String.Equals(strCadView, "Z-", StringComparison.CurrentCultureIgnoreCase)
                || String.Equals(strCadView, ShowCadViewMode.ZMinus.ToString(), StringComparison.CurrentCultureIgnoreCase))
            {
                return ShowCadViewMode.ZMinus;
            }

            if (String.Equals(strCadView, "Z+", StringComparison.CurrentCultureIgnoreCase)
                || String.Equals(strCadView, ShowCadViewMode.ZPlus.ToString(), StringComparison.CurrentCultureIgnoreCase))
            {
                return ShowCadViewMode.ZPlus;
            }

            // Customized has no short form and matches only by its member name.
            if (String.Equals(strCadView, ShowCadViewMode.Customized.ToString(), StringComparison.CurrentCultureIgnoreCase))
            {
                return ShowCadViewMode.Customized;
            }

            return ShowCadViewMode.Default;
        }

        /// <summary>
        /// 字符串转换枚举
        /// </summary>
        /// <param name="pos"></param>
        public static RectPointPos StringToRectPointPos(String pos)
        {
            // Matches enum member names only, ignoring case. Unmatched or null input also yields
            // LeftTop, so it cannot be told apart from a real LeftTop.
            if (string.Equals(pos, RectPointPos.LeftTop.ToString(), StringComparison.CurrentCultureIgnoreCase))
                return RectPointPos.LeftTop;

            if (string.Equals(pos, RectPointPos.TopMiddle.ToString(), StringComparison.CurrentCultureIgnoreCase))
                return RectPointPos.TopMiddle;

            if (string.Equals(pos, RectPointPos.TopRight.ToString(), StringComparison.CurrentCultureIgnoreCase))
                return RectPointPos.TopRight;

            if (string.Equals(pos, RectPointPos.RightMiddle.ToString(), StringComparison.CurrentCultureIgnoreCase))
                return RectPointPos.RightMiddle;

            if (string.Equals(pos, RectPointPos.RightBottom.ToString(), StringComparison.CurrentCultureIgnoreCase))
                return RectPointPos.RightBottom;

            if (string.Equals(pos, RectPointPos.BottomMiddle.ToString(), StringComparison.CurrentCultureIgnoreCase))
                return RectPointPos.BottomMiddle;

            if (string.Equals(pos, RectPointPos.LeftBottom.ToString(), StringComparison.CurrentCultureIgnoreCase))
                return RectPointPos.LeftBottom;

            if (string.Equals(pos, RectPointPos.LeftMiddle.ToString(), StringComparison.CurrentCultureIgnoreCase))
                return RectPointPos.LeftMiddle;

            return RectPointPos.LeftTop;
        }


        /// <summary>
        /// 从Application.Current.Resources取得应用程序资源
        /// </summary>
        public static string GetAppResource(string key)
        {
            string retValue = string.Empty;
            try
            {
                //为了不经常抛出异常，写的代码异味较浓。
                if (((Application.Current == null) || !Application.Current.Resources.Contains(key)))
                    return retValue;

                // The lookup runs only for keys the application dictionary reports as present, and
                // a null resource leaves the empty default.
                object tmpValue = Application.Current.FindResource(key);
                if (tmpValue != null)
                    retValue = tmpValue.ToString();
            }
            catch (Exception e)
            {
                // On failure the exception message is returned in place of the resource text, so
                // callers such as ExitProduct would show that message as the caption or body.
                retValue = e.Message;
            }

            return retValue;
        }

        #region 测量字符串的宽度信息相关
        public static bool IsDoubleValue(String s)
        {
            double value;
            // Parses with the current culture and default number styles, so whether 1,5 or 1.5 is
            // accepted depends on the locale; the parsed value is discarded.
            return double.TryParse(s, out value);
        }

        /// <summary>
        /// 是否为整数
        /// </summary>
        /// <param name="s"></param>
        public static bool IsIntValue(String s)
        {
            int value;
            // Values outside the Int32 range return false.
            return int.TryParse(s, out value);
        }

        #endregion




        #region Prop
        public static int GetProp(int ModuleName, ref Single notused, ref int ModuleData)
        {
            // Once IsTimeLicOK has succeeded, every module number answers as present with
            // ModuleData set to 10, and the native library is not called.
            if (!IsNotTimeDemoMode)
            {
                ModuleData = 10;
                return 1;
            }
            // IntPtr.Size is 8 in a 64-bit process, which selects the 64-bit exports.
            if (IntPtr.Size == 8)
            {
                return GetProp64(ModuleName, ref notused, ref ModuleData);
            }
            return GetProp32(ModuleName, ref notused, ref ModuleData);
        }

        /// <summary>
        /// 锁检查
        /// </summary>
        public static int Prop()
        {
            // Same bitness choice as GetProp, but with no time-demo shortcut.
            if (IntPtr.Size == 8)
            {
                return Prop64();
            }
            return Prop32();
        }

        /// <summary>
        /// Same bitness choice; GetLockInfo is its caller here.
        /// </summary>
        public static int vv(ref  Int64 sysid, ref  Int64 data, ref  Int16 guard)
        {
            if (IntPtr.Size == 8)
            {
                return vv64(ref sysid, ref data, ref guard);

            }
            return vv32(ref sysid, ref data, ref guard);
        }

        /// <summary>
        /// 不正常退出时间锁
        /// </summary>
        public static bool IsTimeLicOK()
        {
            // Any exception while reading the file or starting the timer returns false before any
            // address lookup.
            string strEncoded = string.Empty;
            try
            {
                    //读取时间锁文件
                    strEncoded = CodedHelper.ReadBinaryFile(Environment.CurrentDirectory + @"\WilcoxTime.Lic");
                    //设定定时器
                    timer.Tick += new EventHandler(timer_Tick);
                    // Once started, the timer shuts the application down after 60 minutes through
                    // timer_Tick. It starts as soon as the file has been read, before the
                    // decryption below decides the result.
                    timer.Interval = TimeSpan.FromMinutes(60);
                    timer.Start();

            }
            catch (Exception)
            {
                return false;
            }
            // Each local address is tried in turn: a key obtained through CodedHelper.GetSKey
            // decrypts the file contents, and the loop stops at the first non-empty result.
            IPAddress[] addressList = Dns.GetHostEntry(Dns.GetHostName()).AddressList;

             IP ip = new IP();
             for (int i = 0; i < addressList.Length; i++)
             {

                 ip.IpAddress = addressList[i].ToString();
                 ip.GetMacAddress();
                 string key = CodedHelper.GetSKey(ip.MacAddress);


                 strTimeLicenseWhole = CodedHelper.Decrypt(strEncoded, key);
                 if (strTimeLicenseWhole != string.Empty)
                     break;
             }
             // If no address yields text, time-demo mode stays off. Success flips
             // IsNotTimeDemoMode, which changes GetProp, IsDP and IsC from then on.
             if (strTimeLicenseWhole == string.Empty)
                 return false;
             IsNotTimeDemoMode = false;
             return true;

        }

        /// <summary>
        /// Shared by every IsTimeLicOK call; each successful file read adds another Tick handler
        /// and calls Start again.
        /// </summary>
        static DispatcherTimer timer = new DispatcherTimer();
        static void timer_Tick(object sender, EventArgs e)
        {
            // Shuts down the current application on the first tick; Application.Current must not
            // be null at that point.
            Application.Current.Shutdown();
        }

        public static bool IsPropOk
        {
            get
            {
                // A browser host counts as licensed without any file or native check.
                if (IsBrowserApplication)
                {
                    return true;
                }
                try
                {
                    // The time license is tried first, so its file read and timer start happen on
                    // every read of this property; only when it fails is the device queried, where
                    // 0 means present.
                    if (IsTimeLicOK())
                        return true;
                    if (DPApplication.Prop() == 0)
                    {
                        return true;
                    }
                    return false;
                }
                catch (Exception e)
                {
                    // Exceptions from the native calls, e.g. a library that cannot be loaded, are
                    // handed to ExceptionHandler.ThrowException, and the property reports false if
                    // that returns.
                    ExceptionHandler.ThrowException(e);
                    return false;
                }
            }
        }

        /// <summary>
        /// 获取能超过的监测点数目
        /// </summary>
        public static int MaxProp
        {
            get
            {
                if (IsBrowserApplication)
                {
                    // int.MaxValue in a browser host means no limit applies there.
                    return int.MaxValue;
                }
                if (IsPropOk)
                {
                    float notused = 0;
                    int ModuleData = 0;

                    // This call with 4 comes before the real query, as in IsDP, IsC, IsRD, IsHE
                    // and GetLockInfo; its return value is ignored.
                    GetProp(4, ref notused, ref ModuleData);

                    // A positive return means the module answered and ModuleData holds the limit;
                    // otherwise, or without a license, the limit is 0. In time-demo mode GetProp
                    // makes it 10.
                    int retRes = GetProp(120, ref notused, ref ModuleData);
                    if (retRes > 0)
                    {
                        return ModuleData;
                    }
                }
                return 0;
            }
        }

        public static bool IsDP
        {
            get
            {
                    bool boolRes = false;
                    // Order of checks: browser host, then time-demo mode, then the device; the
                    // first two answer true without querying module 121.
                    if (IsBrowserApplication)
                    {
                        return true;
                    }

                    //时间锁
                    if (!IsNotTimeDemoMode)
                    {
                        return true;
                    }

                    //真实锁
                    if (IsPropOk)
                    {
                        float notused = 0;
                        int ModuleData = 0;

                        GetProp(4, ref notused, ref ModuleData);

                        // Only the sign of the return matters here; ModuleData is not read.
                        int retRes = GetProp(121, ref notused, ref ModuleData);
                        if (retRes > 0)
                        {
                            boolRes = true;
                        }
                    }
                    return boolRes;

            }
        }

        /// <summary>
        /// 是否有C模块
        /// </summary>
        public static bool IsC
        {
            get
            {
                bool boolRes = false;
                if (IsBrowserApplication)
                {
                    return true;
                }
                //时间锁
                if (!IsNotTimeDemoMode)
                {
                    return true;
                }

                //真正有锁
                if (IsPropOk)
                {
                    float notused = 0;
                    int ModuleData = 0;

                    GetProp(4, ref notused, ref ModuleData);
                    // Module 122 decides; as in IsDP, only a positive return counts.
                    int retRes = GetProp(122, ref notused, ref ModuleData);

                    if (retRes > 0)
                    {
                        boolRes = true;
                    }
                }
                return boolRes;
            }
        }

        /// <summary>
        /// 是否license超期
        /// </summary>
        public static bool IsE
        {
            get
            {
                // True means expired or not verifiable: it stays true in a browser host and when
                // IsPropOk is false, and CheckDPHasp and CheckRDHasp treat true as expired.
                bool res = true;
                if (!IsBrowserApplication)
                {
                    if (IsPropOk)
                    {
                        //时间锁
                        if (!IsNotTimeDemoMode)
                        {
                            // In time-demo mode IsFE decides: an end date still in the future
                            // makes this false.
                            if (IsFE())
                            {
                                return false;
                            }
                            return true;
                        }


                        //真正的Hasp锁
                        if (!IsHE())
                        {
                            // IsHE returns false when the build date comes before the device's end
                            // date, which means not expired here.
                            return false;
                        }
                            return true;
                    }
                }
                
                return res;
            }
        }

        private static bool IsFE()
        {
            DateTime dtEnd = DateTime.Now;
            DateTime dtSelend = DateTime.Now;
            // The second date decoded from strTimeLicenseWhole is the one compared with the
            // current time; a date already passed returns false.
            CodedHelper.Decoded(strTimeLicenseWhole, out dtEnd,out dtSelend);
            //过期显示
            if (dtSelend.CompareTo(DateTime.Now) < 0)
            {
                return false;
            }
            return true;
        }
        private static bool IsHE()
        {
            float notused = 0;
            int ModuleData = 0;

            GetProp(4, ref notused, ref ModuleData);
            int retRes = GetProp(119, ref notused, ref ModuleData);
            if (retRes > 0)
            {
                // ModuleData packs the date: bits 9 to 14 hold years since 2009, bits 5 to 8 the
                // month and bits 0 to 4 the day. For example, 5 << 9 | 3 << 5 | 14 = 2670 decodes
                // to 2014-03-14.
                int nYear = ((ModuleData >> 9) & 0x3F) + 2009;
                int nMonth = (ModuleData >> 5) & 0x0F;
                int nDay = ModuleData & 0x1F;
                // The assembly build date, not the current date, is compared, so a build made
                // before the end date counts as valid at any later time. When module 119 does not
                // answer, true is returned.
                DateTime appDate = DPAssemblyInfo.GetObj().AssemblyBuildDate(false);
                DateTime endDate = new DateTime(nYear, nMonth, nDay);

                //过期显示
                if (appDate.CompareTo(endDate) < 0)
                {
                    return false;
                }
            }
            return true;

        }
        /// <summary>
        /// 是否为Report Designer
        /// </summary>
        public static bool IsRD
        {
            get
            {
                // Unlike IsDP and IsC there is no early return for time-demo mode, but GetProp
                // then returns 1 for module 123, so the result is true whenever IsPropOk holds.
                bool boolRes = false;
                if (IsBrowserApplication)
                {
                    return true;
                }
                //真正Hasp锁
                if (IsPropOk)
                {
                    float notused = 0;
                    int ModuleData = 0;

                    GetProp(4, ref notused, ref ModuleData);
                    int retRes = GetProp(123, ref notused, ref ModuleData);

                    if (retRes > 0)
                    {
                        boolRes = true;
                    }
                }
                return boolRes;
            }
        }


        public static bool GetLockInfo(ref string info)
        {
            bool bCanShow = false;
            Int64 SID = 0;
            Int64 DATA = 0;
            Int16 GUARD = 0;
            // vv fills SID; a non-positive return shows dashes in place of the number.
            int nRet = vv(ref SID, ref DATA, ref GUARD);
            string strSID;
            string strDate = string.Empty;
            string strDemoNo = string.Empty;
            int nExprieDay = 0;
            bool bDemo = false;
            if (nRet > 0)
            {
                strSID = SID.ToString();
            }
            else
            {
                strSID = "------";
            }

            float notused = 0;
            int ModuleData = 0;

            GetProp(4, ref notused, ref ModuleData);

            // 是否是Demo锁
            int retRes = GetProp(34, ref notused, ref ModuleData);
            if (retRes > 0)
            {
                // The first query's ModuleData is kept as the total, and the second query's
                // ModuleData is subtracted from it, so 30 and 12 give Demo - 18 Day(s) Left.
                nExprieDay = ModuleData;
                retRes = GetProp(35, ref notused, ref ModuleData);
                if (retRes > 0)
                {
                    bDemo = true;
                    strDemoNo = string.Format("Demo - {0} Day(s) Left", nExprieDay - ModuleData);
                }
            }
            else //不是 Demo锁
            {
                // Same packed date layout as IsHE; without an answer the fixed date 1990-01-01 is
                // shown.
                retRes = GetProp(119, ref notused, ref ModuleData);
                int nYear;
                int nMonth;
                int nDay;
                if (retRes > 0)
                {
                    nYear = ((ModuleData >> 9) & 0x3F) + 2009;
                    nMonth = (ModuleData >> 5) & 0x0F;
                    nDay = ModuleData & 0x1F;
                }
                else
                {
                    nYear = 1990;
                    nMonth = 1;
                    nDay = 1;
                }
                DateTime endDate = new DateTime(nYear, nMonth, nDay);
                // ToString uses the current culture's date and time format.
                strDate = string.Format("Expiry Date - {0}", endDate.ToString());
            }

            // If the first demo query answers but the second does not, neither text was set, and
            // info ends as the SID followed by an empty bracket pair.
            if (bDemo)
            {
                info = " [" + strDemoNo + "]";
            }
            else
            {
                info = " [" + strDate + "]";
            }
            // The result reads like 123456 [Expiry Date - ...]; the return value tells the caller
            // whether the device is a demo.
            info = strSID.ToString() + info;
            return bDemo;
        }

        /// <summary>
        /// 返回模块的相关信息
        /// </summary>
        public static List<string> GetModuleInfo()
        {
            List<string> moduleInfo = new List<string>();

            int ModuleData = -1;
            Single notused = 0;
            if (!IsPropOk)
            {
                return moduleInfo;
            }
            // Numbers 120 to 124 map to the labels below. 120 and 124 also need a positive
            // ModuleData, while the others need only a non-zero return; without a license the list
            // is empty.
            for (int i = 120; i < 125; i++)
            {
                bool bExist = GetProp(i, ref notused, ref ModuleData) != 0;
                if (bExist)
                {
                    switch (i)
                    {
                        case 120:
                            if (ModuleData > 0)
                            {
                                moduleInfo.Add("WEB REPORTER MODULE");
                            }
                            break;
                        case 121:
                            moduleInfo.Add("DATAPAGE PLUS MODULE");
                            break;
                        case 122:
                            moduleInfo.Add("DATAVIEW PLUS MODULE");
                            break;
                        case 123:
                            moduleInfo.Add("TEMPLATE BUILDER MODULE");
                            break;
                        case 124:
                            if (ModuleData > 0)
                            {
                                moduleInfo.Add("REPORT VIEWER MODULE");
                            }
                            break;
                        default:
                            break;
                    }
                }

            }
            return moduleInfo;

        }
        public static bool ExitProduct()
        {
            //播放声音
            PlaySounds(SoundsCategory.Shutdown);

            // Caption and body come from application resources, and a missing key gives an empty
            // string.
            string strCaption = GetAppResource(@"strExitProdCaption");
            string strBody = GetAppResource(@"strExitProdBody");
            MessageBoxResult result = MessageBox.Show(strBody, strCaption,
                MessageBoxButton.OKCancel,
                MessageBoxImage.Question, MessageBoxResult.Yes);

            // Only OK confirms; Cancel, or closing the box, returns false.
            if (MessageBoxResult.OK == result)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        public static bool CloseWindow()
        {
            //播放声音
            PlaySounds(SoundsCategory.Shutdown);

            // Same pattern as ExitProduct with different resource keys; only OK returns true.
            string strCaption = GetAppResource(@"strCloseWindowsCaption");
            string strBody = GetAppResource(@"strCloseWindows");
            MessageBoxResult result = MessageBox.Show(strBody, strCaption,
                MessageBoxButton.OKCancel,
                MessageBoxImage.Question, MessageBoxResult.Yes);
            if (MessageBoxResult.OK == result)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 播放声音
        /// </summary>
        /// <param name="cate"></param>
        public static void PlaySounds(SoundsCategory cate)
        {
            // The path is relative to the process working directory; a category missing from the
            // switch leaves only the folder path.
            string strPath = @"Resources\Sounds\";
            switch (cate)
            {
                case SoundsCategory.CriticalStop:
                    strPath += "Criticalstop.wav";
                    break;
                case SoundsCategory.Error:
                    strPath += "Error.wav";
                    break;
                case SoundsCategory.Minimize:
                    strPath += "Minimize.wav";
                    break;
                case SoundsCategory.NavigationStart:
                    strPath += "NavigationStart.wav";
                    break;
                case SoundsCategory.Restore:
                    strPath += "Restore.wav";
                    break;
                case SoundsCategory.Shutdown:
                    strPath += "Shutdown.wav";
                    break;
            }
            try
            {
                // Play starts playback without waiting for it to finish; a failure to load or play
                // is caught and only logged, so a missing sound never stops the caller.
                SoundPlayer player = new SoundPlayer(strPath);
                player.Play();
            }
            catch (Exception)
            {
                ExceptionHandler.LogErrInfo(@"Cannot find " + strPath);
            }
        }
        /// <summary>
        /// 检测DP模块是否激活
        /// </summary>
        public static void CheckDPHasp(Application app)
        {
            try
            {


                // Expiry is checked before the module, so an expired license reports expiry even
                // when the module is present; both failures are raised as exceptions only to reach
                // the shared handling in the catch.
                if (DPApplication.IsE)
                {
                    string sResult = GetAppResource("strHaspExpired");
                    throw new Exception(sResult);
                }


                if (!DPApplication.IsDP)
                {
                    string sResult = GetAppResource("strHaspDPNotAllowed");
                    throw new Exception(sResult);
                }
            }
            catch (Exception e)
            {
                // Any exception, including one from the license getters, is reported, shown and
                // followed by app.Shutdown; the method itself does not throw to its caller unless
                // the handler does.
                ExceptionHandler.ThrowException(e);
                ExceptionHandler.ShowErrorMessageBox();
                app.Shutdown();
            }
        }

        /// <summary>
        /// 检测RD模块是否激活
        /// </summary>
        public static void CheckRDHasp(Application app)
        {
            try
            {


                // Same order and handling as CheckDPHasp, with IsRD as the module check.
                if (DPApplication.IsE)
                {
                    string sResult = GetAppResource("strHaspExpired");
                    throw new Exception(sResult);
                }


                if (!DPApplication.IsRD)
                {
                    string sResult = GetAppResource("strHaspRDNotAllowed");
                    throw new Exception(sResult);
                }
            }
            catch (Exception e)
            {
                ExceptionHandler.ThrowException(e);
                ExceptionHandler.ShowErrorMessageBox();
                app.Shutdown();
            }
        }
        #endregion

        #region 设定当前程序的本地化语言
        /// <summary>
        /// 依据当前语言设置，设置当前线程的本地化语言。
        /// </summary>
        public static string SetLanguage()
        {
            // ReadLangSetting falls back to en-US only when reading the setting throws; an unknown
            // culture name makes the CultureInfo constructor throw, and that is not caught here.
            string culture = ReadLangSetting();
            //设置本地化
            CultureInfo ci = new CultureInfo(culture);
            System.Threading.Thread.CurrentThread.CurrentCulture = ci;
            System.Threading.Thread.CurrentThread.CurrentUICulture = ci;

            // The help folder name equals the culture name, e.g. en-US.
            HelpProvider.HelpFileFolder = culture;
            return culture;
        }
        #region Config读写
        /// <summary>
        /// 读Web.Config
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        public static string ReadWebConfig(string section, String key)
        {
            String val = string.Empty;
            try
            {
                // The section must be a NameValueCollection-style section such as appSettings; a
                // missing key returns null rather than an empty string.
                NameValueCollection appSettings = (NameValueCollection)WebConfigurationManager.GetSection(section);
                val = appSettings[key];
            }
            catch (Exception exp)
            {
                ExceptionHandler.ThrowException(exp);
                ExceptionHandler.ShowErrorMessageBox();
            }
            return val;
        }

        /// <summary>
        /// 写Web.Config
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <param name="val"></param>
        public static void WriteWebConfig(string section, String key, String val)
        {
            try
            {
                Configuration config = WebConfigurationManager.OpenWebConfiguration(null);
                AppSettingsSection app = (AppSettingsSection)config.GetSection(section);
                // An empty settings collection is logged and nothing is written; a key that is not
                // present throws when its Value is set, which lands in the catch.
                if(app.Settings.Count==0)
                {
                    ExceptionHandler.LogErrInfo("Cannot write the Web configuration file!");
                    return;
                }
                app.Settings[key].Value = val;
                // Save writes the whole configuration back to its file.
                config.Save();
            }
            catch (Exception exp)
            {
                ExceptionHandler.ThrowException(exp);
                ExceptionHandler.ShowErrorMessageBox();
            }
        }
        /// <summary>
        /// 读Exe.Config
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        public static string ReadExeConfig(string section, String key)
        {
            String val = string.Empty;
            try
            {
                Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                AppSettingsSection app = (AppSettingsSection)config.GetSection(section);
                // A missing key makes Settings[key] null, and reading its Value throws, so the
                // error is shown and an empty string is returned.
                val = app.Settings[key].Value;
            }
            catch (Exception exp)
            {
                ExceptionHandler.ThrowException(exp);
                ExceptionHandler.ShowErrorMessageBox();
            }
            return val;
        }

        /// <summary>
        /// 写Exe.Config
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <param name="val"></param>
        public static void WriteExeConfig(string section, String key, String val)
        {
            try
            {
                Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                AppSettingsSection app = (AppSettingsSection)config.GetSection(section);
               // The key must already exist; this updates a value and never adds one.
               app.Settings[key].Value = val;
                config.Save();
            }
            catch (Exception exp)
            {
                ExceptionHandler.ThrowException(exp);
                ExceptionHandler.ShowErrorMessageBox();
            }
        }
        public static string ReadDPLangSetting()
        {
            // en-US is returned unless the first element under appSettings has CurrentLanguage in
            // its key attribute; for example, an add element with key CurrentLanguage and value
            // de-DE gives de-DE. The file is loaded relative to the working directory.
            string var = "en-US";
            var colln =
                from c in XElement.Load(@"DPDeskTop.exe.Config").Elements("appSettings") select c;

            if (colln != null)
            {
                List<XAttribute> atts = (from ele in colln.Elements()
                                         select ele.Attribute("key")).ToList();
                if (atts.Count > 0)
                {
                    string fTmp = atts[0].Value.ToString();
                    if (fTmp == "CurrentLanguage")
                    {
                        // The value is taken from whichever attribute follows key, so what matters
                        // is the attribute order, not the attribute's name.
                        var = atts[0].NextAttribute.Value.ToString();
                    }
                }
            }
            return var;

        }
        #endregion
       
        /// <summary>
        /// 读设置
        /// </summary>
        public static string ReadLangSetting()
        {
            string var = string.Empty;
            try
            {
                // DPReg.GetRegValue supplies the culture name; any exception, including ToString
                // on a null value, gives en-US.
                var = DPReg.GetRegValue("CurrentLanguage").ToString();
            }
            catch (Exception)
            {
                var = "en-US";
            }
            return var;
        }
        #endregion
    }
}
