/*
 * An equipment control that shows temperature and humidity; its template must supply two
 * TextBlocks named TxTemprature and TxHumidity. After the template is applied, their texts are
 * filled with localized labels looked up by resource key.
 */
using System.Runtime.CompilerServices;
using ICSharpCode.Core;
using System.Windows;
using System.Windows.Controls;
using AlarmCenter.DataCenter;
using AlarmCenter.GWWPFControls;
using System.ComponentModel;
namespace AlarmCenter.GWWpfCustomControlLibrary
{
    /// <summary>
    /// 过时控件在新项目中不再使用，被gwcc中的GWWenShiDu代替。
    /// </summary>
    [Description("过时控件在新项目中不再使用，被gwcc中的GWWenShiDu代替。")]
    [Category("AlarmCenter Properties")]
    [TemplatePart(Name = "TxTemprature", Type = typeof(TextBlock))]
    [TemplatePart(Name = "TxHumidity", Type = typeof(TextBlock))]
    public class GWWSDControl : GWEquipControl
    {
        static GWWSDControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(GWWSDControl),
                new FrameworkPropertyMetadata(typeof(GWWSDControl)));
        }

        public GWWSDControl()
        {
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            var tempratureblock = GetTemplateChild("TxTemprature") as TextBlock;
            var humidityblock = GetTemplateChild("TxHumidity") as TextBlock;
            
            // The labels are only set outside the designer and when the data center proxy reports
            // OK; otherwise the template's own text stays.
            if (!DesignerProperties.GetIsInDesignMode(this) && DataCenter.DataCenter.ProxyIsOk)
            {
                tempratureblock.Text = ResourceService.GetString("AlarmCenter.bin.GWWpfCustomControlLibrary.Temperature");
                humidityblock.Text = ResourceService.GetString("AlarmCenter.bin.GWWpfCustomControlLibrary.Humidity");
            }
        }
        
    }
}
