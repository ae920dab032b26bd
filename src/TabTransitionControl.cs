/*
 * A TabControl that animates between tab contents and can cycle through its tabs on a timer. On a
 * selection change, the contents of the old and new TabItems are rendered into VisualBrushes and
 * the real children are hidden. The current Transition object then plays a storyboard in the
 * transition container, after which the children are restored and TransitionCompleted is raised.
 * Changing the type, direction or duration replaces or updates that Transition object. When
 * looping, each DispatcherTimer tick advances SelectedIndex and stops the timer, and
 * TransitionCompleted restarts it, so the rest period never overlaps an animation. The template
 * must supply PART_ChildrenContainer and PART_TransitionElementsContainer before any transition
 * runs.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace AlarmCenter.GWWpfCustomControlLibrary
{
    public class TabTransitionControl : TabControl, TransitionInterface
    {
        /// <summary>
        /// Both elements of the running transition; the selection handler and ApplyTransition each
        /// assign them.
        /// </summary>
        private FrameworkElement _nextChild;
        private FrameworkElement _prevChild;
        /// <summary>
        /// True from SwitchToTransitionMode(true) until FinishTransition, so ApplyTransition calls
        /// made during a transition return without effect.
        /// </summary>
        private bool _isPlaying;
        /// <summary>
        /// Starts at -2, so the first selection never equals it, and because it is below zero no
        /// transition plays then. For example, a first selection of index 0 only records _lastIndex
        /// = 0.
        /// </summary>
        private int _lastIndex = -2;

        /// <summary>
        /// Created once, on load or when IsLooped turns true after load. Later IsLooped changes,
        /// Unloaded and Loaded only pause or resume it.
        /// </summary>
        private DispatcherTimer _restTimer;//设置定时器用来实现循环过渡
        private int _currentIndex;//存储当前选中标签的索引
        /// <summary>
        /// Never null after construction, because SetTransition assigns it whenever it is null;
        /// ApplyTransition sets its Owner on each run.
        /// </summary>
        internal Transition Transition;

        #region Dependency Properties

        /// <summary>
        /// Type, direction and duration all route to OnTransitionChanged; their defaults are Cube,
        /// TopToBottom and 1 second.
        /// </summary>
        public static readonly DependencyProperty TransitionTypeProperty = DependencyProperty.Register("TransitionType", typeof(TransitionType), typeof(TabTransitionControl), new PropertyMetadata(TransitionType.Cube, OnTransitionChanged));
        public static readonly DependencyProperty TransitionDirectionProperty =  DependencyProperty.Register("TransitionDirection", typeof(Direction), typeof(TabTransitionControl), new PropertyMetadata(Direction.TopToBottom, OnTransitionChanged));
        public static readonly DependencyProperty TransitionDurationProperty = DependencyProperty.Register("TransitionDuration", typeof(double), typeof(TabTransitionControl), new PropertyMetadata((double)1, OnTransitionChanged));
        /// <summary>
        /// Binds two-way by default; changes start, resume or pause the loop timer through
        /// OnIsLoopedChanged.
        /// </summary>
        public static readonly DependencyProperty IsLoopedProperty = DependencyProperty.Register("IsLooped", typeof(bool), typeof(TabTransitionControl), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIsLoopedChanged));
        /// <summary>
        /// Defaults to 5 seconds. It is read when the timer is created, and after that only pushed
        /// into an existing timer.
        /// </summary>
        public static readonly DependencyProperty LoopRestSecondsProperty = DependencyProperty.Register("LoopRestSeconds", typeof(double), typeof(TabTransitionControl), new PropertyMetadata((double)5,OnRestDurationSecondsChanged));
        /// <summary>
        /// No change callbacks; IsApplyTransition is read afresh at each selection change.
        /// </summary>
        public static readonly DependencyProperty LoopSettingVisibilityProperty = DependencyProperty.Register("LoopSettingVisibility", typeof(Visibility), typeof(TabTransitionControl), new FrameworkPropertyMetadata(Visibility.Collapsed));
        public static readonly DependencyProperty IsApplyTransitionProperty = DependencyProperty.Register("IsApplyTransition", typeof(bool), typeof(TabTransitionControl), new FrameworkPropertyMetadata(true));

        #endregion


        #region GETTER and SETTER of DependencyObject

        [Description("变换类型")]
        [Category("AlarmCenter Properties")]
        public TransitionType TransitionType
        {
            get { return (TransitionType)GetValue(TransitionTypeProperty); }
            set { SetValue(TransitionTypeProperty, value); }
        }

        [Description("变换方向")]
        [Category("AlarmCenter Properties")]
        public Direction TransitionDirection
        {
            get { return (Direction)GetValue(TransitionDirectionProperty); }
            set { SetValue(TransitionDirectionProperty, value); }
        }

        [Description("变换过渡时间")]
        [Category("AlarmCenter Properties")]
        public double TransitionDuration
        {
            get { return (double)GetValue(TransitionDurationProperty); }
            set { SetValue(TransitionDurationProperty, value); }
        }

        [Description("自动循环过渡")]
        [Category("AlarmCenter Properties")]
        public bool IsLooped
        {
            get { return (bool)GetValue(IsLoopedProperty); }
            set { SetValue(IsLoopedProperty, value); }
        }

        [Description("自动循环过渡间隔")]
        [Category("AlarmCenter Properties")]
        public double LoopRestSeconds
        {
            get { return (double)GetValue(LoopRestSecondsProperty); }
            set { SetValue(LoopRestSecondsProperty, value); }
        }

        [Description("Loop设置的可见性 ")]
        [Category("AlarmCenter Properties")]
        public Visibility LoopSettingVisibility
        {
            get { return (Visibility)GetValue(LoopSettingVisibilityProperty); }
            set { SetValue(LoopSettingVisibilityProperty, value); }
        }

        [Description("切换标签项时是否应用过渡变换")]
        [Category("AlarmCenter Properties")]
        public bool IsApplyTransition
        {
            get { return (bool)GetValue(IsApplyTransitionProperty); }
            set { SetValue(IsApplyTransitionProperty, value); }
        }

        #endregion

        #region Constructors

        static TabTransitionControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(TabTransitionControl), new FrameworkPropertyMetadata(typeof(TabTransitionControl)));
        }

        /// <summary>
        /// Building the Transition here lets a selection change animate even before any transition
        /// property is set.
        /// </summary>
        public TabTransitionControl()
        {
            SetTransition();
            this.SelectionChanged += new SelectionChangedEventHandler(TabTransitionControl_SelectionChanged);
            this.Loaded += new RoutedEventHandler(TabTransitionControl_Loaded);
            this.Unloaded += new RoutedEventHandler(TabTransitionControl_Unloaded);
        }

        #endregion

       

        #region Public API

        /// <summary>
        /// Both grids are filled by OnApplyTemplate and are null until then, or if the template
        /// lacks a matching Grid part.
        /// </summary>
        public Grid ChildContainer{ get; set; }

        public Grid TransitionContainer { get; set; }

        public event EventHandler TransitionCompleted;

        // After calling ApplyTransition, the TransitionControl will handle all the transition work
        // On completion, users only need to change the Visibilities of prevChild & nextChild
        public void ApplyTransition(FrameworkElement prevChild, FrameworkElement nextChild)
        {
            if (_isPlaying) return;

            if (Transition == null)
            {
                throw new Exception("No Transition has been set");
            }

            _prevChild = prevChild;
            _nextChild = nextChild;

            _prevChild.Visibility = Visibility.Visible;
            _nextChild.Visibility = Visibility.Visible;

            //Capsulate prevChild and nextChild in VisualBrushes and display the first brush in TransitionContainer
            SwitchToTransitionMode(true);

            //Set up transition
            Transition.Owner = this;
            // Owner is set before Setup, and the storyboard is prepared only after Setup has
            // received the previous and next brushes.
            Transition.Setup(CreateBrush(_prevChild), CreateBrush(_nextChild));

            //Get the transition storyboard and setup the handler
            Storyboard sb = Transition.PrepareStoryboard();
            PlayStoryboard(sb);
        }

        // overload of ApplyTransition, use control name rather than FrameworkElement
        public void ApplyTransition(string prevChildName, string nextChildName)
        {
            // FindName searches this control's name scope. The cast throws if a found object is
            // not a FrameworkElement, and a missing name makes the call return quietly.
            FrameworkElement prevChild = (FrameworkElement)FindName(prevChildName);
            FrameworkElement nextChild = (FrameworkElement)FindName(nextChildName);

            if (prevChild == null || nextChild == null) return;

            ApplyTransition(prevChild, nextChild);
        }

        /// <summary>
        /// Elements added here last only for the current transition, because FinishTransition
        /// clears the container.
        /// </summary>
        public void AddTransitionElement(FrameworkElement elt)
        {
            TransitionContainer.Children.Add(elt);
        }

        public override void OnApplyTemplate()
        {
            // The parts are fetched before the base call. The as-cast yields null when a part is
            // missing or not a Grid.
            ChildContainer = GetTemplateChild("PART_ChildrenContainer") as Grid;
            TransitionContainer = GetTemplateChild("PART_TransitionElementsContainer") as Grid;

            base.OnApplyTemplate();
        }

        #endregion


        #region Event Callback

        //Set the right transition when a dependency property value changes
        private static void OnTransitionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TabTransitionControl control = d as TabTransitionControl;
            if (control != null)
            {
                // Keeps the existing Transition instance when its type is unchanged and only
                // reapplies rotation and duration.
                control.SetTransition();
            }
        }

        private static void OnIsLoopedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TabTransitionControl transitionControl = d as TabTransitionControl;
            var isLooped = (bool)e.NewValue;

            // An existing timer is resumed. Before load no timer is created here, because the
            // Loaded handler starts it.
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

        private static void OnRestDurationSecondsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TabTransitionControl transitionControl = d as TabTransitionControl;
            // With no timer yet, the new value is simply read later by StartLoopingTransition.
            if (transitionControl._restTimer != null)
            {
                var value = (double)e.NewValue;
                transitionControl._restTimer.Interval = TimeSpan.FromSeconds(value);
            }
        }

        #endregion

        #region Event Handling
        void TabTransitionControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (IsLooped && _restTimer == null)
            {
                StartLoopingTransition();
            }
            else if (IsLooped)
            {
                // Restarts the timer that Unloaded stopped.
                ResumeLoopingTransition();
            }
        }
        void TabTransitionControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // A running timer would go on ticking, and keep this control alive, off screen.
            if (_restTimer != null)
            {
                PauseLoopingTransition();
            }
        }
        void TabTransitionControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // _currentIndex is updated even when the handler returns early below.
            _currentIndex = this.SelectedIndex;

            // A cleared selection (SelectedIndex -1, or an emptied item list) or a repeat of the
            // same index changes nothing, and _lastIndex keeps its value.
            if (this.SelectedItem == null || _currentIndex == _lastIndex)
            {
                return;
            }

            // GetItem returns the TabItem's Content only when it is a FrameworkElement. Tabs whose
            // content is, for example, plain text, or whose container is not generated, switch
            // without animation while _lastIndex still advances.
            if (IsApplyTransition && _lastIndex >= 0 && _currentIndex >= 0)
            {
                _prevChild = GetItem(_lastIndex);
                _nextChild = GetItem(_currentIndex);

                if (_prevChild != null && _nextChild != null)
                {
                    // This sets Transition.Rotation for this particular switch before the
                    // storyboard is prepared; the value persists until the next switch or property
                    // change.
                    SetRotateDirection(_lastIndex, _currentIndex);
                    ApplyTransition(_prevChild, _nextChild);
                }
            }

            // Recorded after launching, so the next selection is compared with this one.
            _lastIndex = _currentIndex;

            // When no storyboard is playing (transitions off, or a tab content that is not a
            // generated FrameworkElement) nothing raises TransitionCompleted, so the loop timer
            // would never restart. It is raised directly here instead.
            if (IsLooped && !_isPlaying)
            {
                NotifyTransitionCompleted();
            }
        }

        // set the Rotation value of transition
        private void SetRotateDirection(int lastIndex, int currentIndex)
        {
            // Equal indexes never reach here, because the selection handler returned for them. A
            // loop wrap counts as backward: with three tabs, 2 → 0 turns LeftToRight into
            // RightToLeft.
            bool backward = currentIndex < lastIndex;
            switch (TransitionDirection)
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


        #endregion Event Handling


        #region Helper Methods
        private void PlayStoryboard(Storyboard sb)
        {
            // The handler starts as null so the lambda can refer to itself and unsubscribe,
            // pairing each Begin with exactly one FinishTransition even if the same storyboard
            // object is begun again later.
            EventHandler handler = null;
            handler = (d, e) =>
            {
                sb.Completed -= handler;
                FinishTransition();
            };
            sb.Completed += handler;

            // The storyboard resolves its target names in the name scope of TransitionContainer.
            sb.Begin(this.TransitionContainer);
        }

        private void SwitchToTransitionMode(bool isTransition)
        {
            // ChildContainer is only Hidden, not Collapsed, during the animation, so it keeps its
            // layout size. The transition container is Collapsed afterwards, so it takes no space.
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

        // create VisualBrush for the passed element 
        private Brush CreateBrush(FrameworkElement elt)
        {
            // The Viewbox uses ChildContainer's absolute size from the top-left, so each brush
            // shows that area of its element rather than being stretched to the element's bounds.
            // For example, an 800×600 container gives Rect(0,0,800,600).
            var brush = new VisualBrush(elt);
            brush.Viewbox = new Rect(0, 0, ChildContainer.ActualWidth, ChildContainer.ActualHeight);
            brush.ViewboxUnits = BrushMappingMode.Absolute;
            return brush;
        }

        private void ChangeChildrenStackOrder()
        {
            Panel.SetZIndex(_nextChild, 1);

            foreach (UIElement item in ChildContainer.Children)
            {
                if (item != _nextChild)
                {
                    Panel.SetZIndex(item, 0);
                    item.Visibility = Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// Notification comes last, after _isPlaying is cleared, so a loop tick triggered by the
        /// restarted timer can begin the next transition.
        /// </summary>
        public void FinishTransition()
        {
            Transition.Cleanup();
            TransitionContainer.Children.Clear();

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

        private void SetTransition()
        {
            // An instance is replaced only when its type differs. Genie falls through to the
            // default and uses a CubeTransition.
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

            // Rotation and duration are always reapplied; for example, a TransitionDuration of 1.5
            // gives a 1.5-second TimeSpan.
            Transition.Rotation = TransitionDirection;
            Transition.Duration = TimeSpan.FromSeconds(TransitionDuration);
        }

        private void StartLoopingTransition()
        {
            // The null-timer check makes this run once per control. That keeps the
            // TransitionCompleted subscription below from being added twice, because later changes
            // to IsLooped only pause or resume the timer.
            if (Transition == null || _restTimer != null) return;

            //Start the _restTimer to control the rest time.
            _restTimer = new DispatcherTimer(System.Windows.Threading.DispatcherPriority.Normal);
            _restTimer.Interval = TimeSpan.FromSeconds(LoopRestSeconds);
            _restTimer.Start();
            _restTimer.Tick += new EventHandler(_restTimer_Tick);

            TransitionCompleted += new EventHandler(TabTransitionControl_TransitionCompleted);
        }

        private void _restTimer_Tick(object sender, EventArgs e)
        {
            // Stopping first keeps the rest period from counting during the transition;
            // TransitionCompleted, or the selection handler, starts it again.
            _restTimer.Stop();

            //if _restTimer gets the tick event, set the SelectedIndex to the next tabitem.
            if (this.Items.Count > 1)
            {
                _currentIndex = this.SelectedIndex;
                // This wraps to the first tab: with three items, index 2 gives (2+1)%3 = 0, and an
                // unselected -1 gives 0.
                int nextIndex = (_currentIndex + 1) % this.Items.Count;
                this.SelectedIndex = nextIndex;
            }
            else
            {
                // With fewer than two items there is no selection change to restart the timer, so
                // it restarts here to retry.
                _restTimer.Start();
            }
        }

        private void TabTransitionControl_TransitionCompleted(object sender, EventArgs e)
        {
            // IsLooped is checked again so that a timer paused by turning looping off is not
            // restarted by a transition that finishes afterwards.
            if (IsLooped && _restTimer != null)
            {
                _restTimer.Start();
            }
        }

        /// <summary>
        /// Both helpers expect a timer to exist; every caller checks _restTimer first.
        /// </summary>
        private void ResumeLoopingTransition()
        {
            _restTimer.Start();
        }

        private void PauseLoopingTransition()
        {
            _restTimer.Stop();
        }

        private FrameworkElement GetItem(int currentIndex)
        {
            // ContainerFromIndex returns null for an index whose container has not been generated,
            // so such tabs give null, as does non-element content.
            if (this.ItemContainerGenerator.ContainerFromIndex(currentIndex) is TabItem)
            {
                TabItem currentTabItem = this.ItemContainerGenerator.ContainerFromIndex(currentIndex) as TabItem;
                return currentTabItem.Content as FrameworkElement;
            }
            else return null;
        } 

        #endregion


    }
}
