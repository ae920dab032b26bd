// Stand-in for the docking library's document (AvalonDock.DocumentContent): the document a
// workbench view's Control sits in. The real one is a docked, tabbed pane; here it only hosts the
// content.
using System.Windows.Controls;

namespace AvalonDock
{
    public class DocumentContent : ContentControl
    {
    }
}
