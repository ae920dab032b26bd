/*
 * A ScrollViewer that handles touch input and offers a zoom and pan API that other callers can
 * drive without touch (IKinectManipulation). Two bindable properties scroll the view whenever
 * their value changes. Touch manipulation is enabled in all modes: two or more fingers zoom the
 * hosted Viewbox by changing its height within limits set by the templated parent
 * GWPageContentControl, and one finger falls back to the ScrollViewer's own panning. Left mouse
 * presses are swallowed so the base handling never runs.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using AlarmCenter.Core;
using System;
using System.ComponentModel;
using AlarmCenter.DataCenter;
using System.Windows.Input;
using System.Windows.Media.Animation;
using AlarmCenter.GWWpfCustomControlLibrary.Interfaces;
namespace AlarmCenter.GWWpfCustomControlLibrary
{
    public class MultitouchScrollViewer : ScrollViewer, IKinectManipulation
    {
        #region DependencyPropertys
        #region SetHorizontalOffset属性
        /// <summary>
        /// WPF calls the change callback only when the value actually changes, so setting the same
        /// offset twice scrolls only once.
        /// </summary>
        public static readonly DependencyProperty SetHorizontalOffsetProperty =
            DependencyProperty.Register("SetHorizontalOffset", typeof(double), typeof(MultitouchScrollViewer), new PropertyMetadata(0.0, OnSetHorizontalOffsetPropertyChanged));
        private static void OnSetHorizontalOffsetPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            MultitouchScrollViewer scrViewer = d as MultitouchScrollViewer;
            if (scrViewer != null)
            {
                scrViewer.ScrollToHorizontalOffset(scrViewer.SetHorizontalOffset);
            }
        }

        [Description("设置ScrollViwer水平")]
        [Category("AlarmCenter Properties")]
        public double SetHorizontalOffset
        {
            get { return (double)GetValue(SetHorizontalOffsetProperty); }
            set { SetValue(SetHorizontalOffsetProperty, value); }
        }
        #endregion

        #region SetVerticalOffset属性
        /// <summary>
        /// Works like SetHorizontalOffset: a changed value scrolls the view vertically.
        /// </summary>
        public static readonly DependencyProperty SetVerticalOffsetProperty =
            DependencyProperty.Register("SetVerticalOffset", typeof(double), typeof(MultitouchScrollViewer), new PropertyMetadata(0.0, OnSetVerticalOffsetPropertyChanged));
        private static void OnSetVerticalOffsetPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            MultitouchScrollViewer scrViewer = d as MultitouchScrollViewer;
            if (scrViewer != null)
            {
                scrViewer.ScrollToVerticalOffset(scrViewer.SetVerticalOffset);
            }
        }

        [Description("设置ScrollViwer垂直")]
        [Category("AlarmCenter Properties")]
        public double SetVerticalOffset
        {
            get { return (double)GetValue(SetVerticalOffsetProperty); }
            set { SetValue(SetVerticalOffsetProperty, value); }
        }
        #endregion
        #endregion
        /// <summary>
        /// 判断是否是GIS页面
        /// </summary>
        public bool IsGISPage { get; set; }
        static MultitouchScrollViewer()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(MultitouchScrollViewer), new FrameworkPropertyMetadata(typeof(MultitouchScrollViewer)));
        }
        public MultitouchScrollViewer()
        {
            IsGISPage = false;
        }

        private void GWPage2DManipulationDelta(ManipulationDeltaEventArgs e)
        {
            // Only the X component of the scale delta drives the zoom; with a single finger the
            // ScrollViewer's own manipulation handling pans the view.
            if (e.Manipulators.Count() >= 2) // Zoom
            {
                KinectZoom(e.DeltaManipulation.Scale.X);
                e.Handled = true;
            }
            else
            {
                base.OnManipulationDelta(e);
            }
        }
        /// <summary>
        /// 根据方法提供的两点之间的距离的比，对viewbox进行伸缩处理
        /// </summary>
        /// <param name="scale"></param>
        public void KinectZoom(double scale)
        {
            //在进行缩放前先检查scareviewer的显示方式，防止缩放时效果不好进行显示时将滚动条显示出来
            this.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
            // Auto scroll bars appear once the zoomed Viewbox is bigger than the viewport.
            this.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
            Viewbox viewbox = this.Content as Viewbox;
            // The zoom limits and step length come from the GWPageContentControl whose template
            // holds this viewer; outside such a template, or without a Viewbox as content, nothing
            // is zoomed.
            var contentControl = this.TemplatedParent as AlarmCenter.GWWpfCustomControlLibrary.GWPageContentControl;
            if (viewbox != null && contentControl != null)
            {
                double currentHeight = viewbox.ActualHeight;
                if (scale >= 1.0)
                {
                    // The scale change is damped by StepLength: height 400, scale 1.2 and
                    // StepLength 0.5 give 400 × (1 + 0.2 × 0.5) = 440, capped at ViewboxMaxHeight.
                    double newHeight = currentHeight * (1.0 + (scale - 1.0) * contentControl.StepLength);
                    viewbox.Height = (newHeight > contentControl.ViewboxMaxHeight ? contentControl.ViewboxMaxHeight : newHeight);
                }
                if (scale < 1.0)
                {
                    // Height 400, scale 0.8 and StepLength 0.5 give 400 × (1 − 0.2 × 0.5) = 360,
                    // raised to ViewboxMinHeight if lower. A scale of exactly 1.0 sets Height to
                    // the current ActualHeight.
                    double newHeight = currentHeight * (1.0 - (1.0 - scale) * contentControl.StepLength);
                    viewbox.Height = (newHeight < contentControl.ViewboxMinHeight ? contentControl.ViewboxMinHeight : newHeight);
                }
            }
        }
        /// <summary>
        /// 根据提供的参数检查应该实现的平移
        /// </summary>
        /// <param name="deltaX"></param>
        /// <param name="deltaY"></param>
        public void KinectTranslate(double deltaX, double deltaY)
        {
            // Deltas are subtracted so the content follows the movement: a move of +30 to the
            // right lowers the horizontal offset by 30.
            this.ScrollToHorizontalOffset(this.HorizontalOffset - deltaX);
            this.ScrollToVerticalOffset(this.VerticalOffset - deltaY);
        }

        protected override void OnManipulationStarting(ManipulationStartingEventArgs e)
        {
            base.OnManipulationStarting(e);
            // Set after the base call so all manipulation modes, including scale, are reported and
            // the two-finger zoom receives scale deltas.
            e.Mode = ManipulationModes.All;
        }

        protected override void OnManipulationDelta(ManipulationDeltaEventArgs e)
        {
            // Every touch delta goes through the zoom-or-pan choice, not straight to the base
            // handler.
            GWPage2DManipulationDelta(e);
        }
        /// <summary>
        /// 点击鼠标左键后导致滚动条跳到顶端，这里重写OnMouseLeftButtonDown停止默认操作
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            // The base method is not called, so none of the ScrollViewer's left-button handling
            // runs for this control.
            return;
        }
    }
}
