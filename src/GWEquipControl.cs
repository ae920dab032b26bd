/*
 * A ContentControl base for device-bound views that carries a device number and two
 * comma-separated lists (text and integers) as dependency properties. Each instance merges the
 * shared theme resources in its constructor. When the template is applied at run time and
 * DataCenter.DataCenter.ProxyIsOk is true, a Background equal to the theme's
 * ControlBackgroundBrush is cleared. DoAttach is an empty virtual hook for subclasses.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;

namespace AlarmCenter.GWWpfCustomControlLibrary
{
    public class GWEquipControl:ContentControl
    {
        /// <summary>
        /// Points the default style key at this type, so WPF looks up a template keyed by
        /// GWEquipControl rather than the ContentControl one.
        /// </summary>
        static GWEquipControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(GWEquipControl), new FrameworkPropertyMetadata(typeof(GWEquipControl)));
        }

        #region Dependency Properties

        /// <summary>
        /// EquipNo defaults to -1, while TxList and NoList default to null; none of the three has a
        /// change callback.
        /// </summary>
        public static readonly DependencyProperty EquipNoProperty = DependencyProperty.Register("EquipNo", typeof(int), typeof(GWEquipControl), new PropertyMetadata(-1));
        public static readonly DependencyProperty TxListProperty = DependencyProperty.Register("TxList", typeof(string), typeof(GWEquipControl), new PropertyMetadata(null));
        public static readonly DependencyProperty NoListProperty = DependencyProperty.Register("NoList", typeof(string), typeof(GWEquipControl), new PropertyMetadata(null));

        #endregion

        #region Getter & Setter

        /// <summary>
        /// 设备号
        /// </summary>
        [Description("设备号")]
        [Category("AlarmCenter Properties")]
        public int EquipNo
        {
            get { return (int) GetValue(EquipNoProperty); }
            set { SetValue(EquipNoProperty,value); }
        }

        [Category("AlarmCenter Properties")]
        [Description("文本集合，各文本之间由英文“,”隔开；在设备模板中用占位符%Ti%表示，i从1开始表示第一个文本。")]
        public string TxList
        {
            get { return (string) GetValue(TxListProperty); }
            set { SetValue(TxListProperty,value); }
        }

        [Category("AlarmCenter Properties")]
        [Description("整数集合，各整数之间由英文“,”隔开；在设备模板中用占位符%Ni%表示，i从1开始表示第一个整数。")]
        public string NoList
        {
            get { return (string)GetValue(NoListProperty); }
            set { SetValue(NoListProperty, value); }
        }

        #endregion

        public GWEquipControl()
        {
            // Merging in the constructor makes the theme keys resolvable from this control before
            // its template is applied; every instance adds the same dictionary object.
            this.Resources.MergedDictionaries.Add(Core.AlarmCenterTheme.ThemeResources);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // In the designer, or while the proxy check is false, the themed background is left in
            // place.
            if (!DesignerProperties.GetIsInDesignMode(this) && DataCenter.DataCenter.ProxyIsOk)
            {
                // Object.Equals compares against the brush object stored under that key, so a
                // different brush that only looks the same is kept.
                if (Object.Equals(this.Background,
                                     Core.AlarmCenterTheme.ThemeResources["ControlBackgroundBrush"]))
                    this.Background = null;
            }
        }

        /// <summary>
        /// The base implementation ignores its argument and does nothing.
        /// </summary>
        public virtual void DoAttach(object var)
        { }
    }
}
