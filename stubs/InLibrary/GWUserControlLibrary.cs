// Stand-ins for the pages of the host's other page library (AlarmCenter.GWUserControlLibrary):
// the page tree of a category, the curve scan page and the equipment value page. The real ones
// draw trees, curves and value tables from the server; these are plain pages that show what they
// were built for. They are pages of this library's kind, so they are compiled into it.
using System.Windows.Controls;
using AlarmCenter.GWWpfCustomControlLibrary;

namespace AlarmCenter.GWUserControlLibrary
{
    public class GWPageTree : GWPageContentControl
    {
        public GWPageTree(string category)
        {
            HeaderText = category;
        }
    }

    public class GWPageCurveScan : GWPageContentControl
    {
        public GWPageCurveScan(string title, string param)
        {
            HeaderText = title;
            Content = new TextBlock { Text = param };
        }
    }

    public class GWPageEquipValue : GWPageContentControl
    {
        public GWPageEquipValue(string title, string equipNo)
        {
            HeaderText = title;
            Content = new TextBlock { Text = equipNo };
        }
    }
}
