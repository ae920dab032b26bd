/*
 * Contract for types that take a string through DoAttach and support Dispose.
 */
namespace AlarmCenter.GWWpfCustomControlLibrary.Interfaces
{
   public interface IGWDoAttachDispose
    {
        void DoAttach(string plStr);
        void Dispose();
    }
}
