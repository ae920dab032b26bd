/*
 * Hosts a GIS page with a title, an optional header image and an alarm position parameter, all as
 * bindable dependency properties. As with the other page hosts, the constructor merges the shared
 * theme, looks up a help path from the runtime type name and shows or hides the side pads on
 * Loaded outside the designer. DoAttach and Dispose are passed to Content only when Content itself
 * implements IGWDoAttachDispose. It does not search inside a Grid, and it does not copy HelpPath
 * or EPID_AMID to the inner content.
 */
using System.Windows;
using System.Windows.Controls;
using AlarmCenter.Core;
using System.ComponentModel;
namespace AlarmCenter.GWWpfCustomControlLibrary
{
    public class GWPageGIS : ContentControl, IGWPageContent
    {
        /// <summary>
        /// The default title "GIS页面标题" is used until the page sets HeaderText.
        /// </summary>
        public static readonly DependencyProperty HeaderTextProperty =
            DependencyProperty.Register("HeaderText", typeof(string), typeof(GWPageGIS), new PropertyMetadata("GIS页面标题"));
        [Description("GIS页面标题")]
        [Category("AlarmCenter Properties")]
        public string HeaderText
        {
            get { return (string)GetValue(HeaderTextProperty); }
            set { SetValue(HeaderTextProperty, value); }
        }
        public static readonly DependencyProperty HeaderImageProperty =
            DependencyProperty.Register("HeaderImage", typeof(System.Windows.Media.ImageSource), typeof(GWPageGIS), new PropertyMetadata(null));
        [Description("页面标题图片，默认大小为64×64")]
        [Category("AlarmCenter Properties")]
        public System.Windows.Media.ImageSource HeaderImage
        {
            get { return (System.Windows.Media.ImageSource)GetValue(HeaderImageProperty); }
            set { SetValue(HeaderImageProperty, value); }
        }
        public static readonly DependencyProperty AlarmPositonParamProperty =
            DependencyProperty.Register("AlarmPositonParam", typeof(string), typeof(GWPageGIS), new PropertyMetadata(null));
        [Description("报警定位参数")]
        [Category("AlarmCenter Properties")]
        public string AlarmPositonParam
        {
            get { return (string)GetValue(AlarmPositonParamProperty); }
            // Nothing in this class records a position, so the page author sets the parameter in
            // markup or code.
            set { SetValue(AlarmPositonParamProperty, value); }
        }

        /// <summary>
        /// 标识是否已经被加载过
        /// </summary>
        public bool HasBeenLoaded { get; set; }

        /// <summary>
        /// These nullable pad flags are only stored; nothing in this class reads them.
        /// </summary>
        [Description("是否显示[导航面板]")]
        [Category("AlarmCenter Properties")]
        public bool? ShowNavigationPad { get; set; }
        [Description("是否显示[设备列表]")]
        [Category("AlarmCenter Properties")]
        public bool? ShowEquipListPad { get; set; }
        [Description("是否显示[系统快照]")]
        [Category("AlarmCenter Properties")]
        public bool? ShowRealtimeEventPad { get; set; }
        [Description("是否显示[信息面板]")]
        [Category("AlarmCenter Properties")]
        public bool? ShowInfoPad { get; set; }

        /// <summary>
        /// PARAM格式为:页面分类名称(epid@amid)
        /// </summary>
        public string EPID_AMID { get; set; }
        public string HelpPath { get; set; }

        /// <summary>
        /// 附加参数
        /// </summary>
        /// <param name="plStr"></param>
        public virtual void DoAttach(string plStr)
        {
            // Content is checked against IGWDoAttachDispose, not IGWPageContent, so any content
            // with that interface receives the parameter string; other content ignores it without
            // error.
            Interfaces.IGWDoAttachDispose pageContent = this.Content as Interfaces.IGWDoAttachDispose;
            if (pageContent != null)
                pageContent.DoAttach(plStr);
        }

        /// <summary>
        /// 释放该页面的所有资源
        /// </summary>
        public virtual void Dispose()
        {
            // Disposal follows the same rule as DoAttach: only content that implements
            // IGWDoAttachDispose is released.
            Interfaces.IGWDoAttachDispose pageContent = this.Content as Interfaces.IGWDoAttachDispose;
            if (pageContent != null)
                pageContent.Dispose();
        }

        static GWPageGIS()
        {
            // Makes the theme style keyed by GWPageGIS apply to this control and its subclasses
            // that do not override the key again.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(GWPageGIS), new FrameworkPropertyMetadata(typeof(GWPageGIS)));
        }
        public GWPageGIS()
        {
            // The theme is merged per instance so its resources resolve inside this page no matter
            // where it is placed.
            this.Resources.MergedDictionaries.Add(AlarmCenterTheme.ThemeResources);
            string className = this.GetType().FullName;
            // The most derived type name is used, so a subclass of GWPageGIS gets its own help
            // path.
            HelpPath = GWPageContentControl.GetPageHelpPath(className, DesignerProperties.GetIsInDesignMode(this));
            this.Loaded += GWPageGIS_Loaded;
        }
        void GWPageGIS_Loaded(object sender, RoutedEventArgs e)
        {
            // Keeps the pad logic out of the designer, where there is no running shell.
            if (System.ComponentModel.DesignerProperties.GetIsInDesignMode(this) == false)
            {
                GWPageContentControl.ShowOrHidePadWhenLoaded(this);
            }
        }
    }
}
