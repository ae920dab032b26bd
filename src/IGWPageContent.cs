using System;

namespace AlarmCenter.GWWpfCustomControlLibrary
{
    /// <summary>
    /// Contract for pages hosted in navigation. The nullable Show flags allow a value of "not
    /// specified" alongside true and false.
    /// </summary>
    public interface IGWPageContent
    {      
            ///<summary>
            ///请求界面所绑定的EPID
            ///</summary>
            string EPID_AMID { get; set; }
            ///<summary>
            ///请求所显示的帮助主题
            ///</summary>
            string HelpPath { get; set; }
        
            /// <summary>
            /// Method to handle paramaters passed by parent control
            /// </summary>
            /// <param name="plStr"></param>
            void DoAttach(string plStr);
        /// <summary>
        /// Method to release resource;
        /// </summary>
            void Dispose();
        /// <summary>
        /// 决定再导航界面上是否显示导航图标
        /// </summary>
            System.Nullable<bool> ShowNavigationPad { get; set; }
        
        /// <summary>
        /// 决定再导航界面上是否显示设备列表图标
        /// </summary>
            System.Nullable<bool> ShowEquipListPad { get; set; }
        
        /// <summary>
        /// 决定再导航界面上是否显示实时报警信息的图标的图标
        /// </summary>
            System.Nullable<bool> ShowRealtimeEventPad { get; set; }
        
        /// <summary>
        /// 决定再导航界面上是否显示控件信息图标
        /// </summary>
            System.Nullable<bool> ShowInfoPad { get; set; }

        /// <summary>
        /// 存储当前界面资源加载与否
        /// </summary>
            bool HasBeenLoaded { get; set; }
    }
}
