/*
 * Rotates an Image around its centre with a forever-repeating storyboard that is driven by two
 * text expressions. Each expression string goes to its own ExpressionEval and is evaluated
 * whenever the property changes. Once the control has loaded, the Result of each evaluator is
 * bound one-way to the internal IsRotating and RotationSpeed properties. The change callbacks of
 * those two properties start, stop or retime the storyboard, and they recentre the RotateTransform
 * on the current actual size each time. SpeedDoubleConverter turns the speed result into a double
 * and falls back to 0, which halts rotation.
 */
using AlarmCenter.Core;
using AlarmCenter.DataCenter;
using AlarmCenter.GWWPFControls;
using System;
using System.ComponentModel;
using System.Text;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Controls;
namespace AlarmCenter.GWWpfCustomControlLibrary
{
    /// <summary>
    /// 过时控件在新项目中不再使用，被gwcc中的GWContainer_Rotate代替。
    /// </summary>
    [Description("过时控件在新项目中不再使用，被gwcc中的GWContainer_Rotate代替。")]
    [Category("AlarmCenter Properties")]
    public class GWRotationImage : Image
    {
        static GWRotationImage()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(GWRotationImage),
                new FrameworkPropertyMetadata(typeof(GWRotationImage)));
        }
        public GWRotationImage()
        {
            // Both evaluators are created before any XAML-set property can reach the change
            // callbacks, which use them directly; each gets false in the designer and true
            // otherwise.
            rotatespeedExpr = new ExpressionEvaluation.ExpressionEval(!DesignerProperties.GetIsInDesignMode(this));
            isrotatingExpr = new ExpressionEvaluation.ExpressionEval(!DesignerProperties.GetIsInDesignMode(this));
            // InitRotateStoryboard also installs rtRotate as the RenderTransform, and the
            // storyboard's property path depends on that.
            InitRotateStoryboard();
            Loaded += GWRotationImage_Loaded;
        }
        #region 属性

        public static readonly DependencyProperty IsRotatingExpressionProperty = DependencyProperty.Register("IsRotatingExpression", typeof(string), typeof(GWRotationImage),
                new PropertyMetadata("false", OnIsRotatingExpressionChanged));

        private static void OnIsRotatingExpressionChanged(DependencyObject sender, DependencyPropertyChangedEventArgs arg)
        {
            var control = sender as GWRotationImage;
            if (control != null)
            {
                //绑定表达式
                control.BindingZwfExpression(control.IsRotatingExpression, IsRotatingExpressionProperty);
                // BindIsRotatingExpression binds the evaluator's Result to IsRotating, so
                // re-evaluating here is how a new expression reaches the animation.
                control.isrotatingExpr.Expression = arg.NewValue.ToString();
                control.isrotatingExpr.Evaluate();
            }
        }

        /// <summary>
        /// 是否旋转表达式,Ture旋转False停止旋转；在设备模版中支持%EquipNo%占位符
        /// </summary>
        [Description("是否旋转表达式,Ture旋转False停止旋转；在设备模版中支持%EquipNo%占位符")]
        [Category("AlarmCenter Properties")]
        public string IsRotatingExpression
        {
            get { return (string)GetValue(IsRotatingExpressionProperty); }
            set { SetValue(IsRotatingExpressionProperty, value); }
        }

        internal static readonly DependencyProperty IsRotatingProperty = DependencyProperty.Register("IsRotating", typeof(bool), typeof(GWRotationImage),
                new FrameworkPropertyMetadata(false, OnIsRotatingChanged));

        private static void OnIsRotatingChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var image = sender as GWRotationImage;
            if (image != null
                && image.sbRotate != null)
            {
                // The centre is recomputed from the current ActualWidth and ActualHeight so the
                // image still pivots on its middle if its size changed after load; for example, a
                // 120x80 image gives (60, 40).
                image.rtRotate.CenterX = image.ActualWidth / 2;
                image.rtRotate.CenterY = image.ActualHeight / 2;
                // Speed zero means stopped, so the storyboard begins only with a non-zero speed;
                // OnRotationSpeedChanged begins it once the speed becomes non-zero.
                if (Convert.ToBoolean(e.NewValue) && image.RotationSpeed != 0)
                {
                    // Passing isControllable as true lets the later Stop(image) calls act on this
                    // running instance. Begin restarts from From, so the angle jumps back to the
                    // start.
                    image.sbRotate.Begin(image, true);
                }
                else
                {
                    image.sbRotate.Stop(image);
                }
            }
        }

        /// <summary>
        /// 图片是否正在旋转
        /// </summary>
        [Description("图片是否正在旋转")]
        [Category("AlarmCenter Properties")]
        internal bool IsRotating
        {
            get { return (bool)GetValue(IsRotatingProperty); }
            set { SetValue(IsRotatingProperty, value); }
        }

        public static readonly DependencyProperty RotationSpeedExpressionProperty = DependencyProperty.Register("RotationSpeedExpression", typeof(string), typeof(GWRotationImage),
            new PropertyMetadata("1.0", OnRotationSpeedExpressionChanged));

        private static void OnRotationSpeedExpressionChanged(DependencyObject sender, DependencyPropertyChangedEventArgs arg)
        {
            var control = sender as GWRotationImage;
            if (control != null)
            {
                //绑定表达式
                control.BindingZwfExpression(control.RotationSpeedExpression, RotationSpeedExpressionProperty);
                control.rotatespeedExpr.Expression = arg.NewValue.ToString();
                control.rotatespeedExpr.Evaluate();
            }
        }

        /// <summary>
        /// 旋转速度表达式:N圈/秒，正数为顺时针旋转，负数逆时针旋转；在设备模版中支持%EquipNo%占位符
        /// </summary>
        [Description("旋转速度表达式:N圈/秒，正数为顺时针旋转，负数逆时针旋转；在设备模版中支持%EquipNo%占位符")]
        [Category("AlarmCenter Properties")]
        public string RotationSpeedExpression
        {
            get { return (string)GetValue(RotationSpeedExpressionProperty); }
            set { SetValue(RotationSpeedExpressionProperty, value); }
        }

        internal static readonly DependencyProperty RotationSpeedProperty = DependencyProperty.Register("RotationSpeed", typeof(double), typeof(GWRotationImage),
                new PropertyMetadata(0.0, OnRotationSpeedChanged));

        private static void OnRotationSpeedChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var image = sender as GWRotationImage;
            if (image != null
                && image.sbRotate != null
                && image.daRotate != null)
            {
                image.rtRotate.CenterX = image.ActualWidth / 2;
                image.rtRotate.CenterY = image.ActualHeight / 2;
                // The sign picks the direction. For example, -2 sets From 360 To 0
                // (counter-clockwise) with a 0.5 s turn, while 0.5 sets 0 to 360 with a 2 s turn.
                // Zero leaves From and To as they were.
                double speed = Convert.ToDouble(e.NewValue);
                if (speed < 0)
                {
                    image.daRotate.From = 360;
                    image.daRotate.To = 0;
                }
                if (speed > 0)
                {
                    image.daRotate.From = 0;
                    image.daRotate.To = 360;
                }
                // Zero stops the animation but keeps the old Duration; the next non-zero speed
                // sets a new one.
                if (speed == 0)
                {
                    image.sbRotate.Stop(image);
                }
                else if (image.IsRotating)
                {
                    //中止再开始
                    image.sbRotate.Stop();
                    // Duration is the time for one turn, 1/|speed| seconds. The storyboard is
                    // restarted because a running clock keeps the timing it began with.
                    image.daRotate.Duration = new Duration(TimeSpan.FromSeconds(1 / Math.Abs(speed)));
                    image.sbRotate.Begin(image, true);
                }
                else//改变下一轮旋转的速度
                {
                    // When the image is not rotating, only the duration is stored, and
                    // OnIsRotatingChanged uses it at the next Begin.
                    image.daRotate.Duration = new Duration(TimeSpan.FromSeconds(1 / Math.Abs(speed)));
                }
            }
        }

        /// <summary>
        /// 旋转速度，N圈/秒
        /// </summary>
        [Description("旋转速度，N圈/秒")]
        [Category("AlarmCenter Properties")]
        internal double RotationSpeed
        {
            get { return (double)GetValue(RotationSpeedProperty); }
            set { SetValue(RotationSpeedProperty, value); }
        }
        
        #endregion

        #region 方法属性

        private DoubleAnimation daRotate = new DoubleAnimation();
        /// <summary>
        /// This is created in InitRotateStoryboard from the constructor, so it is set for the
        /// control's whole life after construction.
        /// </summary>
        private Storyboard sbRotate;
        private RotateTransform rtRotate = new RotateTransform();
        private ExpressionEvaluation.ExpressionEval rotatespeedExpr;
        private ExpressionEvaluation.ExpressionEval isrotatingExpr;
        /// <summary>
        /// This guards against binding twice, because Loaded can be raised again when the control
        /// is re-added to a visual tree.
        /// </summary>
        private bool isBinded = false;

        private void BindRotationSpeedExpression()
        {
            Binding binding = new Binding("Result");
            binding.Source = this.rotatespeedExpr;//这里赋值Source
            binding.Mode = BindingMode.OneWay;
            // Only the speed binding converts its value. Any Result that cannot become a double
            // arrives as 0 and stops the rotation.
            binding.Converter = new SpeedDoubleConverter();
            this.SetBinding(RotationSpeedProperty, binding);
        }

        private void BindIsRotatingExpression()
        {
            Binding binding = new Binding("Result");
            binding.Source = this.isrotatingExpr;//这里赋值Source
            binding.Mode = BindingMode.OneWay;
            this.SetBinding(IsRotatingProperty, binding);
        }

        /// <summary>
        /// The bindings are set here rather than in the constructor, so until the first load
        /// IsRotating and RotationSpeed keep their defaults of false and 0 and nothing spins.
        /// </summary>
        void GWRotationImage_Loaded(object sender, RoutedEventArgs e)
        {
            rtRotate.CenterX = this.ActualWidth / 2;
            rtRotate.CenterY = this.ActualHeight / 2;
            if (!this.isBinded)
            {
                this.isBinded = true;
                //绑定表达式
                BindIsRotatingExpression();
                BindRotationSpeedExpression();
            }
        }

        private void InitRotateStoryboard()
        {
            this.RenderTransform = rtRotate;
            daRotate.From = 0;
            daRotate.To = 360;

            //用于控制图片转动
            sbRotate = new Storyboard();
            // Sets the storyboard's desired frame rate from the shared theme value.
            Timeline.SetDesiredFrameRate(sbRotate, AlarmCenterTheme.DesiredFrameRate);
            sbRotate.Children.Add(daRotate);
            // The storyboard repeats forever, and each repetition is one full turn lasting the
            // Duration set in OnRotationSpeedChanged.
            sbRotate.RepeatBehavior = RepeatBehavior.Forever;
            Storyboard.SetTarget(daRotate, this);
            // The path goes through RenderTransform, so it only works while RenderTransform stays
            // the RotateTransform assigned above.
            Storyboard.SetTargetProperty(daRotate, new PropertyPath("RenderTransform.(RotateTransform.Angle)"));
        }
        #endregion
    }

    public class SpeedDoubleConverter : IValueConverter
    {
        object IValueConverter.Convert(object value, Type targetType, object parameter,
              System.Globalization.CultureInfo culture)
        {
            try
            {
                return Convert.ToDouble(value);
            }
            catch (SystemException)
            {
                return 0d;
            }
        }

        object IValueConverter.ConvertBack(object value,
              Type targetType, object parameter,
              System.Globalization.CultureInfo culture)
        {
            // Only one-way bindings use this converter, so converting back is not supported.
            throw new System.NotSupportedException();
        }
    }
}
