/*
 * Hosts one configuration page inside a templated scroll viewer and adds zoom, drag-panning, jumps
 * to an alarm position and workbench pad switching. The constructor looks up a help path in the
 * database and hooks Loaded. OnApplyTemplate then fetches the template parts, wires the mouse
 * handlers and, when zoom is on, wraps the content in a Viewbox. It also prepares right-click
 * capture of positions and the jump storyboard, then switches to full view. On Loaded, DoAttach
 * consumes the stored position string and the page's pad settings are applied.
 * AddViewbox2ScrollRoot must run before InitAlarm2DPositonVisibility and
 * InitStoryTurn2AlarmPosition, because both read rootViewbox.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using ICSharpCode.SharpDevelop.Gui;
using ICSharpCode.SharpDevelop;
using System.Windows.Media.Animation;
using System.Data;
using AvalonDock;

using ICSharpCode.Core;
using AlarmCenter.DataCenter;
using AlarmCenter.Core;

namespace AlarmCenter.GWWpfCustomControlLibrary
{
	/// <summary>
	/// 表示一个基本标签页面，它是所有组态页面内容的根节点。
	/// </summary>
	[TemplatePart(Name = "PageScrollViewer", Type = typeof(ScrollViewer))]
	[TemplatePart(Name = "BtnSetViewboxFullOrReal", Type = typeof(Button))]
	[Description("表示一个基本标签页面，它是所有组态页面内容的根节点。"), Category("AlarmCenter Properties")]
	public class GWPageContentControl : ContentControl, IGWPageContent
	{
		#region 资源字符串初始化

		/// <summary>
		/// Both tooltip strings are filled from the resource service in the static constructor,
		/// before any instance exists.
		/// </summary>
		public static string ckbAlarmPositonTooltip;
		public static string tbAlarmPositonTooltip;

		#endregion


		#region 依赖属性注册和访问器

		/// <summary>
		/// Holds arbitrary toolbar content; if it is non-null when the template is applied, the
		/// SP_PageTools panel is made visible and its toggle button is wired.
		/// </summary>
		public static readonly DependencyProperty PageToolsProperty = DependencyProperty.Register("PageTools", typeof(object), typeof(GWPageContentControl), new PropertyMetadata(null));
		[Description("页面工具栏内容"), Category("AlarmCenter Properties")]
		public object PageTools
		{
			get
			{
				return GetValue(PageToolsProperty);
			}
			set
			{
				SetValue(PageToolsProperty, value);
			}
		}


		/// <summary>
		/// Defaults to true and is flipped by btnShowPageTools_Click; the two fields below are
		/// fetched from the template in OnApplyTemplate.
		/// </summary>
		public static readonly DependencyProperty IsPageToolsVisibleProperty = DependencyProperty.Register("IsPageToolsVisible", typeof(bool), typeof(GWPageContentControl), new PropertyMetadata(true));
		private StackPanel spPageTools;
		private Button btnShowPageTools;
		[Description("当页面工具栏有内容时，展开或隐藏工具栏"), Category("AlarmCenter Properties")]
		public bool IsPageToolsVisible
		{
			get
			{
				return (bool)GetValue(IsPageToolsVisibleProperty);
			}
			set
			{
				SetValue(IsPageToolsVisibleProperty, value);
			}
		}

		#endregion

		#region IGWPageContent


		/// <summary>
		/// Starts false and is set to true by ShowOrHidePadWhenLoaded on the first Loaded outside
		/// the designer. The Loaded handler calls DoAttach only while it is still false, so the
		/// stored position is applied once.
		/// </summary>
		public bool HasBeenLoaded
		{
			get;
			set;
		}
		/// <summary>
		/// 该页面实例对象的导航板显示方式:
		/// 	如果值为 null,表示不改变显示状态
		/// 	如果值为 true,表示显示；如果值为 false,表示隐藏
		/// </summary>
		[Description("打开或切换到本页面时，是否显示[导航面板]；默认为自动，勾选为强制显示，不勾选为强制隐藏。"), Category("AlarmCenter 页面面板显示")]
		public bool? ShowNavigationPad
		{
			get;
			set;
		}
		/// <summary>
		/// 该页面实例对象的设备列表显示方式:
		/// 如果值为 null,表示不改变显示状态
		/// 如果值为 true,表示显示；如果值为 false,表示隐藏
		/// </summary>
		[Description("打开或切换到本页面时，是否显示[设备列表]；默认为自动，勾选为强制显示，不勾选为强制隐藏。"), Category("AlarmCenter 页面面板显示")]
		public bool? ShowEquipListPad
		{
			get;
			set;
		}
		/// <summary>
		/// 该页面实例对象的系统快照显示方式:
		///  如果值为 null,表示不改变显示状态
		///  如果值为 true,表示显示；如果值为 false,表示隐藏
		/// </summary>
		[Description("打开或切换到本页面时，是否显示[系统快照]；默认为自动，勾选为强制显示，不勾选为强制隐藏。"), Category("AlarmCenter 页面面板显示")]
		public bool? ShowRealtimeEventPad
		{
			get;
			set;
		}
		/// <summary>
		/// 该页面实例对象的信息面板显示方式:
		///  如果值为 null,表示不改变显示状态
		///  如果值为 true,表示显示；如果值为 false,表示隐藏
		/// </summary>
		[Description("打开或切换到本页面时，是否显示[信息面板]；默认为自动，勾选为强制显示，不勾选为强制隐藏。"), Category("AlarmCenter 页面面板显示")]
		public bool? ShowInfoPad
		{
			get;
			set;
		}
		/// <summary>
		/// 与所实现对象关联的[帮助文件]路径，默认为null
		/// </summary>
		public string HelpPath
		{
			get;
			set;
		}

		/// <summary>
		/// EPID_AMID
		/// </summary>
		public string EPID_AMID
		{
			get;
			set;
		}

		/// <summary>
		/// The string is one mode letter followed by comma-separated numbers and is kept in
		/// alarmPositonParm, which StoryTurn2AlarmPositon_Completed reads later. Zoom pages need
		/// three numbers (height, x, y), and only mode 'D' starts the animated jump; 'A', 'R' and
		/// unknown letters do nothing. Canvas pages need two numbers (x, y) and ignore the letter.
		/// Example: "d1200,800,450" animates the viewbox height to 1200 and centres on (800,450).
		/// </summary>
		public virtual void DoAttach(string plStr)
		{
			alarmPositonParm = plStr;

			// With positioning disabled, or with no string, the page falls back to full view.
			if (this.Alarm2DPositonVisibility == Visibility.Collapsed || string.IsNullOrWhiteSpace(plStr))
			{
				SetPageContentViewboxInFullView();
				return;
			}

			// Indexing the first character is valid because the whitespace check above rules out
			// an empty string. ToUpper makes the mode letter case-insensitive.
			char plMode = Char.ToUpper(plStr[0]);
			plStr = plStr.Substring(1);

			if (this.IsViewboxEnabled)
			{
				double vHeight, xOffset, yOffset;
				string[] vParam = plStr.Split(',');
				// A wrong number count or an unparsable number skips positioning without an error.
				if (vParam.Length == 3 && Double.TryParse(vParam[0], out vHeight) && Double.TryParse(vParam[1], out xOffset) && Double.TryParse(vParam[2], out yOffset))
				{
					switch (plMode)
					{
						case 'A':
							break;
						case 'R':
							break;
						case 'D':
							// Stopping first makes a running jump release its values, so the new
							// animation's From values come from the current layout.
							StoryTurn2AlarmPositon.Stop();
							BeginStoryTurn2AlarmPosition(plStr, true);
							break;
						default:
							break;
					}
				}
			}
			else
			{
				double xOffset, yOffset;
				string[] vParam = plStr.Split(',');

				// Canvas pages jump without animation and turn the scroll bars on, in case full
				// view had disabled them.
				if (vParam.Length == 2 && Double.TryParse(vParam[0], out xOffset) && Double.TryParse(vParam[1], out yOffset))
				{
					rootScrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
					rootScrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;

					// Centres the point in the viewport. Example: x=800 with ActualWidth 600 gives
					// offset 800-300=500; a point nearer the edge than half the viewport gives a
					// negative offset.
					rootScrollViewer.ScrollToHorizontalOffset(xOffset - rootScrollViewer.ActualWidth / 2.0);
					rootScrollViewer.ScrollToVerticalOffset(yOffset - rootScrollViewer.ActualHeight / 2.0);
				}

			}
		}

		/// <summary>
		/// Passes disposal on to hosted content that itself implements IGWPageContent; other
		/// content is left alone.
		/// </summary>
		public virtual void Dispose()
		{
			if (Content is IGWPageContent)
			{
				(Content as IGWPageContent).Dispose();
			}
		}

		/// <summary>
		/// Looks in GWAddinModule first and falls back to GWEquipPages, returning the first
		/// non-null value, trimmed. Single quotes in the class name are doubled before the name is
		/// placed in the LIKE literal. Returns null when the data proxy is not available or neither
		/// table yields a value.
		/// </summary>
		public static string GetPageHelpPath(string pageClassName)
		{
			if (AlarmCenter.DataCenter.DataCenter.ProxyIsOk)
			{
				string safeClassName = (pageClassName ?? string.Empty).Replace("'", "''");
				object addinModuleHelpPath = AlarmCenter.DataCenter.DataCenter.db_proxy.GetObjectFromSQL(string.Format("SELECT HelpPath FROM GWAddinModule WHERE ClassName LIKE '{0}'", safeClassName));
				if (addinModuleHelpPath != null)
				{
					return addinModuleHelpPath.ToString().Trim();
				}
				object equipPagesHelpPath = AlarmCenter.DataCenter.DataCenter.db_proxy.GetObjectFromSQL(string.Format("SELECT HelpPath FROM GWEquipPages WHERE Pages LIKE '{0}'", safeClassName));
				if (equipPagesHelpPath != null)
				{
					return equipPagesHelpPath.ToString().Trim();
				}
			}
			return null;
		}

		public static string GetPageHelpPath(string pageClassName, bool isInDesignMode)
		{
			// In the designer this returns an empty string without touching the database; that
			// still hides the help button.
			return isInDesignMode ? string.Empty : GetPageHelpPath(pageClassName);
		}
		#endregion

		#region 页面内容布局相关依赖属性

		#region 静态构造函数

		/// <summary>
		/// Loads the two tooltip strings and registers the dependency properties declared further
		/// down; the readonly fields can only be assigned here. The DefaultStyleKey override lets
		/// the theme style keyed by this type supply the template.
		/// </summary>
		static GWPageContentControl()
		{
			ckbAlarmPositonTooltip = ICSharpCode.Core.ResourceService.GetString("AlarmCenter.bin.GWWpfCustomControlLibrary.ckbAlarmPositonTooltip");
			tbAlarmPositonTooltip = ICSharpCode.Core.ResourceService.GetString("AlarmCenter.bin.GWWpfCustomControlLibrary.tbAlarmPositonTooltip");
			HeaderTextProperty = DependencyProperty.Register("HeaderText", typeof(string), typeof(GWPageContentControl), new PropertyMetadata("页面标题"));
			HeaderImageProperty = DependencyProperty.Register("HeaderImage", typeof(ImageSource), typeof(GWPageContentControl), new PropertyMetadata(null));
			TopLightOffsetProperty = DependencyProperty.Register("TopLightOffset", typeof(double), typeof(GWPageContentControl), new PropertyMetadata(0.03));
			HorizontalScrollBarVisibilityProperty = DependencyProperty.Register("HorizontalScrollBarVisibility", typeof(ScrollBarVisibility), typeof(GWPageContentControl), new PropertyMetadata(ScrollBarVisibility.Auto));
			VerticalScrollBarVisibilityProperty = DependencyProperty.Register("VerticalScrollBarVisibility", typeof(ScrollBarVisibility), typeof(GWPageContentControl), new PropertyMetadata(ScrollBarVisibility.Auto));
			IsDragableProperty = DependencyProperty.Register("IsDragable", typeof(bool), typeof(GWPageContentControl), new PropertyMetadata(true));

			// Only this property has a change callback, which adds or removes the Viewbox wrapper
			// after the template exists.
			IsViewboxEnabledProperty = DependencyProperty.Register("IsViewboxEnabled", typeof(bool), typeof(GWPageContentControl), new FrameworkPropertyMetadata(false, new PropertyChangedCallback(OnIsViewboxEnabledPropertyChanged)));
			ViewboxMaxHeightProperty = DependencyProperty.Register("ViewboxMaxHeight", typeof(double), typeof(GWPageContentControl), new PropertyMetadata(10000.0));
			ViewboxMinHeightProperty = DependencyProperty.Register("ViewboxMinHeight", typeof(double), typeof(GWPageContentControl), new PropertyMetadata(100.0));

			Alarm2DPositonVisibilityProperty = DependencyProperty.Register("Alarm2DPositonVisibility", typeof(Visibility), typeof(GWPageContentControl), new PropertyMetadata(Visibility.Collapsed));
			AlarmPositonParamProperty = DependencyProperty.Register("AlarmPositonParam", typeof(string), typeof(GWPageContentControl), new PropertyMetadata(null));
			StepLengthProperty = DependencyProperty.Register("StepLength", typeof(double), typeof(GWPageContentControl), new PropertyMetadata(0.5));

			DefaultStyleKeyProperty.OverrideMetadata(typeof(GWPageContentControl), new FrameworkPropertyMetadata(typeof(GWPageContentControl)));
		}
		#endregion


		#region 依赖属性注册

		/// <summary>
		/// These fields stay null until the static constructor runs, which happens before any
		/// instance or accessor uses them.
		/// </summary>
		public static readonly DependencyProperty HeaderTextProperty;
		public static readonly DependencyProperty HeaderImageProperty;
		public static readonly DependencyProperty TopLightOffsetProperty;
		public static readonly DependencyProperty HorizontalScrollBarVisibilityProperty;
		public static readonly DependencyProperty VerticalScrollBarVisibilityProperty;
		public static readonly DependencyProperty IsDragableProperty;
		public static readonly DependencyProperty IsViewboxEnabledProperty;
		public static readonly DependencyProperty ViewboxMaxHeightProperty;
		public static readonly DependencyProperty ViewboxMinHeightProperty;
		#region 报警定位参数访问器结束
		public static readonly DependencyProperty Alarm2DPositonVisibilityProperty;
		public static readonly DependencyProperty AlarmPositonParamProperty;
		public static readonly DependencyProperty StepLengthProperty;
		#endregion

		#endregion


		#region 依赖属性访问器

		/// <summary>
		/// 页面上方标题文字字符串
		/// </summary>
		[Description("页面标题文字"), Category("AlarmCenter Properties")]
		public string HeaderText
		{
			get
			{
				return (string)GetValue(HeaderTextProperty);
			}
			set
			{
				SetValue(HeaderTextProperty, value);
			}
		}
		/// <summary>
		/// 页面上方标题图片
		/// </summary>
		[Description("页面标题图片，默认大小为64×64"), Category("AlarmCenter Properties")]
		public ImageSource HeaderImage
		{
			get
			{
				return (ImageSource)GetValue(HeaderImageProperty);
			}
			set
			{
				SetValue(HeaderImageProperty, value);
			}
		}
		/// <summary>
		/// 页面内容顶部亮光占止页面内容的比例-默认值为0.03
		/// </summary>
		[Description("页面顶部亮光偏移量，默认大小为0.03，即3%"), Category("AlarmCenter Properties")]
		public double TopLightOffset
		{
			get
			{
				return (double)GetValue(TopLightOffsetProperty);
			}
			set
			{
				SetValue(TopLightOffsetProperty, value);
			}
		}
		/// <summary>
		/// 页面水平滚动条可见值
		/// </summary>
		[Description("页面内容水平滚动条可见值，默认为自动"), Category("AlarmCenter Properties")]
		public ScrollBarVisibility HorizontalScrollBarVisibility
		{
			get
			{
				return (ScrollBarVisibility)GetValue(HorizontalScrollBarVisibilityProperty);
			}
			set
			{
				SetValue(HorizontalScrollBarVisibilityProperty, value);
			}
		}
		/// <summary>
		/// 页面垂直滚动条可见值
		/// </summary>
		[Description("页面内容垂直滚动条可见值，默认为自动"), Category("AlarmCenter Properties")]
		public ScrollBarVisibility VerticalScrollBarVisibility
		{
			get
			{
				return (ScrollBarVisibility)GetValue(VerticalScrollBarVisibilityProperty);
			}
			set
			{
				SetValue(VerticalScrollBarVisibilityProperty, value);
			}
		}
		/// <summary>
		/// 当页面有滚动条显示时是否允许鼠标拖拽页面内容-默认为允许
		/// </summary>
		[Description("页面有滚动条显示时是否允许鼠标拖拽页面内容-默认为允许"), Category("AlarmCenter Properties")]
		public bool IsDragable
		{
			get
			{
				return (bool)GetValue(IsDragableProperty);
			}
			set
			{
				SetValue(IsDragableProperty, value);
			}
		}

		/// <summary>
		/// Re-fetches the zoom button from the template on every change. Before the template is
		/// applied, GetTemplateChild returns null and nothing happens; OnApplyTemplate handles the
		/// initial value instead. Afterwards, true wraps the scroll content in a new Viewbox and
		/// false unwraps it.
		/// </summary>
		private static void OnIsViewboxEnabledPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			GWPageContentControl gwPage = (d as GWPageContentControl);
			if (gwPage != null)
			{
				//获取页面缩放按钮
				gwPage.btnSetViewboxFullOrReal = gwPage.GetTemplateChild("BtnSetViewboxFullOrReal") as Button;
				if (gwPage.btnSetViewboxFullOrReal != null)
				{
					//如果启用视图框
					if (gwPage.IsViewboxEnabled)
					{
						gwPage.AddViewbox2ScrollRoot();
					} //否则
					else
					{
						gwPage.RemoveViewboxFromScrollRoot();
					}
				}
			}
		}

		/// <summary>
		/// 页面内容布局模式（假如为true，则使用滚动条和视图；假如为false，则使用滚动条和画布）
		/// </summary>
		[Description("页面内容是否可根据鼠标滚轮进行缩放，默认为否"), Category("AlarmCenter Properties")]
		public bool IsViewboxEnabled
		{
			get
			{
				return (bool)GetValue(IsViewboxEnabledProperty);
			}
			set
			{
				SetValue(IsViewboxEnabledProperty, value);
			}
		}
		/// <summary>
		/// 页面内容允许最大缩放高度
		/// </summary>
		[Description("当页面允许缩放时，内容能缩放至的最大高度,默认值10000.0"), Category("AlarmCenter Properties")]
		public double ViewboxMaxHeight
		{
			get
			{
				return (double)GetValue(ViewboxMaxHeightProperty);
			}
			set
			{
				SetValue(ViewboxMaxHeightProperty, value);
			}
		}
		/// <summary>
		/// 页面内容允许最小缩放高度
		/// </summary>
		[Description("当页面允许缩放时，内容能缩放至的最小高度,默认值100.0"), Category("AlarmCenter Properties")]
		public double ViewboxMinHeight
		{
			get
			{
				return (double)GetValue(ViewboxMinHeightProperty);
			}
			set
			{
				SetValue(ViewboxMinHeightProperty, value);
			}
		}
		#region 报警定位参数访问器起始
		/// <summary>
		/// 启用报警2D定位功能标识
		/// </summary>
		[Description("是否能进行2D页面报警定位"), Category("AlarmCenter Properties")]
		public Visibility Alarm2DPositonVisibility
		{
			// Has a private setter, and only InitAlarm2DPositonVisibility sets it to Visible. The
			// default Collapsed makes DoAttach fall back to full view.
			get
			{
				return (Visibility)GetValue(Alarm2DPositonVisibilityProperty);
			}
			private set
			{
				SetValue(Alarm2DPositonVisibilityProperty, value);
			}
		}
		/// <summary>
		/// 报警2D定位参数
		/// </summary>
		[Description("报警定位参数"), Category("AlarmCenter Properties")]
		public string AlarmPositonParam
		{
			get
			{
				return (string)GetValue(AlarmPositonParamProperty);
			}
			private set
			{
				SetValue(AlarmPositonParamProperty, value);
			}
		}
		/// <summary>
		///缩放系数
		/// </summary>
		[Description("缩放步长系数默认0.5，越大缩放强度愈大"), Category("AlarmCenter Properties")]
		public double StepLength
		{
			get
			{
				return (double)GetValue(StepLengthProperty);
			}
			set
			{
				SetValue(StepLengthProperty, value);
			}
		}
		#endregion

		#endregion



		#endregion

		#region 页面内容局部变量
		private Point? lastCenterPositionOnTarget;
		private Point? lastMousePositionOnTarget;
		/// <summary>
		/// Template parts fetched in OnApplyTemplate. rootViewbox exists only while zoom is enabled
		/// and is replaced by a new instance each time the wrapper is added.
		/// </summary>
		ContentPresenter contentPres;
		MultitouchScrollViewer rootScrollViewer;
		Viewbox rootViewbox;
		Button btnSetViewboxFullOrReal;
		CheckBox ckbAlarmPositon;
		/// <summary>
		/// 报警位置参数,带'A','R','D'前缀，依次为视图框高度、水平位置、垂直位置
		/// </summary>
		private string alarmPositonParm;
		/// <summary>
		/// Built once by InitStoryTurn2AlarmPosition; BeginStoryTurn2AlarmPosition only rewrites
		/// the From and To values of the three animations before each run.
		/// </summary>
		Storyboard StoryTurn2AlarmPositon;
		DoubleAnimation heightAnimation;
		DoubleAnimation horizontalOffsetAnimation;
		DoubleAnimation verticalOffsetAnimation;

		#endregion

		#region 页面内容内部控件响应常数
		/// <summary>
		/// Length of the jump animation in milliseconds, used for the storyboard and each of its
		/// children.
		/// </summary>
		int turnInterval = 500;
		int holdInterval = 5000;
		#endregion

		#region 新页面交互变量
		/// <summary>
		/// Non-null exactly while a mouse drag is active; it holds the last pointer position
		/// relative to rootScrollViewer.
		/// </summary>
		Point? lastDragPoint = null;

		#endregion

		#region 页面内容构造函数
		/// <summary>
		/// The help path is looked up with the runtime type's full name, so each derived page class
		/// finds its own database row.
		/// </summary>
		public GWPageContentControl()
		{
			this.Resources.MergedDictionaries.Add(AlarmCenterTheme.ThemeResources);
			this.Loaded += new RoutedEventHandler(GWPageContentControl_Loaded);
			//初始化页面帮助路径
			string className = this.GetType().FullName;
			HelpPath = GetPageHelpPath(className, DesignerProperties.GetIsInDesignMode(this));
		}
		#endregion

		#region 重写方法

		/// <summary>
		/// The steps run in a fixed order. The scroll viewer is fetched and hooked first, because
		/// the tooltip binding and the Viewbox wrapping use it. AddViewbox2ScrollRoot creates
		/// rootViewbox, which positioning and the storyboard setup then read. Full view is applied
		/// last, over the finished setup.
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			//获取页面内容控件
			contentPres = GetTemplateChild("PageContentPresenter") as ContentPresenter;
			//滚动页
			rootScrollViewer = GetTemplateChild("PageScrollViewer") as MultitouchScrollViewer;
			rootScrollViewer.MouseMove += new MouseEventHandler(rootScrollViewer_MouseMove);
			rootScrollViewer.MouseLeftButtonDown += new MouseButtonEventHandler(rootScrollViewer_MouseLeftButtonDown);
			rootScrollViewer.MouseLeftButtonUp += new MouseButtonEventHandler(rootScrollViewer_MouseLeftButtonUp);

			btnSetViewboxFullOrReal = GetTemplateChild("BtnSetViewboxFullOrReal") as Button;

			//创建页面缩放按钮提示框多值转换器
			MultiBinding mb = new MultiBinding();
			Binding hb = new Binding("HorizontalScrollBarVisibility");
			hb.Source = rootScrollViewer;
			Binding vb = new Binding("VerticalScrollBarVisibility");
			vb.Source = rootScrollViewer;
			mb.Bindings.Add(hb);
			mb.Bindings.Add(vb);
			mb.ConverterParameter = btnSetViewboxFullOrReal.Content;
			mb.Converter = new ButtonContentToolTipConverter();
			btnSetViewboxFullOrReal.SetBinding(Button.ToolTipProperty, mb);

			//如果允许页面内容缩放
			if (IsViewboxEnabled)
			{
				AddViewbox2ScrollRoot();
			}
			else
			{
				// Hidden rather than Collapsed, so the button keeps its layout space on pages
				// without zoom.
				btnSetViewboxFullOrReal.Visibility = Visibility.Hidden;
			}

			ckbAlarmPositon = GetTemplateChild("ckbAlarmPositon") as CheckBox;

			InitAlarm2DPositonVisibility();
			InitStoryTurn2AlarmPosition();
			this.SetPageContentViewboxInFullView();

			Button btnHelp = GetTemplateChild("BtnHelp") as Button;

			// The click handler is attached only when a help path exists.
			if (string.IsNullOrWhiteSpace(HelpPath))
			{
				btnHelp.Visibility = Visibility.Hidden;
			}
			else
			{
				btnHelp.Visibility = Visibility.Visible;
				btnHelp.ToolTip = ICSharpCode.Core.ResourceService.GetString("AlarmCenter.bin.GWWpfCustomControlLibrary.btnHelpTooltip");
				btnHelp.Click += new RoutedEventHandler(btnHelp_Click);
			}

			spPageTools = GetTemplateChild("SP_PageTools") as StackPanel;
			btnShowPageTools = GetTemplateChild("Btn_ShowPageTools") as Button;
			// The toggle handler is attached only when toolbar content exists; otherwise the panel
			// keeps its template visibility.
			if (PageTools != null)
			{
				spPageTools.Visibility = Visibility.Visible;
				btnShowPageTools.Click += new RoutedEventHandler(btnShowPageTools_Click);
			}
		}
		/// <summary>
		/// The button text follows the new state, showing "&lt;" while the tools are visible and
		/// "&gt;" while they are hidden.
		/// </summary>
		void btnShowPageTools_Click(object sender, RoutedEventArgs e)
		{
			this.IsPageToolsVisible = !this.IsPageToolsVisible;
			btnShowPageTools.Content = IsPageToolsVisible ? "<" : ">";
		}
		#endregion

		#region 显示或隐藏停靠板私有工具函数
		/// <summary>
		/// On the first call for a page, it subscribes the page's visual parent to left-button-up,
		/// so later clicks inside that document re-apply the page's pad settings. The pads change
		/// here only if the left button is released; if it is pressed, the parent's mouse-up
		/// handler applies them instead. Elements that do not implement IGWPageContent are ignored.
		/// </summary>
		public static void ShowOrHidePadWhenLoaded(FrameworkElement page)
		{
			IGWPageContent p = page as IGWPageContent;
			if (p != null)
			{
				if (!p.HasBeenLoaded)
				{
					//标识该页已经被加载过
					p.HasBeenLoaded = true;
					UIElement docC = page.Parent as UIElement;
					if (docC != null)
					{
						docC.MouseLeftButtonUp += new MouseButtonEventHandler(p_MouseLeftButtonUp);
					}
				}
				if (Mouse.LeftButton == MouseButtonState.Released)
				{
					ShowOrHidePads(p.ShowNavigationPad, p.ShowRealtimeEventPad, p.ShowEquipListPad, p.ShowInfoPad);
				}
			}
		}
		/// <summary>
		/// 页面内部鼠标左键释放事件，显示/隐藏导航板
		/// </summary>
		private static void p_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			// The sender must be a DocumentContent whose Content implements IGWPageContent;
			// otherwise nothing happens.
			DocumentContent doc = sender as DocumentContent;
			IGWPageContent curPage = null;
			if (doc != null)
			{
				curPage = doc.Content as IGWPageContent;
			}
			if (curPage != null)
			{
				ShowOrHidePads(curPage.ShowNavigationPad, curPage.ShowRealtimeEventPad, curPage.ShowEquipListPad, curPage.ShowInfoPad);
			}
		}

		/// <summary>
		/// 显示或隐藏导航板
		/// </summary>
		private static void ShowOrHidePads(bool? naviPad, bool? eventPad, bool? equipPad, bool? infoPad)
		{
			// Matches each workbench pad by its class name string: true shows the pad, false hides
			// it and null leaves it unchanged. Pads with other class names are skipped.
			foreach (PadDescriptor p in WorkbenchSingleton.Workbench.PadContentCollection)
			{
				switch (p.Class)
				{
					case "AlarmCenter.NavigationPad.NavigationPad":
						if (naviPad == true)
						{
							ICSharpCode.SharpDevelop.Gui.WorkbenchSingleton.Workbench.WorkbenchLayout.ShowPad(p);
						}
						else if (naviPad == false)
						{
							ICSharpCode.SharpDevelop.Gui.WorkbenchSingleton.Workbench.WorkbenchLayout.HidePad(p);
						}
						break;
					case "RealTimeEventPad.RealTimeEventPad":
						if (eventPad == true)
						{
							ICSharpCode.SharpDevelop.Gui.WorkbenchSingleton.Workbench.WorkbenchLayout.ShowPad(p);
						}
						else if (eventPad == false)
						{
							ICSharpCode.SharpDevelop.Gui.WorkbenchSingleton.Workbench.WorkbenchLayout.HidePad(p);
						}
						break;
					case "AlarmCenter.EquipListPad.EquipListPad":
						if (equipPad == true)
						{
							ICSharpCode.SharpDevelop.Gui.WorkbenchSingleton.Workbench.WorkbenchLayout.ShowPad(p);
						}
						else if (equipPad == false)
						{
							ICSharpCode.SharpDevelop.Gui.WorkbenchSingleton.Workbench.WorkbenchLayout.HidePad(p);
						}
						break;
					case "AlarmCenter.InformationPad.InformationPad":
						if (infoPad == true)
						{
							ICSharpCode.SharpDevelop.Gui.WorkbenchSingleton.Workbench.WorkbenchLayout.ShowPad(p);
						}
						else if (infoPad == false)
						{
							ICSharpCode.SharpDevelop.Gui.WorkbenchSingleton.Workbench.WorkbenchLayout.HidePad(p);
						}
						break;

					default:
						continue;
				}
			}
		}
		#endregion

		#region 页面加载响应机制初始化，包含报警定位功能的初始化

		/// <summary>
		/// DoAttach runs before the pad handling, because ShowOrHidePadWhenLoaded sets
		/// HasBeenLoaded. In the designer the flag is never set, so DoAttach runs on every Loaded
		/// there.
		/// </summary>
		void GWPageContentControl_Loaded(object sender, RoutedEventArgs e)
		{

			if (!HasBeenLoaded)
			{
				this.DoAttach(alarmPositonParm);
			}

			if (!DesignerProperties.GetIsInDesignMode(this))
			{
				ShowOrHidePadWhenLoaded(this);
			}

		}


		/// <summary>
		/// Opens the help view through the data centre, using the path found at construction.
		/// </summary>
		void btnHelp_Click(object sender, RoutedEventArgs e)
		{
			AlarmCenter.DataCenter.DataCenter.LoadView(this.HelpPath, false, true);
		}







		/// <summary>
		/// Zoom pages always enable positioning and listen for right-clicks on the Viewbox. Canvas
		/// pages enable it only when the scroll content is a ContentPresenter holding a Canvas.
		/// With any other content, the visibility stays Collapsed and DoAttach does nothing but
		/// switch to full view.
		/// </summary>
		private void InitAlarm2DPositonVisibility()
		{
			if (IsViewboxEnabled)
			{
				Alarm2DPositonVisibility = Visibility.Visible;
				rootViewbox.PreviewMouseRightButtonDown += new MouseButtonEventHandler(rootViewbox_PreviewMouseRightButtonDown);
			}
			else
			{
				Canvas content = (rootScrollViewer.Content as ContentPresenter).Content as Canvas;
				if (content != null)
				{
					// A canvas page takes two-number positions, and right-clicking it records one.
					Alarm2DPositonVisibility = Visibility.Visible;
					content.PreviewMouseRightButtonDown += new MouseButtonEventHandler(rootViewbox_PreviewMouseRightButtonDown);
				}
			}
		}

		/// <summary>
		/// Records where the right-click landed, with two decimals per number. On zoom pages it
		/// also stores the current viewbox height and ticks the position checkbox. Example: height
		/// 768.5 and a click at (120.333, 45) give "768.50,120.33,45.00".
		/// </summary>
		void rootViewbox_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
		{
			if (IsViewboxEnabled)
			{
				Point positionOnTarget = e.GetPosition(rootViewbox);
				string plStr = string.Format("{0:F2},", rootViewbox.ActualHeight) + string.Format("{0:F2},{1:F2}", positionOnTarget.X, positionOnTarget.Y);

				this.AlarmPositonParam = string.Format("{0}(2D@{1})", EPID_AMID, plStr);
				ckbAlarmPositon.IsChecked = true;
			}
			else
			{
				// The content is looked up again at click time, through the same path used when
				// the handler was attached.
				Canvas content = (rootScrollViewer.Content as ContentPresenter).Content as Canvas;

				Point positionOnTarget = e.GetPosition(content);

				string plStr = String.Format("{0:F2},{1:F2}", positionOnTarget.X, positionOnTarget.Y);
				this.AlarmPositonParam = string.Format("{0}(2D@{1})", EPID_AMID, plStr);
			}
		}


		/// <summary>
		/// 页面跳转动画初始化
		/// </summary>
		private void InitStoryTurn2AlarmPosition()
		{
			StoryTurn2AlarmPositon = new Storyboard();
			StoryTurn2AlarmPositon.FillBehavior = FillBehavior.Stop;
			StoryTurn2AlarmPositon.Duration = new Duration(TimeSpan.FromMilliseconds(turnInterval));

			heightAnimation = new DoubleAnimation();
			heightAnimation.Duration = new Duration(TimeSpan.FromMilliseconds(turnInterval));
			heightAnimation.FillBehavior = FillBehavior.HoldEnd;
			Storyboard.SetTarget(heightAnimation, rootViewbox);
			Storyboard.SetTargetProperty(heightAnimation, new PropertyPath("Height"));

			horizontalOffsetAnimation = new DoubleAnimation();
			horizontalOffsetAnimation.Duration = new Duration(TimeSpan.FromMilliseconds(turnInterval));
			horizontalOffsetAnimation.FillBehavior = FillBehavior.HoldEnd;
			Storyboard.SetTarget(horizontalOffsetAnimation, rootScrollViewer);
			Storyboard.SetTargetProperty(horizontalOffsetAnimation, new PropertyPath("SetHorizontalOffset"));

			verticalOffsetAnimation = new DoubleAnimation();
			verticalOffsetAnimation.Duration = new Duration(TimeSpan.FromMilliseconds(turnInterval));
			verticalOffsetAnimation.FillBehavior = FillBehavior.HoldEnd;
			Storyboard.SetTarget(verticalOffsetAnimation, rootScrollViewer);
			Storyboard.SetTargetProperty(verticalOffsetAnimation, new PropertyPath("SetVerticalOffset"));

			StoryTurn2AlarmPositon.Children.Add(heightAnimation);
			StoryTurn2AlarmPositon.Children.Add(horizontalOffsetAnimation);
			StoryTurn2AlarmPositon.Children.Add(verticalOffsetAnimation);
			StoryTurn2AlarmPositon.Completed += new EventHandler(StoryTurn2AlarmPositon_Completed);
		}

		/// <summary>
		/// Expects "height,x,y" without the mode letter and animates from the current height and
		/// offsets. The target offsets centre the point: with a 600×400 viewport, "1200,800,450"
		/// gives offsets 500 and 250. If the input does not parse into three numbers, nothing
		/// starts, but the scroll bars are still set to Auto.
		/// </summary>
		private void BeginStoryTurn2AlarmPosition(string alarmPositionParam, bool isDingWei = false)
		{
			rootScrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
			rootScrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;

			double vHeight, hOffset, vOffset;
			string[] vParam = alarmPositionParam.Split(',');


			if (vParam.Length == 3 && Double.TryParse(vParam[0], out vHeight) && Double.TryParse(vParam[1], out hOffset) && Double.TryParse(vParam[2], out vOffset))
			{
				double ho, vo;
				ho = hOffset - rootScrollViewer.ActualWidth / 2.0;
				vo = vOffset - rootScrollViewer.ActualHeight / 2.0;

				heightAnimation.From = rootViewbox.ActualHeight;
				heightAnimation.To = vHeight;

				horizontalOffsetAnimation.From = rootScrollViewer.HorizontalOffset;
				horizontalOffsetAnimation.To = ho;

				verticalOffsetAnimation.From = rootScrollViewer.VerticalOffset;
				verticalOffsetAnimation.To = vo;
				StoryTurn2AlarmPositon.Begin();
			}
		}

		/// <summary>
		/// Re-reads alarmPositonParm, skipping the mode letter, and recomputes the centred offsets
		/// from the viewport size at completion time. The final height comes from
		/// heightAnimation.To.
		/// </summary>
		private void StoryTurn2AlarmPositon_Completed(object sender, EventArgs e)
		{
			double vHeight, hOffset, vOffset;
			string[] vParam = alarmPositonParm.Substring(1).Split(',');
			Double.TryParse(vParam[0], out vHeight);
			Double.TryParse(vParam[1], out hOffset);
			Double.TryParse(vParam[2], out vOffset);


			double ho, vo;
			ho = hOffset - rootScrollViewer.ActualWidth / 2.0;
			vo = vOffset - rootScrollViewer.ActualHeight / 2.0;

			rootViewbox.Height = (double)heightAnimation.To;


			rootScrollViewer.SetHorizontalOffset = ho;
			rootScrollViewer.SetVerticalOffset = vo;
		}

		/// <summary>
		/// Works like DoAttach, but builds a new 800 ms storyboard on every call and handles no
		/// mode letters. The height animation ends with Stop, and Height is assigned its target
		/// right after Begin, so that value remains once the animation is removed.
		/// </summary>
		private void ReceiveDingWeiParm(string plStr)
		{
			alarmPositonParm = plStr;
			if (Alarm2DPositonVisibility == Visibility.Collapsed || string.IsNullOrWhiteSpace(plStr)) return;

			char plMode = Char.ToUpper(plStr[0]);
			plStr = plStr.Substring(1);

			if (this.IsViewboxEnabled)
			{
				double vHeight, xOffset, yOffset;
				string[] vParam = plStr.Split(',');
				if (vParam.Length == 3 && Double.TryParse(vParam[0], out vHeight) && Double.TryParse(vParam[1], out xOffset) && Double.TryParse(vParam[2], out yOffset))
				{
					rootScrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
					rootScrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;

					Storyboard sbParm = new Storyboard();
					Duration dRamp = new Duration(TimeSpan.FromMilliseconds(800.0));

					DoubleAnimation daVH = new DoubleAnimation(rootViewbox.ActualHeight, vHeight, dRamp, FillBehavior.Stop);
					Storyboard.SetTarget(daVH, rootViewbox);
					Storyboard.SetTargetProperty(daVH, new PropertyPath("Height"));
					sbParm.Children.Add(daVH);

					double ho, vo;
					ho = xOffset - rootScrollViewer.ActualWidth / 2.0;
					vo = yOffset - rootScrollViewer.ActualHeight / 2.0;
					DoubleAnimation daHorizontalOffset = new DoubleAnimation(rootScrollViewer.HorizontalOffset, ho, dRamp, FillBehavior.HoldEnd);
					Storyboard.SetTarget(daHorizontalOffset, rootScrollViewer);
					Storyboard.SetTargetProperty(daHorizontalOffset, new PropertyPath("SetHorizontalOffset"));
					sbParm.Children.Add(daHorizontalOffset);

					DoubleAnimation daVerticalOffset = new DoubleAnimation(rootScrollViewer.VerticalOffset, vo, dRamp, FillBehavior.HoldEnd);
					Storyboard.SetTarget(daVerticalOffset, rootScrollViewer);
					Storyboard.SetTargetProperty(daVerticalOffset, new PropertyPath("SetVerticalOffset"));
					sbParm.Children.Add(daVerticalOffset);
					sbParm.Begin();
					rootViewbox.Height = vHeight;
				}

			}
			else
			{
				double xOffset, yOffset;
				string[] vParam = plStr.Split(',');

				if (vParam.Length == 2 && Double.TryParse(vParam[0], out xOffset) && Double.TryParse(vParam[1], out yOffset))
				{
					rootScrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
					rootScrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;

					rootScrollViewer.ScrollToHorizontalOffset(xOffset - rootScrollViewer.ActualWidth / 2.0);
					rootScrollViewer.ScrollToVerticalOffset(yOffset - rootScrollViewer.ActualHeight / 2.0);
				}

			}
		}
		#endregion

		#region 页面跳转为Viewbox相关函数
		/// <summary>
		/// 当前页面内容添加视图框
		/// </summary>
		private void AddViewbox2ScrollRoot()
		{
			btnSetViewboxFullOrReal.Visibility = Visibility.Visible;
			btnSetViewboxFullOrReal.Click += new RoutedEventHandler(btnSetViewboxFullOrReal_Click);

			//创建根视图框
			rootViewbox = new Viewbox();
			rootViewbox.MinHeight = this.ViewboxMinHeight;
			UIElement scrollContent = rootScrollViewer.Content as UIElement;
			rootScrollViewer.Content = null;
			rootViewbox.Child = scrollContent;
			rootScrollViewer.Content = rootViewbox;

			rootScrollViewer.PreviewMouseWheel += new MouseWheelEventHandler(rootScrollViewer_PreviewMouseWheel);

			if (!DesignerProperties.GetIsInDesignMode(this) && AlarmCenter.DataCenter.DataCenter.ProxyIsOk && AlarmCenter.DataCenter.DataCenter.proxy.SupportDDCK())
			{
				rootScrollViewer.IsManipulationEnabled = true;
				rootScrollViewer.PanningMode = PanningMode.Both;
			}
			else
			{
				rootScrollViewer.IsManipulationEnabled = false;
			}
		}
		/// <summary>
		/// 当前页面内容移除视图框
		/// </summary>
		private void RemoveViewboxFromScrollRoot()
		{
			Viewbox vb = rootScrollViewer.Content as Viewbox;
			UIElement content = vb.Child;

			vb.Child = null;
			rootScrollViewer.Content = content;
			btnSetViewboxFullOrReal.Visibility = Visibility.Hidden;
			btnSetViewboxFullOrReal.Click -= new RoutedEventHandler(btnSetViewboxFullOrReal_Click);
			rootScrollViewer.PreviewMouseWheel -= new MouseWheelEventHandler(rootScrollViewer_PreviewMouseWheel);
		}

		/// <summary>
		/// The running jump is stopped first, so its animated values do not override the mode that
		/// is then chosen. Tooltip text that matches neither resource string does nothing.
		/// </summary>
		void btnSetViewboxFullOrReal_Click(object sender, RoutedEventArgs e)
		{

			if (btnSetViewboxFullOrReal.ToolTip.ToString() == ICSharpCode.Core.ResourceService.GetString("AlarmCenter.bin.GWWpfCustomControlLibrary.pgActualSizeToolTip"))
			{
				StoryTurn2AlarmPositon.Stop();
				SetPageContentViewboxInAutoReal();
			}
			else if (btnSetViewboxFullOrReal.ToolTip.ToString() == ICSharpCode.Core.ResourceService.GetString("AlarmCenter.bin.GWWpfCustomControlLibrary.pgFullViewToolTip"))
			{
				StoryTurn2AlarmPositon.Stop();
				SetPageContentViewboxInFullView();
			}
		}

		/// <summary>
		/// With both scroll bars disabled, the ScrollViewer gives the Viewbox its viewport size,
		/// and clearing Height lets the whole page scale to fit. Dragging is also blocked in this
		/// state.
		/// </summary>
		private void SetPageContentViewboxInFullView()
		{
			if (IsViewboxEnabled)
			{
				if (rootScrollViewer != null && rootViewbox != null)
				{
					rootScrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
					rootScrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Disabled;
					rootViewbox.Height = double.NaN;
				}
			}
		}

		/// <summary>
		/// With the scroll bars set to Auto, the Viewbox is measured without a size limit and shows
		/// its child at natural size, scrollable.
		/// </summary>
		private void SetPageContentViewboxInAutoReal()
		{
			if (IsViewboxEnabled)
			{
				if (rootScrollViewer != null && rootViewbox != null)
				{
					rootScrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
					rootScrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
					rootViewbox.Height = double.NaN;
				}
			}
		}

		/// <summary>
		/// Scales the current height by 1 + Delta/1000 and clamps it to the configured limits. One
		/// notch of 120 turns 1000 into 1120 going up or 880 going down. Marking the event handled
		/// stops the ScrollViewer from also scrolling. The scroll bars switch to Auto so the
		/// enlarged content can be panned.
		/// </summary>
		void rootScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
		{
			rootScrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
			rootScrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;

			double s = rootViewbox.ActualHeight;
			if (e.Delta > 0)
			{
				double newSize = s * (1 + e.Delta / 1000.0);
				rootViewbox.Height = newSize > ViewboxMaxHeight ? ViewboxMaxHeight : newSize;
			}
			if (e.Delta < 0)
			{
				double newSize = s * (1 + e.Delta / 1000.0);
				rootViewbox.Height = newSize < ViewboxMinHeight ? ViewboxMinHeight : newSize;
			}
			e.Handled = true;
		}

		void rootScrollViewer_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			CheckForClickControls(sender, e);
		}

		/// <summary>
		/// Starts a drag only when the press lies inside the viewport and not on a scroll bar. It
		/// then captures the mouse, so moves and the release outside the control still reach these
		/// handlers.
		/// </summary>
		private void BeginDragByMouse(MouseButtonEventArgs e)
		{
			Point p = e.GetPosition(rootScrollViewer);
			if (p.X <= rootScrollViewer.ViewportWidth && p.Y < rootScrollViewer.ViewportHeight)
			{
				rootScrollViewer.Cursor = Cursors.ScrollAll;
				lastDragPoint = p;
				Mouse.Capture(rootScrollViewer);
			}
		}

		/// <summary>
		/// Passes only the movement since the previous event to KinectTranslate and then advances
		/// lastDragPoint, so the steps never add up twice.
		/// </summary>
		void rootScrollViewer_MouseMove(object sender, MouseEventArgs e)
		{
			if (lastDragPoint != null)
			{
				Point p = e.GetPosition(rootScrollViewer);
				double deltaX = p.X - lastDragPoint.Value.X;
				double deltaY = p.Y - lastDragPoint.Value.Y;
				lastDragPoint = p;

				rootScrollViewer.KinectTranslate(deltaX, deltaY);
			}
		}

		/// <summary>
		/// Marks the release handled only when it ends a drag, so ordinary clicks pass through.
		/// </summary>
		void rootScrollViewer_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			if (lastDragPoint != null)
			{
				rootScrollViewer.Cursor = Cursors.Arrow;
				rootScrollViewer.ReleaseMouseCapture();
				lastDragPoint = null;
				e.Handled = true;
			}
		}

		private void rootScrollViewer_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			CheckForClickControls(sender, e);
		}

		/// <summary>
		/// No drag starts in full view or when IsDragable is false. An inline text Run starts a
		/// drag at once. Otherwise the pressed element, its parent and its template parents are
		/// checked, so presses on buttons, checkboxes, toggle buttons, expanders and tab items keep
		/// working; some custom controls are matched by type name. A Tag equal to the marker text
		/// also opts out. Any SystemException in these lookups ends the check without a drag.
		/// </summary>
		private void CheckForClickControls(object sender, MouseButtonEventArgs e)
		{
			if (rootScrollViewer.HorizontalScrollBarVisibility == ScrollBarVisibility.Disabled && rootScrollViewer.VerticalScrollBarVisibility == ScrollBarVisibility.Disabled)
				return;
			if (IsDragable == false) return;
			try
			{
				if (e.OriginalSource.GetType() == typeof(System.Windows.Documents.Run))
				{
					BeginDragByMouse(e);
					return;
				}
				FrameworkElement originalSource = e.OriginalSource as FrameworkElement;
				FrameworkElement parent = originalSource.Parent as FrameworkElement;
				FrameworkElement templatedParent = originalSource.TemplatedParent as FrameworkElement;

				//------------------------------------------------------------------
				//originalSource为源，parent为originalSource的parent，templatedParent为originalSource的TemplatedParent
				Type templatedParentType = null, outerTemplatedParentType = null;
				Type parentType = null;
				Type templatedParentsParentType = null;
				if (templatedParent != null)
				{
					templatedParentType = templatedParent.GetType();
					if (templatedParent.TemplatedParent != null)
						outerTemplatedParentType = templatedParent.TemplatedParent.GetType();
					if (templatedParent.Parent != null) templatedParentsParentType = templatedParent.Parent.GetType();
				}
				if (parent != null)
				{
					parentType = parent.GetType();
				}
				if (outerTemplatedParentType != null && (templatedParentType.Name == "ImageRadioButton" || templatedParentType.Name == "GWButton" || templatedParentType.Name == "ImageCheckBox" || templatedParentType.Name == "CheckBox" || templatedParentType == typeof(Button) || templatedParentType == typeof(System.Windows.Controls.Primitives.ToggleButton)))
				{
					return;
				}
				if (outerTemplatedParentType != null && (outerTemplatedParentType == typeof(Button) || outerTemplatedParentType.Name == "GWButton" || outerTemplatedParentType == typeof(System.Windows.Controls.Primitives.ToggleButton) || outerTemplatedParentType == typeof(Expander) || outerTemplatedParentType == typeof(TabItem)))
				{
					return;
				}
				if (templatedParentsParentType != null && (templatedParentsParentType.Name == "GWButton" || templatedParentsParentType == typeof(Button)))
				{
					return;
				}
				if (parentType != null && (parentType.Name == "GWButton" || parentType == typeof(CheckBox)))
				{
					return;
				}

				if (originalSource.Tag != null && originalSource.Tag.ToString() == "不要拖拽" || (templatedParent != null && templatedParent.Tag != null && templatedParent.Tag.ToString() == "不要拖拽"))
				{
					return;
				}
				BeginDragByMouse(e);

			}
			catch (System.SystemException)
			{

			}
		}
		void rootScrollViewer_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			if (lastDragPoint != null)
			{
				rootScrollViewer.Cursor = Cursors.Arrow;
				lastDragPoint = null;
				e.Handled = true;
				return;
			}
		}



		#endregion
	}



}
