/*
 * Hosts a page for the 3D view and passes the page lifecycle on to the page placed in its Content.
 * The constructor merges the shared theme, looks up a help path from the runtime type name and
 * hooks Loaded so the side pads are shown or hidden once the control is live (not in the
 * designer). DoAttach, Dispose and OnApplyTemplate find the inner page the same way: either
 * Content itself or the first child of a Grid. OnApplyTemplate copies HelpPath and EPID_AMID down
 * to that page, so values set after the template has been applied are not passed on by this class.
 */
using System.Windows;
using System.Windows.Controls;
using AlarmCenter.Core;
using System.ComponentModel;
using AlarmCenter.DataCenter;
using System.Windows.Media.Animation;
using AlarmCenter.GWWpfCustomControlLibrary.Interfaces;
namespace AlarmCenter.GWWpfCustomControlLibrary
{
    public class GWPage3D : ContentControl, IGWPageContent
    {
        static GWPage3D()
        {
            // Points the default style key at this type so the theme style keyed by GWPage3D is
            // applied instead of the plain ContentControl style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(GWPage3D), new FrameworkPropertyMetadata(typeof(GWPage3D)));
        }
        public bool HasBeenLoaded { get; set; }

        /// <summary>
        /// The four nullable pad flags are only stored here; nothing in this class reads them.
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
        /// Until a page sets HeaderText, the registered default "页面标题" is shown.
        /// </summary>
        public static readonly DependencyProperty HeaderTextProperty =
            DependencyProperty.Register("HeaderText", typeof(string), typeof(GWPage3D), new PropertyMetadata("页面标题"));
        [Description("页面标题文字")]
        [Category("AlarmCenter Properties")]
        public string HeaderText
        {
            get { return (string)GetValue(HeaderTextProperty); }
            set { SetValue(HeaderTextProperty, value); }
        }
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
            // Content is either an IGWPageContent itself or a Grid whose first child is the page;
            // any other Content, no Content or an empty Grid leaves pageContent null.
            IGWPageContent pageContent = null;
            if (this.Content is IGWPageContent)
            {
                pageContent = this.Content as IGWPageContent;
            }
            else if (this.Content is Grid && (this.Content as Grid).Children.Count > 0)
            {
                pageContent = (this.Content as Grid).Children[0] as IGWPageContent;
            }
            if (pageContent != null)
                pageContent.DoAttach(plStr);
        }

        /// <summary>
        /// 释放该页面的所有资源
        /// </summary>
        public virtual void Dispose()
        {
            // Uses the same lookup as DoAttach, so an inner page nested deeper than the first Grid
            // child is never disposed by this call.
            IGWPageContent pageContent = null;
            if (this.Content is IGWPageContent)
            {
                pageContent = this.Content as IGWPageContent;
            }
            else if (this.Content is Grid && (this.Content as Grid).Children.Count > 0)
            {
                pageContent = (this.Content as Grid).Children[0] as IGWPageContent;
            }
            if (pageContent != null)
                pageContent.Dispose();
        }


        public GWPage3D()
        {
            // Each instance merges the theme into its own resources, so theme keys resolve even
            // before the control joins a styled tree.
            this.Resources.MergedDictionaries.Add(AlarmCenterTheme.ThemeResources);
            // GetType().FullName returns the most derived class, so each subclass page gets a help
            // path of its own, not one for GWPage3D.
            string className = this.GetType().FullName;
            HelpPath = GWPageContentControl.GetPageHelpPath(className, DesignerProperties.GetIsInDesignMode(this));
            this.Loaded += GWPage3D_Loaded;
        }
        void GWPage3D_Loaded(object sender, RoutedEventArgs e)
        {
            // Pads are only shown or hidden at run time; in the designer the Loaded handler does
            // nothing.
            if (System.ComponentModel.DesignerProperties.GetIsInDesignMode(this) == false)
            {
                GWPageContentControl.ShowOrHidePadWhenLoaded(this);
            }
        }

        public override void OnApplyTemplate()
        {
            // The base call runs first so the template is in place before the inner page receives
            // the help path and page key.
            base.OnApplyTemplate();
            IGWPageContent pageContent = null;
            if (this.Content is IGWPageContent)
            {
                pageContent = this.Content as IGWPageContent;
            }
            else if (this.Content is Grid && (this.Content as Grid).Children.Count > 0)
            {
                pageContent = (this.Content as Grid).Children[0] as IGWPageContent;
            }
            if (pageContent != null)
            {
                // Copied only when the inner page exists; a null HelpPath or EPID_AMID is copied
                // as null.
                pageContent.HelpPath = this.HelpPath;
                pageContent.EPID_AMID = this.EPID_AMID;
            }
        }
    }
}
