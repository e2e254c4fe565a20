namespace Norvirex.DataControl
{
    /// <summary>
    /// Gets each event of a fetched SerioEvent on its own.
    /// </summary>
    public interface IBrSerioEventListener
    {
        void onSerioEvent(BrSerioEventException serioEvent);
    }

    /// <summary>
    /// Gets the whole fetched SerioEvent, before its events go to IBrSerioEventListener.
    /// </summary>
    public interface IBrSerioEventListenerEx
    {
        void onSerioEvent(BrSerioEvent serioEvent);
    }
}
