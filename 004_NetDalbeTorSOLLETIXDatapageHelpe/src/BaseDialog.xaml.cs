using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Net.DalbeTor.SOLLETIX.Datapage.HelperLib
{
    public partial class BaseDialog : UserControl
    {
        #region Properties

        /// <summary>
        /// Get or set the DialogTitle property
        /// </summary>
        public static readonly DependencyProperty DialogTitleProperty = DependencyProperty.Register(
            "DialogTitle",
            typeof(object),
            typeof(BaseDialog),
            new PropertyMetadata(new PropertyChangedCallback(OnDialogTitleChanged)));
        public object DialogTitle
        {
            get
            {
                return GetValue(DialogTitleProperty);
            }

            set
            {
                SetValue(DialogTitleProperty, value);
                this.txtTitle.Content = value;
            }
        }

        /// <summary>
        /// Set the Visibility of the System Close button. Default is Visible.
        /// </summary>
        public bool ShowSystemCloseButton
        {
            get
            {
                return this.btnSysClose.Visibility == Visibility.Visible;
            }
            set
            {
                this.btnSysClose.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Get or set the Width of the Dialog.
        /// Base dialog begin with content mode.
        /// You can set the width of it.
        /// </summary>
        public double DialogWidth
        {
            get
            {
                // Returns the laid-out width, so it reads 0 before the first layout pass and never
                // echoes back a NaN that was set.
                return WorkAreaGrid.ActualWidth;
            }
            set
            {
                this.WorkAreaGrid.Width = value;
                // A fixed width clears the limits so it is not clamped by earlier DialogMinWidth
                // or DialogMaxWidth values; NaN returns to content sizing and keeps the limits.
                if (!double.IsNaN(value))
                {
                    this.WorkAreaGrid.MinWidth = 0;
                    this.WorkAreaGrid.MaxWidth = double.PositiveInfinity;
                }
            }
        }

        /// <summary>
        /// Get or set the Height of the Dialog.
        /// Base dialog begin with content mode.
        /// You can set the height of it.
        /// </summary>
        public double DialogHeight
        {
            get
            {
                return WorkAreaGrid.ActualHeight;
            }
            set
            {
                this.WorkAreaGrid.Height = value;
                // A fixed height clears the limits so it is not clamped by earlier DialogMinHeight
                // or DialogMaxHeight values; NaN keeps them.
                if (!double.IsNaN(value))
                {
                    this.WorkAreaGrid.MinHeight = 0;
                    this.WorkAreaGrid.MaxHeight = double.PositiveInfinity;
                }
            }
        }

        /// <summary>
        /// Get or set the Minimun Width of the Dialog
        /// </summary>
        public double DialogMinWidth
        {
            get
            {
                return WorkAreaGrid.MinWidth;
            }
            set
            {
                WorkAreaGrid.MinWidth = value;
            }
        }

        /// <summary>
        /// Get or set the Minimun Height of the Dialog
        /// </summary>
        public double DialogMinHeight
        {
            get
            {
                return WorkAreaGrid.MinHeight;
            }
            set
            {
                WorkAreaGrid.MinHeight = value;
            }
        }

        /// <summary>
        /// Get or set the Maximum Width of Dialog
        /// </summary>
        public double DialogMaxWidth
        {
            get
            {
                return WorkAreaGrid.MaxWidth;
            }
            set
            {
                WorkAreaGrid.MaxWidth = value;
            }
        }

        /// <summary>
        /// Get or set the Maximum Height of Dialog
        /// </summary>
        public double DialogMaxHeight
        {
            get
            {
                return WorkAreaGrid.MaxHeight;
            }
            set
            {
                WorkAreaGrid.MaxHeight = value;
            }
        }

        /// <summary>
        /// Get or set the Left side space of the dialog.
        /// Base Dialog Begin with Content Mode.
        /// You can set the Left Space of it.
        /// </summary>
        public double DialogLeft
        {
            get
            {
                return LayoutGridColumn1.ActualWidth;
            }
            set
            {
                // Replaces the star width with a fixed pixel width, so after any set the dialog no
                // longer stays centred horizontally.
                LayoutGridColumn1.Width = new GridLength(value);
            }
        }

        /// <summary>
        /// Get or set the Top Space of the Dialog.
        /// Base Dialog Begin with Content Mode.
        /// You can set the Top Space of it.
        /// </summary>
        public double DialogTop
        {
            get
            {
                return LayoutGridRow1.ActualHeight;
            }
            set
            {
                // Replaces the star height with a fixed pixel height, so the dialog no longer
                // stays centred vertically.
                LayoutGridRow1.Height = new GridLength(value);
            }
        }

        /// <summary>
        /// Get or set the Right Space of the Dialog.
        /// Base Dialog Begin with Content Mode.
        /// You can set the Rigth Space of it.
        /// </summary>
        public double DialogRight
        {
            get
            {
                return LayoutGridColumn3.ActualWidth;
            }
            set
            {
                LayoutGridColumn3.Width = new GridLength(value);
            }
        }

        /// <summary>
        /// Get or set the Bottom Space of the Dialog.
        /// Base Dialog Begin with Content Mode.
        /// You can set the Bottom Space of it.
        /// </summary>
        public double DialogBottom
        {
            get
            {
                return LayoutGridRow3.ActualHeight;
            }
            set
            {
                LayoutGridRow3.Height = new GridLength(value);
            }
        }

        /// <summary>
        /// Get or set the Content of Client Area.
        /// Client Area locate at the center of Dilalog.
        /// Best Size of Client Area is Width = Infinity, Height = 0.
        ///                        or Width = 0, Height = Infinity.
        /// </summary>
        public object ClientContent
        {
            get
            {
                return ClientArea.Content;
            }
            set
            {
                ClientArea.Content = value;
            }
        }

        /// <summary>
        /// Get or set the Content of Buttons Area.
        /// Buttons area locate at bottom of dialog.
        /// </summary>
        public object ButtonsContent
        {
            get
            {
                return ButtonsArea.Content;
            }
            set
            {
                ButtonsArea.Content = value;
            }
        }

        /// <summary>
        /// Get or Set the background of the dialog.
        /// </summary>
        public Brush DialogBackground
        {
            get
            {
                return this.rctBackground.Fill;
            }
            set
            {
                this.rctBackground.Fill = value;
            }
        }

        #endregion

        #region Instance Defined
        /// <summary>
        /// Constructor of Dialog class.
        /// </summary>
        public BaseDialog()
        {
            InitializeComponent();
        }

        #endregion

        #region Functions

        /// <summary>
        /// Keeps the label in sync when the title is set through a binding, a style or SetValue,
        /// which bypass the CLR setter of DialogTitle.
        /// </summary>
        private static void OnDialogTitleChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            BaseDialog dialog = (BaseDialog)o;
            dialog.txtTitle.Content = e.NewValue;
        }

        #endregion

        /// <summary>
        /// This dialog use content to store its interior, so it would be a pity if someone want to change the content of the dialog.
        /// So when content changed the dialog would throw an exception about it.
        /// </summary>
        /// <param name="oldContent"></param>
        /// <param name="newContent"></param>
        protected override void OnContentChanged(object oldContent, object newContent)
        {
            // The first assignment, from null, is the layout grid set by InitializeComponent; any
            // later replacement throws, even setting Content to null.
            if (oldContent != null)
            {
                throw new InvalidOperationException("You can not change content!");
            }
            base.OnContentChanged(oldContent, newContent);
        }

        #region Drag the whole dialog
        bool FMouseDown;
        Point FMousePosition;

        private void Title_MouseDown(object sender, MouseButtonEventArgs e)
        {
            UIElement el = sender as UIElement;
            if (el == null)
            {
                return;
            }
            // Capturing the mouse lets move and up events reach the title bar even when the
            // pointer leaves it during a drag.
            el.CaptureMouse();
            FMouseDown = true;
            // The position is relative to the title bar, which moves with the dialog.
            // FMousePosition therefore stays fixed, and p minus FMousePosition is the step since
            // the last move.
            FMousePosition = Mouse.GetPosition(el);
        }

        private void Title_MouseMove(object sender, MouseEventArgs e)
        {
            UIElement el = sender as UIElement;
            if (el == null)
            {
                return;
            }
            if (FMouseDown)
            {
                Point p = Mouse.GetPosition(el);
                if (p != FMousePosition)
                {
                    // Keeps the left space within 0 and the grid width minus the dialog width.
                    // With a grid width of 800, a dialog width of 300, a left space of 480 and a
                    // step of +40, the result is 500, not 520.
                    if (DialogLeft + (p.X - FMousePosition.X) > 0)
                    {
                        if (DialogLeft + (p.X - FMousePosition.X) + DialogWidth < LayoutGrid.ActualWidth)
                        {
                            DialogLeft = DialogLeft + (p.X - FMousePosition.X);
                        }
                        else
                        {
                            DialogLeft = LayoutGrid.ActualWidth - DialogWidth;
                        }
                    }
                    else
                    {
                        DialogLeft = 0;
                    }
                    // The same clamping applies vertically, between 0 and the grid height minus
                    // the dialog height.
                    if (DialogTop + (p.Y - FMousePosition.Y) > 0)
                    {
                        if (DialogTop + (p.Y - FMousePosition.Y) + DialogHeight < LayoutGrid.ActualHeight)
                        {
                            DialogTop = DialogTop + (p.Y - FMousePosition.Y);
                        }
                        else
                        {
                            DialogTop = LayoutGrid.ActualHeight - DialogHeight;
                        }
                    }
                    else
                    {
                        DialogTop = 0;
                    }
                }
            }
        }

        private void Title_MouseUp(object sender, MouseButtonEventArgs e)
        {
            UIElement el = sender as UIElement;
            if (el == null)
            {
                return;
            }
            // Ends the drag. Later moves are ignored until the next mouse down on the title bar.
            FMouseDown = false;
            el.ReleaseMouseCapture();
        }

        #endregion

        #region Event SystemClose
        /// <summary>
        /// The close button click is the only place this event is raised; the sender is the button.
        /// </summary>
        event RoutedEventHandler FSystemCloseClick;
        public event RoutedEventHandler SystemCloseClick
        {
            add
            {
                this.FSystemCloseClick += value;
            }
            remove
            {
                this.FSystemCloseClick -= value;
            }
        }
        private void btnSysClose_Click(object sender, RoutedEventArgs e)
        {
            if (FSystemCloseClick != null)
            {
                FSystemCloseClick(sender, e);
            }
        }
        #endregion
    }
}
