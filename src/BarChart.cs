/*
 * A progress bar whose value and alarm colour both come from expressions. Setting ValueExpression
 * or AlarmExpression passes the text to BindingZwfExpression, then loads it into this control's
 * own ExpressionEval and evaluates it. Once the template is applied, ProgressBar.Value is bound
 * one-way to the first evaluator's Result through BarValueDoubleConverter, and IsAlarm is bound to
 * the second evaluator's Result. Each change of IsAlarm swaps Foreground between AlarmBrush and
 * NormalBrush. The constructor creates both evaluators, so they exist before any property callback
 * can run on an instance.
 */
using System;
using System.Windows;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

using AlarmCenter.GWWPFControls;

namespace AlarmCenter.GWWpfCustomControlLibrary
{
	[Description("过时控件在新项目中不再使用，被gwcc中的GWChart_Bar代替。"), Category("AlarmCenter Properties")]
	public class BarChart : ProgressBar
	{
		public static readonly DependencyProperty ValueExpressionProperty;
		public static readonly DependencyProperty AlarmExpressionProperty;
		public static readonly DependencyProperty IsAlarmProperty;
		public static readonly DependencyProperty NormalBrushProperty;
		public static readonly DependencyProperty AlarmBrushProperty;
		
		/// <summary>
		/// Registers the five properties. Only the two expression properties and IsAlarm get change
		/// callbacks; the two brushes are read only when IsAlarm changes.
		/// </summary>
		static BarChart()
		{
			ValueExpressionProperty = DependencyProperty.Register("ValueExpression", typeof(string), typeof(BarChart),
			                                          new PropertyMetadata(string.Empty, 
			                                                               new PropertyChangedCallback(OnValueExpressionPropertyChanged)));
				
			AlarmExpressionProperty = DependencyProperty.Register("AlarmExpression", typeof(string), typeof(BarChart),
			                                          new PropertyMetadata(string.Empty, 
			                                                               new PropertyChangedCallback(OnAlarmExpressionPropertyChanged)));
				
			IsAlarmProperty = DependencyProperty.Register("IsAlarm", typeof(bool), typeof(BarChart),
			                                              new PropertyMetadata(false, 
			                                                                   new PropertyChangedCallback(OnIsAlarmChanged)));
			
			NormalBrushProperty = DependencyProperty.Register("NormalBrush", typeof(Brush), typeof(BarChart),
			                                                 new PropertyMetadata(null));
			
			AlarmBrushProperty = DependencyProperty.Register("AlarmBrush", typeof(Brush), typeof(BarChart),
			                         new PropertyMetadata(null));
			
			// Points the default style key at BarChart, so BarChart's theme style supplies the
			// template rather than ProgressBar's.
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(BarChart),
			                                           new FrameworkPropertyMetadata(typeof(BarChart)));
		}
		
