/*
 * Provides a tab-style selector that moves each TabItem's content into a child grid and shows only
 * the selected page. When the selection changes, it animates from the previous page to the next
 * one. It does this by painting both pages as VisualBrushes into a separate transition grid and
 * running the storyboard built by the current Transition. When the storyboard completes,
 * FinishTransition swaps the grids back, leaves only the new page visible and raises
 * TransitionCompleted. Optional looping uses a DispatcherTimer that advances the selection;
 * TransitionCompleted restarts that timer, so the timer and the event drive each other in a cycle.
 * The template must supply PART_ChildrenContainer, PART_TransitionElementsContainer and
 * HeaderPanel before any page can be shown.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using System.ComponentModel;
using System.CodeDom;
using AlarmCenter.GWWpfCustomControlLibrary;
using System.Windows.Threading;

namespace AlarmCenter.GWWpfCustomControlLibrary
{
    /// <summary>
    /// Genie has no animation of its own: SetTransition falls back to a cube transition for it.
    /// </summary>
    public enum TransitionType
    {
        Cube = 0,
        Flip = 1,
        Slide = 2,
        Genie = 3
    }
    /// <summary>
    /// This is the base direction; SetRotateDirection reverses it for a switch to a lower index.
    /// </summary>
    public enum Direction
    {
        LeftToRight,
        RightToLeft,
        TopToBottom,
        BottomToTop,
    };

    /// <summary>
    /// Exposes the grid of real pages, the grid used while animating, and a way to add elements to
    /// the latter.
    /// </summary>
    public interface TransitionInterface
    {
        Grid TransitionContainer { get; set; }
        Grid ChildContainer { get; set; }
        void AddTransitionElement(FrameworkElement elt);
    }
    public class GWTransitionControl : Selector, TransitionInterface
    {

        /// <summary>
        /// Points the default style lookup at this type, so the control's own template with its
        /// named parts is used.
        /// </summary>
        static GWTransitionControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(GWTransitionControl),
                                new FrameworkPropertyMetadata(typeof(GWTransitionControl)));

        }
        #region 属性
        #region TransitionElement 
        /// <summary>
        /// ChildContainer holds the real pages in item order, and TransitionContainer holds the
        /// animated elements; both are null until OnApplyTemplate runs.
        /// </summary>
        public Grid ChildContainer { get; set; }
        public Grid TransitionContainer { get; set; }
        #endregion TransitionElement End

        #region TransitionType
        /// <summary>
        /// 变换类型
        /// </summary>
        public static readonly DependencyProperty TransitionTypeProperty =
            DependencyProperty.Register("TransitionType", typeof(TransitionType), typeof(GWTransitionControl),
            new PropertyMetadata(TransitionType.Cube, OnTransitionChanged));
        /// <summary>
        /// Changing the type, direction or duration calls SetTransition through
        /// OnTransitionChanged. That creates a new Transition only when the type differs.
        /// </summary>
        [Description("变换类型")]
        [Category("AlarmCenter Properties")]
        public TransitionType TransitionType
        {
            get { return (TransitionType)GetValue(TransitionTypeProperty); }
            set { SetValue(TransitionTypeProperty, value); }
        }
        #endregion

        #region TransitionDirection
        /// <summary>
        /// 变换方向
        /// </summary>
        public static readonly DependencyProperty TransitionDirectionProperty =
            DependencyProperty.Register("TransitionDirection", typeof(Direction), typeof(GWTransitionControl),
            new PropertyMetadata(Direction.TopToBottom, OnTransitionChanged));
        [Description("变换方向")]
        [Category("AlarmCenter Properties")]
        public Direction TransitionDirection
        {
            get { return (Direction)GetValue(TransitionDirectionProperty); }
            set { SetValue(TransitionDirectionProperty, value); }
        }
        #endregion

        #region TransitionDuration
        /// <summary>
        /// 变换过度时间
        /// </summary>
        public static readonly DependencyProperty TransitionDurationProperty =
            DependencyProperty.Register("TransitionDuration", typeof(double), typeof(GWTransitionControl),
            new PropertyMetadata((double)1, OnTransitionChanged));
        /// <summary>
        /// This is measured in seconds, converted with TimeSpan.FromSeconds, and defaults to one
        /// second.
        /// </summary>
        [Description("变换过渡时间")]
        [Category("AlarmCenter Properties")]
        public double TransitionDuration
        {
            get { return (double)GetValue(TransitionDurationProperty); }
            set { SetValue(TransitionDurationProperty, value); }
        }
        #endregion
        #region Loop
        /// <summary>
        /// 是否循环
        /// </summary>
        public static readonly DependencyProperty IsLoopedProperty =
            DependencyProperty.Register("IsLooped", typeof(bool), typeof(GWTransitionControl),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIsLoopedChanged));
        /// <summary>
        /// The property binds two-way by default; toggling it starts, resumes or pauses the rest
        /// timer in OnIsLoopedChanged.
        /// </summary>
        [Description("自动循环过渡")]
        [Category("AlarmCenter Properties")]
        public bool IsLooped
        {
            get { return (bool)GetValue(IsLoopedProperty); }
            set { SetValue(IsLoopedProperty, value); }
        }
        /// <summary>
        /// 循环的间隔
        /// </summary>
        public static readonly DependencyProperty LoopRestSecondsProperty =
            DependencyProperty.Register("LoopRestSeconds", typeof(double), typeof(GWTransitionControl),
            new PropertyMetadata((double)5, OnRestDurationSecondsChanged));
        /// <summary>
        /// This is the number of seconds the timer waits before advancing, defaulting to 5. Before
        /// the timer exists, the value is read when StartLoopingTransition creates it.
        /// </summary>
        [Description("自动循环过渡间隔")]
        [Category("AlarmCenter Properties")]
        public double LoopRestSeconds
        {
            get { return (double)GetValue(LoopRestSecondsProperty); }
            set { SetValue(LoopRestSecondsProperty, value); }
        }
        /// <summary>
        /// 呈现LOOP设置的设置项
        /// </summary>
        public static readonly DependencyProperty LoopSettingVisibilityProperty =
            DependencyProperty.Register("LoopSettingVisibility", typeof(Visibility), typeof(GWTransitionControl),
            new FrameworkPropertyMetadata(Visibility.Collapsed));
        [Description("Loop设置的可见性 ")]
        [Category("AlarmCenter Properties")]
        public Visibility LoopSettingVisibility
        {
            get { return (Visibility)GetValue(LoopSettingVisibilityProperty); }
            set { SetValue(LoopSettingVisibilityProperty, value); }
        }
        /// <summary>
        /// If the timer already exists it is only restarted. Otherwise one is created here only
        /// when the control is loaded, because the Loaded handler creates it later when it is not.
        /// Turning looping off stops the timer but keeps it and its handlers.
        /// </summary>
        private static void OnIsLoopedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            GWTransitionControl transitionControl = d as GWTransitionControl;
            bool isLooped = (bool)e.NewValue;
            if (isLooped)
            {
                if (transitionControl._restTimer != null)
                {
                    transitionControl.ResumeLoopingTransition();
                }
                else if (transitionControl.IsLoaded)
                {
                    transitionControl.StartLoopingTransition();
                }
            }
            else
            {
                if (transitionControl._restTimer != null)
                {
                    transitionControl.PauseLoopingTransition();
                }
            }
        }
        /// <summary>
        /// This only updates a timer that already exists.
        /// </summary>
        private static void OnRestDurationSecondsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            GWTransitionControl transitionControl = d as GWTransitionControl;
            if (transitionControl._restTimer != null)
            {
                double durationSeconds = (double)e.NewValue;
                transitionControl._restTimer.Interval = TimeSpan.FromSeconds(durationSeconds);
            }
        }
        #endregion
        #region Apply Transition
        /// <summary>
        /// 是否应用过渡
        /// </summary>
        public static readonly DependencyProperty IsApplyTransitionProperty =
            DependencyProperty.Register("IsApplyTransition", typeof(bool), typeof(GWTransitionControl),
            new FrameworkPropertyMetadata(true));
        /// <summary>
        /// When this is false, a selection change swaps pages instantly through
        /// ChangeChildrenStackOrder, with no storyboard.
        /// </summary>
        [Description("切换标签项时是否应用过渡变换")]
        [Category("AlarmCenter Properties")]
        public bool IsApplyTransition
        {
            get { return (bool)GetValue(IsApplyTransitionProperty); }
            set { SetValue(IsApplyTransitionProperty, value); }
        }
        #endregion
        #endregion

        /// <summary>
        /// This is the current animation strategy. It is kept across direction and duration changes
        /// and replaced only when the type changes.
        /// </summary>
        internal Transition Transition;
        /// <summary>
        /// Raised after a storyboard finishes, and also straight from SelectionChanged when looping
        /// with no animation running; the loop timer restarts on it.
        /// </summary>
        public event EventHandler TransitionCompleted;
        /// <summary>
        /// These are the pages of the latest switch; ChangeChildrenStackOrder shows _nextChild and
        /// hides every other page.
        /// </summary>
        private FrameworkElement _nextChild;
        private FrameworkElement _prevChild;
        /// <summary>
        /// This flag is true between SwitchToTransitionMode(true) and FinishTransition, and
        /// ApplyTransition returns early while it is set. A selection made mid-animation is
        /// therefore not animated. SelectionChanged has already stored its page in _nextChild,
        /// though, so FinishTransition then shows that newest page.
        /// </summary>
        private bool _isPlaying;
        /// <summary>
        /// The timer is created lazily by StartLoopingTransition. Null means looping has never
        /// started, which the property callbacks test.
        /// </summary>
        private DispatcherTimer _restTimer;
        private int _currentIndex;

        /// <summary>
        /// Starts at -2 so the first selection never equals it, since SelectedIndex is at least -1.
        /// GetItem(-2) returns null, so the first switch is never animated.
        /// </summary>
        private int _lastIndex = -2;

        /// <summary>
        /// SetTransition runs here because default property values raise no change callback, and
        /// Transition must exist with the default Cube type from the start.
        /// </summary>
        public GWTransitionControl()
            : base()
        {
            SetTransition();
            this.SelectionChanged += new SelectionChangedEventHandler(GWTransitionControl_SelectionChanged);
            this.Loaded += new RoutedEventHandler(GWTransitionControl_Loaded);
            this.Unloaded += new RoutedEventHandler(GWTransitionControl_Unloaded);
        }

        private static void OnTransitionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            GWTransitionControl transitionControl = d as GWTransitionControl;
            if (transitionControl != null)
            {
                transitionControl.SetTransition();
            }
        }

        /// <summary>
        /// Called from the constructor and on every type, direction or duration change. The
        /// direction set here is overridden for each switch by SetRotateDirection.
        /// </summary>
        private void SetTransition()
        {
            switch (TransitionType)
            {
                case TransitionType.Cube:
                    if (Transition == null || Transition.GetType() != typeof(CubeTransition))
                    {
                        Transition = new CubeTransition();
                    }
                    break;

                case TransitionType.Flip:
                    if (Transition == null || Transition.GetType() != typeof(FlipTransition))
                    {
                        Transition = new FlipTransition();
                    }
                    break;
                case TransitionType.Slide:
                    if (Transition == null || Transition.GetType() != typeof(SlideTransition))
                    {
                        Transition = new SlideTransition();
                    }
                    break;
                case TransitionType.Genie:
                default:
                    if (Transition == null || Transition.GetType() != typeof(CubeTransition))
                    {
                        Transition = new CubeTransition();
                    }
                    break;
            }
            // Direction and duration are copied on every call, even when the existing instance is
            // kept.
            Transition.Rotation = TransitionDirection;
            Transition.Duration = TimeSpan.FromSeconds(TransitionDuration);
        }

        private void GWTransitionControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (IsLooped)
            {
                StartLoopingTransition();
            }
        }
        /// <summary>
        /// Unloading stops the timer but keeps it; a later Loaded calls StartLoopingTransition,
        /// which reuses it.
        /// </summary>
        private void GWTransitionControl_Unloaded(object sender, RoutedEventArgs e)
        {
            PauseLoopingTransition();
        }

        /// <summary>
        /// A null SelectedItem or a reselected index is ignored. For example, going from index 2 to
        /// index 0 with both pages present: SetRotateDirection sees 0 &lt; 2 and reverses the
        /// direction, then the two pages are animated.
        /// </summary>
        private void GWTransitionControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            _currentIndex = this.SelectedIndex;
            if (this.SelectedItem == null || _currentIndex == _lastIndex)
                return;
            _prevChild = GetItem(_lastIndex);
            _nextChild = GetItem(_currentIndex);
            // Animation needs both pages. On the first selection _lastIndex is -2, so _prevChild
            // is null and the page is just shown.
            if (IsApplyTransition && _prevChild != null && _nextChild != null)//应用动画
            {
                SetRotateDirection(_lastIndex, _currentIndex);
                ApplyTransition(_prevChild, _nextChild);
            }
            else //不应用动画
            {
                ChangeChildrenStackOrder();
            }
            // The index is recorded even when the animation was skipped, so the next switch starts
            // from the page now selected.
            _lastIndex = _currentIndex;

            // When no storyboard is playing (transitions off, or a page missing from the container)
            // none finishes, so the completion event is raised here to restart the loop timer.
            if (IsLooped && !_isPlaying)
            {
                NotifyTransitionCompleted();
            }
        }
        /// <summary>
        /// With the default TopToBottom, moving from index 3 to 1 gives BottomToTop, and moving
        /// from 1 to 3 keeps TopToBottom.
        /// </summary>
        private void SetRotateDirection(int lastIndex, int currentIndex)
        {
            bool backward = currentIndex < lastIndex;//true向左，false向右
            switch (this.TransitionDirection)
            {
                case Direction.LeftToRight:
                    Transition.Rotation = backward ? Direction.RightToLeft : Direction.LeftToRight;
                    break;
                case Direction.RightToLeft:
                    Transition.Rotation = backward ? Direction.LeftToRight : Direction.RightToLeft;
                    break;
                case Direction.TopToBottom:
                    Transition.Rotation = backward ? Direction.BottomToTop : Direction.TopToBottom;
                    break;
                case Direction.BottomToTop:
                    Transition.Rotation = backward ? Direction.TopToBottom : Direction.BottomToTop;
                    break;
            }
        }
        /// <summary>
        /// Both pages are made visible so the VisualBrushes can render them. The real grid is
        /// hidden while the brushes animate in TransitionContainer, and FinishTransition runs when
        /// the storyboard completes. The method throws if there is no Transition and is ignored
        /// while another animation plays.
        /// </summary>
        public void ApplyTransition(FrameworkElement prevChild, FrameworkElement nextChild)
        {
            if (_isPlaying)
                return;
            if (Transition == null)
            {
                throw new Exception("No Transition has been set");
            }
            _prevChild = prevChild;
            _nextChild = nextChild;

            _prevChild.Visibility = Visibility.Visible;
            _nextChild.Visibility = Visibility.Visible;

            // The mode switch comes before CreateBrush; ChildContainer is hidden rather than
            // collapsed, so it keeps its layout size and the brush viewboxes read a real
            // ActualWidth and ActualHeight.
            SwitchToTransitionMode(true);

            Transition.Owner = this;
            Transition.Setup(CreateBrush(_prevChild), CreateBrush(_nextChild));

            Storyboard sb = Transition.PrepareStoryboard();
            PlayStoryboard(sb);

        }

        /// <summary>
        /// Looks the pages up by name in this control's namescope and does nothing if either name
        /// is not found.
        /// </summary>
        public void ApplyTransition(string prevChildName, string nextChildName)
        {
            FrameworkElement prevChild = (FrameworkElement)this.FindName(prevChildName);
            FrameworkElement nextChild = (FrameworkElement)this.FindName(nextChildName);
            if (prevChild == null || nextChild == null)
                return;
            ApplyTransition(prevChild, nextChild);
        }

        /// <summary>
        /// TransitionContainer is null until the template has been applied.
        /// </summary>
        public void AddTransitionElement(FrameworkElement elt)
        {
            TransitionContainer.Children.Add(elt);
        }


        /// <summary>
        /// This is the template's header panel; the order of its children gives the index used by
        /// header clicks.
        /// </summary>
        internal System.Windows.Controls.Primitives.TabPanel tpHeader;
        /// <summary>
        /// Each item must be a TabItem with FrameworkElement content. Its content is moved, hidden,
        /// into ChildContainer and the TabItem's Content is cleared. This keeps a page's index in
        /// ChildContainer equal to its item index, which GetItem relies on.
        /// </summary>
        public override void OnApplyTemplate()
        {
            ChildContainer = this.GetTemplateChild("PART_ChildrenContainer") as Grid;
            TransitionContainer = this.GetTemplateChild("PART_TransitionElementsContainer") as Grid;
            for (int i = 0; i < this.Items.Count; i++)
            {
                TabItem ti = this.Items[i] as TabItem;
                FrameworkElement child = ti.Content as FrameworkElement;
                child.Visibility = Visibility.Hidden;
                ti.Content = null;
                ChildContainer.Children.Add(child);
            }
            // With no selection, setting index 0 raises SelectionChanged, whose first run shows
            // page 0 without animation. A selection made earlier found no ChildContainer and
            // showed nothing, so its page is made visible here.
            if (SelectedIndex == -1)
            {
                SelectedIndex = 0;
            }
            else
            {
                ChildContainer.Children[SelectedIndex].Visibility = Visibility.Visible;
            }

            tpHeader = this.GetTemplateChild("HeaderPanel") as TabPanel;
            // Each header gets a click handler that selects by the header's position in the panel.
            foreach (UIElement ui in tpHeader.Children)
            {
                TabItem ti = ui as TabItem;
                ti.MouseLeftButtonUp += new MouseButtonEventHandler(ti_MouseLeftButtonUp);
            }
            base.OnApplyTemplate();
        }

        /// <summary>
        /// Selection follows the clicked header's index in the panel, which must match the item
        /// order.
        /// </summary>
        void ti_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            TabItem ti = sender as TabItem;
            this.SelectedIndex = tpHeader.Children.IndexOf(ti);
        }


        #region helper functions
        /// <summary>
        /// The handler removes itself, so FinishTransition runs once per Begin even if the same
        /// storyboard object is played again. Begin uses TransitionContainer as the containing
        /// element for the animation.
        /// </summary>
        private void PlayStoryboard(Storyboard sb)
        {
            EventHandler handler = null;
            handler = delegate
            {
                sb.Completed -= handler;
                FinishTransition();
            };
            sb.Completed += handler;
            sb.Begin(TransitionContainer);
        }
        /// <summary>
        /// _isPlaying is tied to which grid is shown, so the guard in ApplyTransition follows the
        /// current mode.
        /// </summary>
        private void SwitchToTransitionMode(bool isTransition)
        {
            if (isTransition)
            {
                TransitionContainer.Visibility = Visibility.Visible;
                ChildContainer.Visibility = Visibility.Hidden;
            }
            else
            {
                TransitionContainer.Visibility = Visibility.Collapsed;
                ChildContainer.Visibility = Visibility.Visible;
            }
            _isPlaying = isTransition;
        }
        /// <summary>
        /// The viewbox is in absolute units and sized to ChildContainer, so each snapshot is
        /// cropped to the visible area. For example, an 800×600 container gives Rect(0, 0, 800,
        /// 600) whatever the page's own size. The caching hint lets the rendered brush be cached
        /// during the animation.
        /// </summary>
        private Brush CreateBrush(FrameworkElement elt)
        {
            VisualBrush brush = new VisualBrush(elt);

            brush.Viewbox = new Rect(0, 0,
                ChildContainer.ActualWidth,
                ChildContainer.ActualHeight);

            brush.ViewboxUnits = BrushMappingMode.Absolute;

            RenderOptions.SetCachingHint(brush, CachingHint.Cache);

            return brush;
        }
        /// <summary>
        /// Does nothing while _nextChild is null, for example for a selection made before the
        /// template existed; otherwise exactly one page is left visible.
        /// </summary>
        private void ChangeChildrenStackOrder()
        {
            if (_nextChild != null)
            {
                _nextChild.Visibility = Visibility.Visible;
                foreach (UIElement ch in ChildContainer.Children)
                {
                    if (ch != _nextChild)
                    {
                        ch.Visibility = Visibility.Hidden;
                    }
                }
            }
        }
        /// <summary>
        /// The order matters. The animated elements are cleared and the target page is shown before
        /// the grids swap back, so the real page appears as the animation disappears. The event
        /// comes last, so the loop timer restarts only after the switch is complete.
        /// </summary>
        public void FinishTransition()
        {
            Transition.Cleanup();
            TransitionContainer.Children.Clear();
            ChangeChildrenStackOrder();
            SwitchToTransitionMode(false);
            NotifyTransitionCompleted();
        }
        private void NotifyTransitionCompleted()
        {
            if (TransitionCompleted != null)
            {
                TransitionCompleted(this, null);
            }
        }
        #endregion

        #region Looping Management
        /// <summary>
        /// Handlers are attached only when the timer is created, so repeated starts add no
        /// duplicate handlers. Nothing starts if there is no Transition.
        /// </summary>
        private void StartLoopingTransition()
        {
            if (Transition == null)
                return;
            if (_restTimer == null)
            {
                _restTimer = new DispatcherTimer(DispatcherPriority.Normal);
                _restTimer.Interval = TimeSpan.FromSeconds(LoopRestSeconds);
                _restTimer.Tick += new EventHandler(_restTimer_Tick);
                TransitionCompleted += new EventHandler(GWTransitionControl_TransitionCompleted);
            }
            _restTimer.Start();
        }

        /// <summary>
        /// The timer stops first so it fires once per rest period. Changing SelectedIndex runs
        /// SelectionChanged, and TransitionCompleted restarts the timer after the switch. For
        /// example, with 3 items at index 2, (2 + 1) % 3 = 0 wraps to the first page.
        /// </summary>
        private void _restTimer_Tick(object sender, EventArgs e)
        {
            _restTimer.Stop();
            if (this.Items.Count > 1)
            {
                _currentIndex = this.SelectedIndex;
                int nextIndex = (_currentIndex + 1) % this.Items.Count;
                this.SelectedIndex = nextIndex;
            }
            else
            {
                // With fewer than two items the selection cannot change and nothing will raise
                // completion, so the timer restarts itself to check again later.
                _restTimer.Start();
            }
        }

        /// <summary>
        /// IsLooped is checked because this handler stays attached after looping is turned off, and
        /// manual switches still raise TransitionCompleted.
        /// </summary>
        private void GWTransitionControl_TransitionCompleted(object sender, EventArgs e)
        {
            if (IsLooped && _restTimer != null)
            {
                _restTimer.Start();
            }
        }
        /// <summary>
        /// Restarts an existing timer with its current interval and never creates one.
        /// </summary>
        private void ResumeLoopingTransition()
        {
            if (_restTimer != null)
            {
                _restTimer.Start();
            }
        }
        /// <summary>
        /// Stops the timer without detaching handlers, so ResumeLoopingTransition or
        /// StartLoopingTransition can reuse it.
        /// </summary>
        private void PauseLoopingTransition()
        {
            if (_restTimer != null)
            {
                _restTimer.Stop();
            }
        }
        #endregion

        /// <summary>
        /// Returns null for negative indices (including the initial -2), a missing container, or an
        /// index past the pages moved in by OnApplyTemplate.
        /// </summary>
        private FrameworkElement GetItem(int currentIndex)
        {
            if (currentIndex >= 0 && ChildContainer != null && currentIndex < ChildContainer.Children.Count)
            {
                return ChildContainer.Children[currentIndex] as FrameworkElement;
            }
            return null;
        }

    }

}
