/*
 * Opens a stand-alone themed window that builds a page from a configured name through
 * GWPageViewContent.ConstructGWPageContent and releases that page when the window closes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using AlarmCenter.Core;
namespace AlarmCenter.GWWpfCustomControlLibrary
{
    /// <summary>
    /// GWPageWindow.xaml 的交互逻辑
    /// </summary>
    public partial class GWPageWindow : Window
    {
        public GWPageWindow(string related_pic)
        {
            InitializeComponent();
            this.Resources.MergedDictionaries.Add(AlarmCenterTheme.ThemeResources);
            IGWPageContent page = GWPageViewContent.ConstructGWPageContent(related_pic);
            if (page != null)
            {
                // If no page can be built, the window keeps the content defined in its XAML.
                this.Content = page;
            }
            this.Closed += GWPageWindow_Closed;
        }

        void GWPageWindow_Closed(object sender, EventArgs e)
        {
            // Only an IGWPageContent shown as Content is disposed, so XAML content left in place
            // is not touched.
            if (this.Content is IGWPageContent)
            {
                IGWPageContent page = this.Content as IGWPageContent;
                page.Dispose();
            }
        }

    }
}
