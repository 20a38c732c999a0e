/*
 * Sets the screen orientation; the Android implementation forces portrait.
 */
namespace DalroVia.DependencyServices
{
    public interface IScreenRotation
    {
        void Screen();
    }
}
