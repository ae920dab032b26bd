/*
 * Contract for panning by X and Y deltas and zooming by a scale.
 */
namespace AlarmCenter.GWWpfCustomControlLibrary.Interfaces
{
    public interface IKinectManipulation
    {
        void KinectTranslate(double deltaX, double deltaY);
        void KinectZoom(double scale);
    }
}
