// Stand-in for the program's help library: only the constructor is used.
namespace AlraLio.Help.UI
{
    /// <summary>
    /// The help topic of a screen.
    /// </summary>
    public class HelpEvent
    {
    }
}
