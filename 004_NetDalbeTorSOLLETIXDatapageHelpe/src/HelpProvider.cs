/*
 * Attaches context help to WPF elements: a Filename and an optional Keyword are set as attached
 * properties, and the Help command on any FrameworkElement opens that file through Windows Forms
 * help. The static constructor registers both properties and a class-wide command binding, so
 * nothing happens until the class is first touched, for example when XAML sets one of the attached
 * properties. On a Help request the filename and keyword are each found on the source element or
 * its nearest visual ancestor, and ShowHelpFile resolves the file under the application's startup
 * folder.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Forms;
using System.IO;

namespace Net.DalbeTor.SOLLETIX.Datapage.HelperLib 
{
    public static class HelpProvider
    {
        static HelpProvider()
        {
            // Add attached property Filename
            FilenameProperty = DependencyProperty.RegisterAttached("Filename", typeof(string),
                typeof(HelpProvider));

            // Add attached property Keyword
            KeywordProperty = DependencyProperty.RegisterAttached("Keyword", typeof(string),
                typeof(HelpProvider));

            // Add command binding for HelpProvider
            var cb = new CommandBinding(ApplicationCommands.Help,
                                        new ExecutedRoutedEventHandler(Executed),
                                        new CanExecuteRoutedEventHandler(CanExecute));
            // A class-level binding makes every FrameworkElement answer ApplicationCommands.Help
            // (F1 by default) without per-element bindings.
            CommandManager.RegisterClassCommandBinding(typeof(FrameworkElement), cb);
        }

        #region The path and name for Help File folder

        /// <summary>
        /// Subfolder of the startup path holding the help files; shared by all callers, and set to
        /// en-US by ShowHelpFile whenever it is found null or empty.
        /// </summary>
        public static string HelpFileFolder;

        #endregion

        #region Filename Dependency Property

        /// <summary>
        /// Registered without metadata, so the value does not inherit down the tree; FindFilename
        /// walks up the visual tree instead.
        /// </summary>
        public static readonly DependencyProperty FilenameProperty;

        public static string GetFilename(DependencyObject d)
        {
            return ((string)(d.GetValue(FilenameProperty)));
        }

        public static void SetFilename(DependencyObject d, string value)
        {
            d.SetValue(FilenameProperty, value);
        }

        #endregion

        #region Keyword Dependency Property

        public static readonly DependencyProperty KeywordProperty;

        public static string GetKeyword(DependencyObject d)
        {
            return ((string)(d.GetValue(KeywordProperty)));
        }

        public static void SetKeyword(DependencyObject d, string value)
        {
            d.SetValue(KeywordProperty, value);
        }

        #endregion

        /// <summary>
        /// All Help command can be execute
        /// </summary>
        private static void CanExecute(object sender, CanExecuteRoutedEventArgs args)
        {
            // There should be a Help Filename
            var element = sender as FrameworkElement;
            // CanExecute stays false unless this element or a visual ancestor has a non-empty
            // Filename; no Keyword is required.
            if (element != null)
            {
                var filename = FindFilename(element);
                if (!string.IsNullOrEmpty(filename))
                {
                    args.CanExecute = true;
                }
            }
        }

        /// <summary>
        /// Execute Help command
        /// </summary>
        private static void Executed(object sender, ExecutedRoutedEventArgs args)
        {
            // Lookup starts from the original source, which can be deeper than the element that
            // enabled the command; a source that is not a DependencyObject becomes null, both
            // searches return null, and no help is shown.
            var source = args.OriginalSource as DependencyObject;
            var keyword = FindKeyword(source);
            var filename = FindFilename(source);

            if (string.IsNullOrEmpty(filename))
            {
                return;
            }

            ShowHelpFile(filename, keyword);
        }

        public static void ShowHelpFile(string filename, string keyword)
        {
            if (string.IsNullOrEmpty(HelpFileFolder))
            {
                HelpFileFolder = "en-US";
            }
            // For example, with HelpFileFolder empty and filename Main.chm, the path becomes the
            // startup folder followed by en-US and Main.chm, joined with backslashes.
            filename = System.Windows.Forms.Application.StartupPath + "\\" + HelpFileFolder + "\\" + filename;
            if (!File.Exists(filename))
            {
                // A missing file is reported through ExceptionHandler with the localized
                // strFailToFindHelpFile message, and no help window is opened.
                var message = DPApplication.GetAppResource("strFailToFindHelpFile");
                ExceptionHandler.ThrowException(message);
                ExceptionHandler.ShowErrorMessageBox();
                return;
            }
            // A null or empty keyword opens the file at its default page; both calls pass a null
            // parent control.
            if (!string.IsNullOrEmpty(keyword))
            {
                Help.ShowHelp(null, filename, keyword);

            }
            else
            {
                // Show help file
                Help.ShowHelp(null, filename);
            }
        }

        /// <summary>
        /// Find Help Filename property depending up Visual Tree
        /// </summary>
        private static string FindFilename(DependencyObject sender)
        {
            if (sender != null)
            {
                string parameter = GetFilename(sender);
                if (!string.IsNullOrEmpty(parameter))
                {
                    return parameter;
                }
                // Each call climbs one visual parent and ends with null at the root; e.g. a
                // TextBox without Filename inside a Grid whose Filename is Main.chm yields
                // Main.chm.
                return FindFilename(VisualTreeHelper.GetParent(sender));
            }
            
            // Not found
            return null;
        }

        /// <summary>
        /// Find Help Keyword property depending up Visual Tree
        /// </summary>
        private static string FindKeyword(DependencyObject sender)
        {
            if (sender != null)
            {
                string parameter = GetKeyword(sender);
                if (!string.IsNullOrEmpty(parameter))
                {
                    return parameter;
                }
                
                // Handle SolletixItem's condition
                if (sender.GetType().Name == "SolletixItem")
                {
                    // This branch is matched by type name only, so renaming SolletixItem skips it.
                    // SolletixItem must be a ContentControl, and the Keyword on its content, when
                    // that is a dependency object, is tried before moving up.
                    string Keyword = null;
                    if ((sender as ContentControl).Content is DependencyObject)
                    {
                        Keyword = GetKeyword((sender as ContentControl).Content as DependencyObject);
                        // Only null falls through, so an empty Keyword on the content is returned
                        // and ends the search, after which ShowHelpFile opens the file without a
                        // keyword.
                        if (Keyword != null)
                        {
                            return Keyword;
                        }

                        return FindKeyword(VisualTreeHelper.GetParent(sender));
                    }
                }
                return FindKeyword(VisualTreeHelper.GetParent(sender));

            }

            // Not found
            return null;
        }
    }
}