		/// <summary>
		/// Runs on every change of ValueExpression, which can come before OnApplyTemplate; the
		/// evaluated Result is picked up once BindValueExpression binds Value to it.
		/// </summary>
		private static void OnValueExpressionPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs arg)
		{
			BarChart chart = sender as BarChart;
			
			if (chart != null) {
				GWControlStatic.BindingZwfExpression(chart, chart.ValueExpression, BarChart.ValueExpressionProperty);

				chart.Expr.Expression = chart.ValueExpression;
				chart.Expr.Evaluate();
			}
		}
		
		[Description("柱状图Value值表达式；在设备模版中支持%EquipNo%占位符"), Category("AlarmCenter Properties")]
		public string ValueExpression
		{
			get{ return (string)GetValue(ValueExpressionProperty);}
			set{ SetValue(ValueExpressionProperty, value); }
		}
		
		private static void OnAlarmExpressionPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs arg)
		{
			BarChart chart = sender as BarChart;
			
			if (chart != null) {
				GWControlStatic.BindingZwfExpression(chart, chart.AlarmExpression, BarChart.AlarmExpressionProperty);

				chart.almExpr.Expression = chart.AlarmExpression;
				chart.almExpr.Evaluate();
			}
		}
		
		[Description("柱状图报警表达式；在设备模版中支持%EquipNo%占位符"), Category("AlarmCenter Properties")]
		public string AlarmExpression
		{
			get{ return (string)GetValue(AlarmExpressionProperty);}
			set{ SetValue(AlarmExpressionProperty, value); }
		}
		
		/// <summary>
		/// There is no CLR setter; the value is supplied by the binding to almExpr.Result made in
		/// BindAlarmExpression.
		/// </summary>
		public bool IsAlarm {
			get { return (bool)GetValue(IsAlarmProperty); }
		}
		
		/// <summary>
		/// Foreground is set only here, so a later change to NormalBrush or AlarmBrush shows only
		/// at the next change of IsAlarm. While IsAlarm stays at its default false, Foreground is
		/// left untouched.
		/// </summary>
		private static void OnIsAlarmChanged(DependencyObject sender, DependencyPropertyChangedEventArgs arg)
		{
			BarChart chart = sender as BarChart;
			
			if (chart != null) {
				if (Convert.ToBoolean(arg.NewValue)) {
					chart.Foreground = chart.AlarmBrush;
				} else {
					chart.Foreground = chart.NormalBrush;
				}
			}
		}
		
		[Description("正常状态颜色画刷"), Category("AlarmCenter Properties")]
		public Brush NormalBrush {
			get { return (Brush)GetValue(NormalBrushProperty); }
			set { SetValue(NormalBrushProperty, value); }
		}
		
		[Description("报警状态颜色画刷"), Category("AlarmCenter Properties")]
		public Brush AlarmBrush {
			get { return  (Brush)GetValue(AlarmBrushProperty); }
			set { SetValue(AlarmBrushProperty, value); }
		}
		
		/// <summary>
		/// Expr evaluates ValueExpression and almExpr evaluates AlarmExpression; each feeds exactly
		/// one bound property.
		/// </summary>
		private ExpressionEvaluation.ExpressionEval Expr;
		private ExpressionEvaluation.ExpressionEval almExpr;
		public BarChart()
		{
			// The argument is false in the designer and true at run time.
			Expr = new ExpressionEvaluation.ExpressionEval(!DesignerProperties.GetIsInDesignMode(this));
			almExpr = new ExpressionEvaluation.ExpressionEval(!DesignerProperties.GetIsInDesignMode(this));
		}
		
		/// <summary>
		/// Both bindings are made again on every template application; SetBinding replaces any
		/// earlier binding on the same property.
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			
			BindValueExpression();
			BindAlarmExpression();
		}
		
		/// <summary>
		///更新Value值 
		/// </summary>
		private void BindValueExpression()
		{
			Binding bind = new Binding("Result");
			bind.Source = Expr;
			bind.Mode = BindingMode.OneWay;
			// A Result that cannot be made a double shows as 0 instead of failing the binding.
			bind.Converter = new BarValueDoubleConverter();
			
			SetBinding(ProgressBar.ValueProperty, bind);
		}
		
		/// <summary>
		/// 更新IsAlarm值
		/// </summary>
		private void BindAlarmExpression()
		{
			Binding bind = new Binding("Result");
			bind.Source = almExpr;
			bind.Mode = BindingMode.OneWay;

			// No converter is set, so the Result reaches the bool IsAlarm property through the
			// binding's default conversion.
			SetBinding(BarChart.IsAlarmProperty, bind);
		}
	}
	
	/// <summary>
	/// Turns any value into a double for ProgressBar.Value. For example, "12.5" gives 12.5, parsed
	/// with the thread's current culture rather than the culture argument, and "abc" gives 0.0.
	/// </summary>
	public class BarValueDoubleConverter : System.Windows.Data.IValueConverter
	{
		object System.Windows.Data.IValueConverter.Convert(object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
		{
			try {
				return System.Convert.ToDouble(value);
			} catch (SystemException) {
				return 0.0;
			}
		}
		
		object System.Windows.Data.IValueConverter.ConvertBack(object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
