// Stand-in for the host workbench (ICSharpCode.SharpDevelop.Gui): the base of a workbench view and
// the workbench's side pads with the layout that shows and hides them. The real workbench docks
// views and pads in its window; here a pad only records whether it is shown.
using System.Collections.Generic;

namespace ICSharpCode.SharpDevelop.Gui
{
    /// <summary>
    /// A view the workbench shows in a document; Control is what the document displays.
    /// </summary>
    public abstract class AbstractViewContent
    {
        public abstract object Control { get; }

        public string TitleName { get; set; }

        public string EPID_AMID { get; set; }

        /// <summary>
        /// Hands a parameter to the view after it is opened.
        /// </summary>
        public virtual void DoAttach(string strParm)
        {
        }

        /// <summary>
        /// Called by the workbench when the view is closed.
        /// </summary>
        public virtual void Dispose()
        {
        }
    }

    public static class WorkbenchSingleton
    {
        static readonly Workbench workbench = new Workbench();

        public static Workbench Workbench
        {
            get { return workbench; }
        }
    }

    public class Workbench
    {
        readonly List<PadDescriptor> padContentCollection = new List<PadDescriptor>();
        readonly WorkbenchLayout workbenchLayout = new WorkbenchLayout();

        /// <summary>
        /// The side pads the host has registered.
        /// </summary>
        public IList<PadDescriptor> PadContentCollection
        {
            get { return padContentCollection; }
        }

        public WorkbenchLayout WorkbenchLayout
        {
            get { return workbenchLayout; }
        }
    }

    public class WorkbenchLayout
    {
        public void ShowPad(PadDescriptor content)
        {
            content.IsVisible = true;
        }

        public void HidePad(PadDescriptor content)
        {
            content.IsVisible = false;
        }
    }

    /// <summary>
    /// A side pad, known by the full name of its class.
    /// </summary>
    public class PadDescriptor
    {
        public PadDescriptor(string padClass)
        {
            Class = padClass;
        }

        public string Class { get; private set; }

        public bool IsVisible { get; internal set; }
    }
}
