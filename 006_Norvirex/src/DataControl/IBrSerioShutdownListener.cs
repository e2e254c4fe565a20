/*
 * Callback contract whose one method receives the IBrSerioControl being shut down.
 */
namespace Norvirex.DataControl
{
    public interface IBrSerioShutdownListener
    {
        void onSerioShutdown(IBrSerioControl serioControl);
    }
}
