/*
 * Draws a two-slice 3D pie into the template's MainViewport and also defines several value
 * converters. PercentAExpression is evaluated by an ExpressionEval whose Result is bound to
 * PercentA. Each change of PercentA or PercentB, and each template application, makes CreatePie
 * clear the earlier drawing and build slice A from angle 0, with slice B right after it.
 * CreateSlice builds an extruded fan mesh, binds its colour to BrushA or BrushB and its outward
 * shift to PopOutDistance, then DrawTextHorizontal adds a percentage label. Mouse enter lifts a
 * slice and swaps in a lit material group; mouse leave puts it back.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using System.Windows.Data;
using System.ComponentModel;

using AlarmCenter.Core;
using AlarmCenter.GWWPFControls;

namespace AlarmCenter.GWWpfCustomControlLibrary
{
	/// <summary>
	/// If the template has no Viewport3D named MainViewport, CreatePie returns at once and nothing
	/// is drawn.
	/// </summary>
	[TemplatePart(Name = "MainViewport", Type = typeof(Viewport3D))]
	[Description("过时控件在新项目中不再使用，被gwcc中的GWChart_Pie3D代替。"), Category("AlarmCenter Properties")]
	public class PieChart3D : Control
	{
		public static readonly DependencyProperty PercentAExpressionProperty;
		public static readonly DependencyProperty PercentAProperty;
		public static readonly DependencyProperty PercentBProperty;
		public static readonly DependencyProperty BrushAProperty;
		public static readonly DependencyProperty BrushBProperty;
		public static readonly DependencyProperty PopOutDistanceProperty;
		public static readonly DependencyProperty LookDirectionProperty;

		static PieChart3D()
		{
			PercentAExpressionProperty = DependencyProperty.Register("PercentAExpression", typeof(string), typeof(PieChart3D),
			                                               new PropertyMetadata(string.Empty,
			                                                   new PropertyChangedCallback(OnPercentAExpressionPropertyChanged)));
			
			// PercentA defaults to 0.2; a change to either percentage redraws the whole pie.
			PercentAProperty = DependencyProperty.Register("PercentA", typeof(double), typeof(PieChart3D),
			                                               new PropertyMetadata(0.2, new PropertyChangedCallback(PercentagesPropertyChangedCallback)));
			
			// Any PercentB other than 0 is used as slice B's span exactly as given, so PercentA +
			// PercentB need not add up to 1.
			PercentBProperty = DependencyProperty.Register("PercentB", typeof(double), typeof(PieChart3D),
			                                               new PropertyMetadata(0.0, new PropertyChangedCallback(PercentagesPropertyChangedCallback)));
			
			BrushAProperty = DependencyProperty.Register("BrushA", typeof(Brush), typeof(PieChart3D),
			                                             new PropertyMetadata(new SolidColorBrush(Colors.Blue)));
			
			BrushBProperty = DependencyProperty.Register("BrushB", typeof(Brush), typeof(PieChart3D),
			                                             new PropertyMetadata(new SolidColorBrush(Colors.Red)));
			
			PopOutDistanceProperty = DependencyProperty.Register("PopOutDistance", typeof(double), typeof(PieChart3D),
			                                                     new PropertyMetadata(2.0));
			
			LookDirectionProperty = DependencyProperty.Register("LookDirection", typeof(Vector3D), typeof(PieChart3D),
			                                                    new PropertyMetadata(new Vector3D(0,1,-1)));
			
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(PieChart3D),
			                                          new FrameworkPropertyMetadata(typeof(PieChart3D)));
		}

		/// <summary>
		/// Runs on each change of PercentAExpression. The new Result reaches PercentA through the
		/// binding made in OnApplyTemplate, and PercentA's own callback then redraws.
		/// </summary>
		private static void OnPercentAExpressionPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs arg)
		{
			PieChart3D chart = sender as PieChart3D;
			
			if (chart != null) {
				GWControlStatic.BindingZwfExpression(chart, chart.PercentAExpression, PieChart3D.PercentAExpressionProperty);
				
				chart.Expr.Expression = chart.PercentAExpression;
				chart.Expr.Evaluate();
			}
		}
		/// <summary>
		/// 饼图A百分比
		/// </summary>
		[Description("饼图第一部分百分比绑定表达式，值应在0-1之间；在设备模版中支持%EquipNo%占位符"), Category("AlarmCenter Properties")]
		public string PercentAExpression 
		{
			get { return (string)GetValue(PercentAExpressionProperty); }
			set { SetValue(PercentAExpressionProperty, value); }
		}
		
		[Description("饼图第一部分百分比，例如0.2"), Category("AlarmCenter Properties")]
		public double PercentA 
		{
			get { return (double)GetValue(PercentAProperty); }
			
			private set { SetValue(PercentAProperty, value); }
		}
		
		[Description("饼图第二部分百分比，默认为0.0，此时实际为1-percentA"), Category("AlarmCenter Properties")]
		public double PercentB {
			get { return (double)GetValue(PercentBProperty); }
			
			private set { SetValue(PercentBProperty, value); }
		}
		
		private static void PercentagesPropertyChangedCallback(DependencyObject sender, DependencyPropertyChangedEventArgs arg)
		{
			PieChart3D chart = sender as PieChart3D;
			
			if (chart != null) {
				chart.CreatePie();
			}
		}
		
		[Description("饼图第一部分填充画刷,默认为蓝色"), Category("AlarmCenter Properties")]
		public Brush BrushA{
			get { return (Brush)GetValue(BrushAProperty); }
			set { SetValue(BrushAProperty, value); }
		}
		
		[Description("饼图第二部分填充画刷，默认为红色"), Category("AlarmCenter Properties")]
		public Brush BrushB {
			get { return (Brush)GetValue(BrushBProperty); }
			set { SetValue(BrushBProperty, value); }
		}
		
		[Description("各部分扇形的顶点距离饼图中心原点的偏移量，默认为2.0"), Category("AlarmCenter Properties")]
		public double PopOutDistance{
			get { return (double)GetValue(PopOutDistanceProperty); }
			set { SetValue(PopOutDistanceProperty, value); }
		}
		
		[Description("观看三维饼图模型的Camera视角方向，默认为（0,1,-1）；俯视为(0,0,-1)"), Category("AlarmCenter Properties")]
		public Vector3D LookDirection{
			get { return (Vector3D)GetValue(LookDirectionProperty); }
			set { SetValue(LookDirectionProperty, value); }
		}
		
		private Viewport3D mainViewport;
		private ExpressionEvaluation.ExpressionEval Expr;
		public PieChart3D()
		{
			Expr = new ExpressionEvaluation.ExpressionEval(!DesignerProperties.GetIsInDesignMode(this));
		}
		
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			
			// Looked up again on each template application, so a new template's viewport replaces
			// the old one.
			mainViewport = GetTemplateChild("MainViewport") as Viewport3D;
			
				// The binding sets PercentA, which may already redraw through its callback.
				// CreatePie is still called so the pie appears even when PercentA keeps its
				// default and no callback fires.
				BindPercentAExpression();
				CreatePie();
		}
		
		private void BindPercentAExpression()
		{
			Binding bind = new Binding("Result");
			bind.Source = Expr;
			bind.Mode = BindingMode.OneWay;
			// A non-numeric Result becomes 0.0. That draws slice A with no span and, while
			// PercentB is 0, slice B as the full circle.
			bind.Converter = new PercentADoubleConverter();
			
			SetBinding(PieChart3D.PercentAProperty, bind);
		}
		
		private void CreatePie()
		{
			if (mainViewport == null) return;
			
			// Child 0 of the viewport is kept, and everything after it (the slices and labels of
			// the previous draw) is removed. Repeating RemoveAt(1) count-1 times clears positions
			// 1 onward; a viewport with 0 or 1 children is left as it is.
			int count = mainViewport.Children.Count;
			for(int i = 1; i < count; i++) {
				mainViewport.Children.RemoveAt(1);
			}
			
			// Angles are fractions of a full turn. With PercentA 0.2 and PercentB 0, slice A spans
			// 0 to 0.2 and slice B spans 0.2 to 1.0.
			CreateSlice(this.PercentA, 0, "BrushA");
			
			if (this.PercentB == 0) {
				CreateSlice(1-this.PercentA, this.PercentA,  "BrushB");
			} else {
				CreateSlice(this.PercentB, this.PercentA, "BrushB");
			}
		}
		
		/// <summary>
		/// Builds a slice spanning percent turns from currentAngle turns, adds it and its label to
		/// the viewport, and returns it. Angle 0 lies on the -Y axis; a rim point at angle t is (20
		/// sin 2πt, -20 cos 2πt).
		/// </summary>
		private ModelUIElement3D CreateSlice(double percent, double currentAngle, string pieBrush)
		{
			double popOutDistance = this.PopOutDistance;
			
			double sliceRadius = 20;
			double sliceHeight = sliceRadius * 0.25;
			
			// This is the slice's middle angle in radians. With currentAngle 0.2 and percent 0.8
			// it is 0.6 turn, about 3.77 rad, so PopOutDistance 2 gives a shift of about (-1.18,
			// 1.62).
			double translationAngle = (currentAngle + percent/2)*2*Math.PI;
			Point translation = new Point(popOutDistance * System.Math.Sin( translationAngle ), -popOutDistance * System.Math.Cos( translationAngle ));
			
			// A rim point at the middle angle, used only to place the label; for a slice spanning
			// 0 to 0.2 it is about (11.76, -16.18).
			Point starting = new Point (sliceRadius * System.Math.Sin((currentAngle + percent/2) * 2 * Math.PI), -sliceRadius * Math.Cos((currentAngle + percent/2)*2*Math.PI));
			
			ModelUIElement3D pieSlice = new ModelUIElement3D();
			GeometryModel3D triangleModel = new GeometryModel3D();
			
			DiffuseMaterial trianglesMaterial = new DiffuseMaterial();
			// The brush is bound by property name to BrushA or BrushB, so a brush change recolours
			// the slice without a rebuild.
			Binding myBrush = new Binding(pieBrush);
			myBrush.Source = this;
			myBrush.Mode = BindingMode.OneWay;
			BindingOperations.SetBinding(trianglesMaterial, DiffuseMaterial.BrushProperty, myBrush);
			triangleModel.Material = trianglesMaterial;
			
			MeshGeometry3D triangleMesh = new MeshGeometry3D();
			triangleModel.Geometry = triangleMesh;
			
			// Each step is 0.005 turn (1.8°), 200 per circle, and the count is truncated: 0.203
			// gives 40 steps, so the rim stops at 0.2 turn. Position 0 is the centre, and the loop
			// adds vertexNumber + 1 rim points, 41 for a 0.2 slice.
			int vertexNumber = (int)(percent * 200);
			triangleMesh.Positions.Add(new Point3D(0,0,0));
			for (int i = 0; i <= vertexNumber; i++) {
				Point pt = new Point(sliceRadius * System.Math.Sin(currentAngle * 2 * Math.PI),
				                     - sliceRadius * Math.Cos(currentAngle * 2 * Math.PI));
				currentAngle += 0.005;
				triangleMesh.Positions.Add(new Point3D(pt.X, pt.Y, 0));
			}
			// From here vertexNumber is the number of front points including the centre (42 for a
			// 0.2 slice). Front point k gets its back copy at k + vertexNumber, and the back
			// centre sits at vertexNumber.
			vertexNumber = triangleMesh.Positions.Count;
			for (int i = 0; i < vertexNumber; i++)
				CreateTriangle(triangleMesh, 0, i+1, i+2);
			// The back copies sit at z = -3 and give the slice its depth.
			for (int i = 0; i < vertexNumber; i++)
				triangleMesh.Positions.Add(new Point3D(triangleMesh.Positions[i].X,
				                                       triangleMesh.Positions[i].Y, -3));
			// These two triangles close the flat wall along the start edge, using the front
			// centre, front rim point 1 and their back copies vertexNumber and vertexNumber+1.
			CreateTriangle(triangleMesh, 0, vertexNumber+1, 1);
			CreateTriangle(triangleMesh, vertexNumber, vertexNumber+1, 0);
			// These two close the flat wall along the end edge, using the last front rim point
			// vertexNumber-1, its back copy at the last position, and both centres.
			CreateTriangle(triangleMesh, vertexNumber, vertexNumber-1, triangleMesh.Positions.Count-1);
			CreateTriangle(triangleMesh, vertexNumber, 0, vertexNumber -1);
			
			// Each pair of triangles forms one quad of the curved outer wall between front rim
			// point i and its back copy; the last rim point, vertexNumber-1, has no next one.
			for (int i = 1; i < vertexNumber - 1; i ++ ) {
				CreateTriangle(triangleMesh, i, i + vertexNumber, i + 1);
				CreateTriangle(triangleMesh, i + 1, i + vertexNumber, i + vertexNumber + 1);
			}
			
			pieSlice.Model = triangleModel;
			pieSlice.MouseEnter += new System.Windows.Input.MouseEventHandler(pieSlice_MouseEnter);
			pieSlice.MouseLeave += new System.Windows.Input.MouseEventHandler(pieSlice_MouseLeave);
			
			Binding myPopOutTranslate = new Binding("PopOutDistance");
			myPopOutTranslate.Source = this;
			myPopOutTranslate.Mode = BindingMode.OneWay;
			// The converter rebuilds the same shift as translation from the current
			// PopOutDistance, with translationAngle as its parameter, so the slice follows later
			// PopOutDistance changes.
			myPopOutTranslate.Converter = new PopOutTranslationConverter();
			myPopOutTranslate.ConverterParameter = translationAngle;
			BindingOperations.SetBinding(pieSlice, ModelUIElement3D.TransformProperty, myPopOutTranslate);
			
			this.mainViewport.Children.Add(pieSlice);
			
			// The label is measured against 100 by 30. Left of or below the centre it moves out by
			// its measured size divided by 3.4; otherwise it is nudged 1 unit. The result is cut
			// to whole units.
			double pctx = 0;
			double pcty = 0;
			double pctheight = 0;
			TextBlock pctText = new TextBlock();
			// P0 formats the fraction as a whole percentage in the current culture, e.g. 0.2 as
			// 20% in en-US.
			pctText.Text = String.Format("{0:P0}", percent);
			pctText.Measure(new Size(100, 30));
			if (starting.X < 0) pctx = starting.X - pctText.DesiredSize.Width/3.4;
			else pctx = starting.X + 1;
			if (starting.Y < 0) pcty = starting.Y - pctText.DesiredSize.Height/3.4;
			else pcty = starting.Y + 1;
			
			// The label is shifted by translation as computed here, not through a binding, so it
			// stays where PopOutDistance was at draw time.
			DrawTextHorizontal((int)pctx, (int)pcty, pctText.Text, ref pctheight, translation);
			
			return pieSlice;
		}
		
		/// <summary>
		/// Draws text as a flat textured quad in the z = 0 plane. A TextBlock is painted through a
		/// VisualBrush onto two triangles, and the quad is shifted by PopOutPoint; height receives
		/// the quad's height.
		/// </summary>
		private void DrawTextHorizontal(int offsetX, int offsetY, string text, ref double height, Point PopOutPoint)
		{
			ModelVisual3D wrapper = new ModelVisual3D();
			GeometryModel3D triangleModel = new GeometryModel3D();
			
			DiffuseMaterial material = new DiffuseMaterial();
			VisualBrush vizBrush = new VisualBrush();
			
			TextBlock tb = new TextBlock();
			tb.TextWrapping = TextWrapping.WrapWithOverflow;
			tb.Text = text;
			tb.Measure(new Size(100, 30));
			tb.Height = tb.DesiredSize.Height;
			tb.Width = tb.DesiredSize.Width;
			
			// Foreground and FontSize follow the control through bindings, so restyling the
			// control restyles labels that already exist.
			Binding tbFont = new Binding("Foreground");
			tbFont.Source = this;
			tb.SetBinding(TextBlock.ForegroundProperty, tbFont);
			
			Binding tbFontSize = new Binding("FontSize");
			tbFontSize.Source = this;
			tb.SetBinding(TextBlock.FontSizeProperty, tbFontSize);
			
			vizBrush.Visual = tb;
			material.Brush = vizBrush;
			triangleModel.Material = material;
			
			MeshGeometry3D triangleMesh = new MeshGeometry3D();
			triangleModel.Geometry = triangleMesh;
			
			// The scale is one 3D unit per 4 measured device-independent pixels, so a 40 by 16
			// text gives a 10 by 4 quad.
			height = tb.DesiredSize.Height / 4;
			double width = tb.DesiredSize.Width / 4;
			
			// A quad lying wholly left of or below the origin is pushed a further 1 unit left or 2
			// units down.
			if (offsetX + width < 0) offsetX --;
			if (offsetY + height < 0) offsetY -= 2;
			
			triangleMesh.Positions.Add(new Point3D(offsetX, offsetY, 0));
			triangleMesh.Positions.Add(new Point3D(offsetX + width, offsetY, 0));
			triangleMesh.Positions.Add(new Point3D(offsetX, offsetY + height, 0));
			triangleMesh.Positions.Add(new Point3D(offsetX + width, offsetY + height, 0));
			
			CreateTriangle(triangleMesh, 0, 1, 2);
			CreateTriangle(triangleMesh, 1, 3, 2);
			
			// Texture v runs from 1 at the lower corners to 0 at the upper ones, so the top of the
			// text sits at the quad's larger Y.
			triangleMesh.TextureCoordinates.Add(new Point(0,1));
			triangleMesh.TextureCoordinates.Add(new Point(1,1));
			triangleMesh.TextureCoordinates.Add(new Point(0,0));
			triangleMesh.TextureCoordinates.Add(new Point(1,0));
			
			wrapper.Content = triangleModel;
			wrapper.Transform = new TranslateTransform3D(PopOutPoint.X, PopOutPoint.Y, 0);
			
			this.mainViewport.Children.Add(wrapper);
		}
		
		/// <summary>
		/// WPF treats the side from which the three indices run counter-clockwise as the front
		/// face.
		/// </summary>
		private static void CreateTriangle(MeshGeometry3D mg, int index0, int index1, int index2)
		{
			mg.TriangleIndices.Add(index0);
			mg.TriangleIndices.Add(index1);
			mg.TriangleIndices.Add(index2);
		}
		
		private void pieSlice_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
		{
			ModelUIElement3D pieSlice = sender as ModelUIElement3D;
			
			// Moves the pie slice back in; SetCurrentValue keeps the PopOutDistance binding.
			pieSlice.SetCurrentValue(ModelUIElement3D.TransformProperty, new TranslateTransform3D(pieSlice.Transform.Value.OffsetX, pieSlice.Transform.Value.OffsetY, 0));
			
			// Expects the MaterialGroup set on mouse enter, with the slice's own bound diffuse
			// material as its first child; that material is put back.
			MaterialGroup mgx = (pieSlice.Model as GeometryModel3D).Material as MaterialGroup;
			DiffuseMaterial material = mgx.Children[0] as DiffuseMaterial;
			(pieSlice.Model as GeometryModel3D).Material = material;
		}
		
		private void pieSlice_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
		{
			ModelUIElement3D pieSlice = sender as ModelUIElement3D;
			
			// Brings the pie slice out; SetCurrentValue keeps the PopOutDistance binding.
			pieSlice.SetCurrentValue(ModelUIElement3D.TransformProperty, new TranslateTransform3D(pieSlice.Transform.Value.OffsetX, pieSlice.Transform.Value.OffsetY, 3));
			
			MaterialGroup mg = new MaterialGroup();
			
			// Expects the slice's bound DiffuseMaterial, as set when the slice was created or on
			// mouse leave; it goes into the group itself, so BrushA or BrushB still recolours it.
			mg.Children.Add((pieSlice.Model as GeometryModel3D).Material as DiffuseMaterial);
			// A white specular layer with power 10 adds a highlight, and the emissive layer makes
			// the slice glow in its own colour whatever the lighting.
			mg.Children.Add(new SpecularMaterial(Brushes.White, 10));
			// The emissive layer takes the brush object current at hover time, so a brush change
			// during hover updates only the diffuse layer.
			mg.Children.Add(new EmissiveMaterial(((pieSlice.Model as GeometryModel3D).Material as DiffuseMaterial).Brush));
			(pieSlice.Model as GeometryModel3D).Material = mg;
		}
		
		private void pieSlice_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			ModelUIElement3D pieSlice = sender as ModelUIElement3D;
			
			// If the pieSlice has already been popped away, retract the slice and remove the emissive property
			if (pieSlice.Transform.Value.OffsetZ == 3) {
				pieSlice.Transform = new TranslateTransform3D(pieSlice.Transform.Value.OffsetX, pieSlice.Transform.Value.OffsetY, 0);
				MaterialGroup mgx = (pieSlice.Model as GeometryModel3D).Material as MaterialGroup;
				DiffuseMaterial material = new DiffuseMaterial(( mgx.Children[0] as DiffuseMaterial).Brush);
				(pieSlice.Model as GeometryModel3D).Material = material;
			}
			// If the pieSlice has not yet been popped away, pop it away and change the material to emit the diffuse color
			else
			{
				pieSlice.Transform = new TranslateTransform3D(pieSlice.Transform.Value.OffsetX, pieSlice.Transform.Value.OffsetY, 3);
				
				MaterialGroup mg = new MaterialGroup();
				mg.Children.Add(new DiffuseMaterial(((pieSlice.Model as GeometryModel3D).Material as DiffuseMaterial).Brush));
				mg.Children.Add(new SpecularMaterial(Brushes.White, 10));
				mg.Children.Add(new EmissiveMaterial(((pieSlice.Model as GeometryModel3D).Material as DiffuseMaterial).Brush));
				(pieSlice.Model as GeometryModel3D).Material = mg;
			}
		}
	}
	
	/// <summary>
	/// Works like BarValueDoubleConverter: a value that cannot be converted becomes 0.0, which
	/// CreatePie draws as an empty slice A.
	/// </summary>
	public class PercentADoubleConverter : System.Windows.Data.IValueConverter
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
	
	/// <summary>
	/// Maps PopOutDistance to a shift in the z = 0 plane along the slice's middle angle, passed in
	/// radians as the parameter; both must be boxed doubles or the casts throw. For example,
	/// distance 2 at 0.628 rad gives about (1.18, -1.62, 0).
	/// </summary>
	public class PopOutTranslationConverter : System.Windows.Data.IValueConverter
	{
		object System.Windows.Data.IValueConverter.Convert(object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
		{
			double popOutDistance = (double)value;
			double translationAngle = (double)parameter;
			
			Point translation = new Point(popOutDistance * System.Math.Sin( translationAngle ), -popOutDistance * System.Math.Cos( translationAngle ));
			
			return new TranslateTransform3D(translation.X, translation.Y, 0);
		}
		
		object System.Windows.Data.IValueConverter.ConvertBack(object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
	
	/// <summary>
	/// Takes the camera's LookDirection and returns its Position: on the line through the pie's
	/// centre along LookDirection, 55√2 away, so (0,1,-1) gives 0,-55,55 and (0,0,-1) gives 0,0,77.8.
	/// </summary>
	public class CameraPositionConverter : System.Windows.Data.IValueConverter
	{
		object System.Windows.Data.IValueConverter.Convert(object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
		{
			Vector3D lookDirection = (Vector3D)value;
			// Normalizing first makes the distance independent of LookDirection's length; a zero
			// vector yields NaN coordinates.
			lookDirection.Normalize();
			
			return (Point3D)(lookDirection * (-55 * System.Math.Sqrt(2)));
		}
		
		object System.Windows.Data.IValueConverter.ConvertBack(object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
	
	/// <summary>
	/// Chooses a tooltip from two ScrollBarVisibility values. When both are Disabled it returns the
	/// actual-size tooltip text and shows realview.png; otherwise it returns the full-view text and
	/// shows fullview.png. The icon is set on the Image passed as ConverterParameter, as a side
	/// effect of conversion.
	/// </summary>
	public class ButtonContentToolTipConverter : System.Windows.Data.IMultiValueConverter
	{
		public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			Image image = parameter as Image;
			
			// values must hold at least two ScrollBarVisibility entries or these casts throw, and
			// parameter must be an Image for setting Source to succeed.
			ScrollBarVisibility hScroll = (ScrollBarVisibility)values[0];
			ScrollBarVisibility vScroll = (ScrollBarVisibility)values[1];
			
			Uri iconSource;
			string strToolTip;
			if ((hScroll == ScrollBarVisibility.Disabled) && (vScroll == ScrollBarVisibility.Disabled)) {
				strToolTip = ICSharpCode.Core.ResourceService.GetString("AlarmCenter.bin.GWWpfCustomControlLibrary.pgActualSizeToolTip");
				iconSource = new Uri("/GWWpfCustomControlLibrary;component/Images/realview.png", UriKind.Relative);
			} else {
				strToolTip = ICSharpCode.Core.ResourceService.GetString("AlarmCenter.bin.GWWpfCustomControlLibrary.pgFullViewToolTip");
				iconSource = new Uri("/GWWpfCustomControlLibrary;component/Images/fullview.png", UriKind.Relative);
			}
			
			image.Source = new System.Windows.Media.Imaging.BitmapImage(iconSource);
			
			return strToolTip;
		}
		
		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
