// Stand-in for the host's control helpers (AlarmCenter.GWWPFControls.GWControlStatic): fills the
// placeholders of an equipment template's expressions. It looks up this library's GWEquipControl,
// so it is compiled into the library (see GWWpfCustomControlLibrary.csproj).
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Media;
using AlarmCenter.GWWpfCustomControlLibrary;

namespace AlarmCenter.GWWPFControls
{
    public static class GWControlStatic
    {
        static readonly Regex placeholder = new Regex("%(EquipNo|T(\\d+)|N(\\d+))%");

        /// <summary>
        /// Replaces %EquipNo%, %Ti% and %Ni% in the expression with the EquipNo, the i-th TxList
        /// text and the i-th NoList number of the GWEquipControl that holds the target, and sets
        /// the property to the result. The enclosing control is known once the target is loaded,
        /// so the replacement is made then; an expression without placeholders is left alone.
        /// </summary>
        public static void BindingZwfExpression(this FrameworkElement target, string expression, DependencyProperty property)
        {
            if (string.IsNullOrEmpty(expression) || !placeholder.IsMatch(expression))
                return;
            if (target.IsLoaded)
            {
                // Deferred, so the caller's own handling of the current value finishes first.
                target.Dispatcher.BeginInvoke(new System.Action(() => FillPlaceholders(target, property)));
                return;
            }
            RoutedEventHandler onLoaded = null;
            onLoaded = (sender, e) =>
            {
                target.Loaded -= onLoaded;
                FillPlaceholders(target, property);
            };
            target.Loaded += onLoaded;
        }

        static void FillPlaceholders(FrameworkElement target, DependencyProperty property)
        {
            GWEquipControl equip = FindEquipControl(target);
            string expression = target.GetValue(property) as string;
            if (equip == null || expression == null)
                return;
            string[] texts = (equip.TxList ?? string.Empty).Split(',');
            string[] numbers = (equip.NoList ?? string.Empty).Split(',');
            string result = placeholder.Replace(expression, match =>
            {
                if (match.Groups[1].Value == "EquipNo")
                    return equip.EquipNo.ToString();
                string[] list = match.Groups[2].Success ? texts : numbers;
                int index = int.Parse(match.Groups[2].Success ? match.Groups[2].Value : match.Groups[3].Value) - 1;
                return index >= 0 && index < list.Length ? list[index].Trim() : match.Value;
            });
            if (result != expression)
                target.SetValue(property, result);
        }

        static GWEquipControl FindEquipControl(DependencyObject element)
        {
            DependencyObject parent = element;
            do
            {
                parent = LogicalTreeHelper.GetParent(parent) ?? (parent is Visual ? VisualTreeHelper.GetParent(parent) : null);
            }
            while (parent != null && !(parent is GWEquipControl));
            return parent as GWEquipControl;
        }
    }
}
