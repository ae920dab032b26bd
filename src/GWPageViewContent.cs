/*
 * Wraps a page control as a view in the SharpDevelop workbench and builds that page from a class
 * name. The constructor first refuses extra modules that the server proxy reports as unsupported;
 * then ConstructGWPage chooses a construction path by name prefix or suffix (equipment controls,
 * page trees, curve scans, equipment values, or general pages) and creates the object through the
 * loaded add-ins. DoAttach and Dispose run the base view's handling first and then forward to the
 * built page. ConstructGWPageContent is a static entry point that resolves page settings by name
 * and builds a page without a view, so other windows can host it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ICSharpCode.SharpDevelop.Gui;
using System.Windows.Controls;
using ICSharpCode.Core;
using AlarmCenter.Core;
using AlarmCenter.DataCenter;
using System.Windows;
namespace AlarmCenter.GWWpfCustomControlLibrary
{
    public class GWPageViewContent : AbstractViewContent
    {
        /// <summary>
        /// Set only when construction gets past the module check; a refused page leaves it null.
        /// </summary>
        string classNameOfPage;
        public string ClassNameOfPage
        {
            get { return classNameOfPage; }
        }

        /// <summary>
        /// Null when the module check refused the page or when no add-in could create the class;
        /// the view then has no control.
        /// </summary>
        IGWPageContent pageContent;
        public override object Control
        {
            get
            {
                if (pageContent != null)
                    return pageContent;
                return null;
            }
        }

        public override void DoAttach(string strParm)
        {
            // The base view handles the parameter before the page does, so the page sees any state
            // the base set up.
            base.DoAttach(strParm);
            if (pageContent != null)
                pageContent.DoAttach(strParm);
        }

        /// <summary>
        /// 释放当前页面的资源
        /// </summary>
        public override void Dispose()
        {
            // The base is released first and the page second; a page that was never built is
            // skipped.
            base.Dispose();
            if (pageContent != null)
                pageContent.Dispose();
        }

        /// <summary>
        /// 构造一个GWWPFPage
        /// </summary>
        /// <param name="classNmOfPage">页面的类名称</param>
        public GWPageViewContent(string epid_amid, string classNmOfPage, string title)
        {
            /*首先确定如果存在额外模块必须系统已经购买否则就弹出对话框*/
            if (CheckForNotPaidExtraModules(classNmOfPage) == true)//如果额外模块没有通过购买验证直接退出
            {
                return;
            }


            // Built before the title is settled, because an empty title falls back to the header
            // of the built page.
            pageContent = ConstructGWPage(classNmOfPage, title, epid_amid);


            this.classNameOfPage = classNmOfPage;
            // The view keeps the same page key that ConstructGWPage has already set on the page
            // itself.
            this.EPID_AMID = epid_amid;

            // Only a GWPageContentControl, the wrapper that equipment controls get, supplies a
            // fallback title; other page types leave an empty title as it is.
            if (System.String.IsNullOrWhiteSpace(title) == true)
            {
                GWPageContentControl page = this.pageContent as GWPageContentControl;
                if (page != null)
                    title = page.HeaderText;
            }
            TitleName = title;
        }
        /// <summary>
        /// 查看额外插件是否已经购买发布
        /// </summary>
        /// <param name="classNmOfPage"></param>
        /// <returns></returns>
        private bool CheckForNotPaidExtraModules(string classNmOfPage)
        {
            // Each branch pairs one page class name with one capability query on the proxy. The
            // first branch that matches shows a reminder dialog and returns true; a name that
            // matches none returns false, and the page is built.
            bool ret = false;
            if (classNmOfPage == "AlarmCenter.DataAnalysis.DataAnalysisPage" && DataCenter.DataCenter.proxy.SupportSJFX() == false)
            {

                DataCenter.DataCenter.ShowInfoDialog(ResourceService.GetString("AlarmCenter.UI.Button.OK"),
                        ResourceService.GetString("AlarmCenter.bin.GWWpfCustomControlLibrary.NotSupportSJFX"), ResourceService.GetString("AlarmCenter.UI.Remind"));
                ret = true;
                return ret;
            }
            else if (classNmOfPage == "AlarmCenter.EnergyManage.EnergyManagePage" && DataCenter.DataCenter.proxy.SupportNYGL() == false)
            {
                DataCenter.DataCenter.ShowInfoDialog(ResourceService.GetString("AlarmCenter.UI.Button.OK"),
                         ResourceService.GetString("AlarmCenter.bin.GWWpfCustomControlLibrary.NotSupportNYGL"), ResourceService.GetString("AlarmCenter.UI.Remind"));
                ret = true;
                return ret;
            }
            else if (classNmOfPage == "AlarmCenter.GWAssetsManagement.GWAssetsManagementPage" && DataCenter.DataCenter.proxy.SupportZCGL() == false)
            {
                DataCenter.DataCenter.ShowInfoDialog(ResourceService.GetString("AlarmCenter.UI.Button.OK"),
                         ResourceService.GetString("AlarmCenter.bin.GWWpfCustomControlLibrary.NotSupportZCGL"), ResourceService.GetString("AlarmCenter.UI.Remind"));
                ret = true;
                return ret;
            }
            else if (classNmOfPage == "AlarmCenter.GWPlan.GWPlanPage" && DataCenter.DataCenter.proxy.SupportYAGL() == false)
            {
                DataCenter.DataCenter.ShowInfoDialog(ResourceService.GetString("AlarmCenter.UI.Button.OK"),
                         ResourceService.GetString("AlarmCenter.bin.GWWpfCustomControlLibrary.NotSupportYAGL"), ResourceService.GetString("AlarmCenter.UI.Remind"));
                ret = true;
                return ret;
            }
            else if (classNmOfPage.EndsWith("Page3D") == true && DataCenter.DataCenter.proxy.Support3D() == false)
            {
                DataCenter.DataCenter.ShowInfoDialog(ResourceService.GetString("AlarmCenter.UI.Button.OK"),
                         ResourceService.GetString("AlarmCenter.bin.GWWpfCustomControlLibrary.NotSupport3D"), ResourceService.GetString("AlarmCenter.UI.Remind"));
                ret = true;
                return ret;
            }
            else if (classNmOfPage == "AlarmCenter.MultiScreen.MultiScreenPage" && DataCenter.DataCenter.proxy.SupportDPHD() == false)
            {
                DataCenter.DataCenter.ShowInfoDialog(ResourceService.GetString("AlarmCenter.UI.Button.OK"),
                         ResourceService.GetString("AlarmCenter.bin.GWWpfCustomControlLibrary.NotSupportDPHD"), ResourceService.GetString("AlarmCenter.UI.Remind"));
                ret = true;
                return ret;
            }
            else if (classNmOfPage == "AlarmCenter.VoiceControl.VoiceControlPage" && DataCenter.DataCenter.proxy.SupportVOICE() == false)
            {
                DataCenter.DataCenter.ShowInfoDialog(ResourceService.GetString("AlarmCenter.UI.Button.OK"),
                         ResourceService.GetString("AlarmCenter.bin.GWWpfCustomControlLibrary.SupportVOICE"), ResourceService.GetString("AlarmCenter.UI.Remind"));
                ret = true;
                return ret;
            }
            else if (classNmOfPage == "AlarmCenter.GWBIM.BimPage" && DataCenter.DataCenter.proxy.SupportBIM() == false)
            {
                DataCenter.DataCenter.ShowInfoDialog(ResourceService.GetString("AlarmCenter.UI.Button.OK"),
                         ResourceService.GetString("AlarmCenter.bin.GWWpfCustomControlLibrary.SupportBIM"), ResourceService.GetString("AlarmCenter.UI.Remind"));
                ret = true;
                return ret;
            }
            return ret;
        }

        /// <summary>
        /// 构建GWPageContentControl
        /// </summary>
        /// <param name="classNmOfPage">引用的类名称</param>
        /// <returns>构造的结果</returns>
        static IGWPageContent ConstructGWPage(string classNmOfPage, string title, string epid_amid)
        {
            // The branches are tested in order and only one is taken; a name that fits none of
            // them returns null, and EPID_AMID is then not set.
            IGWPageContent ret = null;
            if (classNmOfPage.StartsWith("AlarmCenter.EquipControl.") == true)//该项为构建设备页面
            {
                ret = ConstructEquipControl(classNmOfPage, title);
            }
            else if (classNmOfPage.StartsWith("AlarmCenter.GWPageTree.") == true)//该项中包含的是插件的名称，PageManage页面中选择的是插件的名称
            {
                //获取GWPageTree实例
                string strCate = classNmOfPage.Substring("AlarmCenter.GWPageTree.".Length);
                ret = new GWUserControlLibrary.GWPageTree(strCate);
            }
            else if (classNmOfPage == "GWPageCurveScan")//构建曲线扫描图
            {
                // The first two characters of the page key are dropped, e.g. "E:12" gives "12".
                string paramString = epid_amid.Substring(2);

                ret = new GWUserControlLibrary.GWPageCurveScan(title, paramString);
            }
            else if (classNmOfPage == "GWPageEquipValue")//要展示电站日报，电站时报或年报的页面
            {
                if (epid_amid.StartsWith("E:PP") == true)//若所载入的是电站日报，时报或年报
                {
                    // For a key such as "E:PP3", Substring(4) gives "3", which is parsed to the
                    // index 3; a non-numeric rest makes Convert.ToInt32 throw.
                    string strIndex = epid_amid.Substring(4);
                    int index = System.Convert.ToInt32(strIndex);
                    string classNm2Create = "AlarmCenter.PPMM.DataReport.ParkPointPage";
                    // The index and title are passed as constructor arguments, so the target class
                    // needs a constructor taking (int, string).
                    ret = ConstructPage(classNm2Create, new object[] { index, title });
                }
                else//若数据为实时展示
                {
                    // A key such as "E:7" passes "7" on as a string; it is not parsed here.
                    string strIndex = epid_amid.Substring(2);

                    ret = new GWUserControlLibrary.GWPageEquipValue(title, strIndex);
                }
            }
            else if (classNmOfPage.EndsWith("Page") == true || classNmOfPage.EndsWith("Page3D") == true || classNmOfPage.EndsWith("PageGIS") == true)//页面对象
            {
                ret = ConstructPage(classNmOfPage);
            }
            if (ret != null)
            {
                // Every page built here gets the page key, including ones whose constructors
                // already received part of it.
                ret.EPID_AMID = epid_amid;
            }
            return ret;
        }

        /// <summary>
        /// 构建GWPage
        /// </summary>
        /// <param name="classNmOfPage"></param>
        /// <returns></returns>
        static IGWPageContent ConstructPage(string classNmOfPage)
        {
            // Add-ins are tried in order and the first object that implements IGWPageContent is
            // returned; an object of any other type is discarded.
            foreach (AddIn item in AddInTree.AddIns)
            {
                object command = item.CreateObject(classNmOfPage);
                if (command != null && command is IGWPageContent)
                {
                    return command as IGWPageContent;
                }
            }
            return null;
        }
        /// <summary>
        /// 构建GWPage   带参数列表
        /// </summary>
        /// <param name="classNmOfPage"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        static IGWPageContent ConstructPage(string classNmOfPage, object[] args)
        {
            // Same search as the parameterless overload, but the arguments are passed to the
            // class's constructor.
            foreach (AddIn item in AddInTree.AddIns)
            {
                object command = item.CreateObject(classNmOfPage, args);
                if (command != null && command is IGWPageContent)
                {
                    return command as IGWPageContent;
                }
            }
            return null;
        }
        /// <summary>
        /// 构建设备控件的控件
        /// </summary>
        /// <param name="classNmOfControl">设备类名称</param>
        /// <returns>创建的控件</returns>
        static GWPageContentControl ConstructEquipControl(string classNmOfControl, string title)
        {
            // The name is split into type, title, then header/number pairs. "X(T:5)" gives X, T, 5
            // and an empty last item: 4 items, so num_teNo is (4-2)/2 = 1 and equipment 5.
            // "X(T:A/5+B/6)" gives 7 items, so num_teNo is 2, the headers are items[2] and
            // items[4], and the numbers are items[3] and items[5].
            string[] items = classNmOfControl.Split(new char[] { '(', '/', ')', ':', '：', '+' });
            string equipControlType = items[0];
            string te_titleName = String.Empty;

            // Integer division truncates toward zero, so a bare type name with 1 item gives 0; no
            // branch below then returns, and the method yields null.
            int num_teNo = (items.Length - 2) / 2;
            List<int> listEquipNo = new List<int>();
            if (num_teNo == 1)
            {
                te_titleName = items[1];
                // With a single number there is no tab header, so items[2] is the number itself; a
                // non-numeric value makes Int32.Parse throw.
                int equipNo = System.Int32.Parse(items[2]);
                listEquipNo.Add(equipNo);
            }
            else if (num_teNo > 1)
            {
                te_titleName = items[1];
                for (int i = 1; i <= num_teNo; i++)
                {
                    int equipNo = System.Int32.Parse(items[i * 2 + 1]);
                    listEquipNo.Add(equipNo);
                }
            }
            foreach (AddIn item in AddInTree.AddIns)
            {
                // This first object only finds an add-in that can create the type; in the
                // multi-number case each tab gets its own new instance from that same add-in.
                object command = item.CreateObject(equipControlType);
                if (command != null && command is GWEquipControl)
                {
                    if (num_teNo == 1)
                    {
                        GWEquipControl EquipControl = command as GWEquipControl;
                        EquipControl.EquipNo = listEquipNo[0];
                        GWPageContentControl ret = new GWPageContentControl();
                        ret.Content = EquipControl;
                        // The equipment control is shown scaled inside a viewbox of the wrapper.
                        ret.IsViewboxEnabled = true;
                        ret.HeaderText = te_titleName;
                        return ret;
                    }
                    else if (num_teNo > 1)
                    {
                        TabTransitionControl tabItem = new TabTransitionControl();
                        tabItem.TransitionType = TransitionType.Slide;
                        tabItem.TransitionDirection = Direction.RightToLeft;
                        // The tabs slide from right to left and loop, with the loop setting shown
                        // to the user.
                        tabItem.IsLooped = true;
                        tabItem.LoopSettingVisibility = Visibility.Visible;
                        for (int i = 0; i < num_teNo; i++)
                        {
                            command = item.CreateObject(equipControlType);
                            GWEquipControl EquipControl = command as GWEquipControl;
                            EquipControl.EquipNo = listEquipNo[i];
                            TabItem tabTemp = new TabItem();
                            // Tab i takes its header from items[2i+2], the text just before its
                            // number items[2i+3].
                            tabTemp.Header = items[2 * i + 2];
                            tabTemp.Content = EquipControl;
                            tabItem.Items.Add(tabTemp);
                        }
                        GWPageContentControl ret = new GWPageContentControl();
                        ret.Content = tabItem;
                        ret.IsViewboxEnabled = true;
                        ret.HeaderText = te_titleName;
                        return ret;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// 构建设备的模板对象
        /// </summary>
        /// <param name="equipClassNm"></param>
        /// <returns></returns>
        public static GWEquipControl ConstructTemplateEquip(string equipClassNm)
        {
            // Returns the first object any add-in creates that is a GWEquipControl, with no
            // equipment number set; null if none does.
            foreach (AddIn item in AddInTree.AddIns)
            {
                object command = item.CreateObject(equipClassNm);
                if (command != null && command is GWEquipControl)
                {
                    return command as GWEquipControl;
                }
            }
            return null;
        }
        /// <summary>
        /// 出过从已经加载的插件中创建GWPage页面
        /// </summary>
        /// <param name="ClassNmOfLoadedAddin">已经加载的插件中的称</param>
        /// <returns></returns>
        public static IGWPageContent ConstructGWPageContent(string ClassNmOfLoadedAddin)
        {
            string epid_amid = null, title = null;
            string content = null;
            string addinNm = null;
            // The configuration gives the class name (content), title and page key for the given
            // name; the add-in name is read but not used here.
            DataCenter.DataCenter.GetPageConfigParms(ClassNmOfLoadedAddin, out epid_amid, out content, out title,
                out addinNm);
            // The configured class name goes through the same construction paths as a view, but no
            // module purchase check runs on this path.
            IGWPageContent pageContent = ConstructGWPage(content, title, epid_amid);
            if (pageContent == null)
                return null;
            string[] items = ClassNmOfLoadedAddin.Split(new char[] { '(', ')' });
            // A name of the form "X(key@value)" attaches "D" followed by the value to the built
            // page; the key is not used.
            if (items.Length > 2)
            {
                string[] item = items[1].Split(new char[] { '@' });
                if (item.Length == 2)
                {
                    string value = item[1].Trim();
                    // value comes from Trim and cannot be null here, so any text after '@', even
                    // empty, is attached.
                    if (value != null)
                    {
                        pageContent.DoAttach("D" + value);
                    }
                }
            }
            return pageContent;
        }
    }
}
