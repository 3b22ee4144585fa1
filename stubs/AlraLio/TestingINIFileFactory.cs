// Stand-in for the program's INI file library: only the constructor is used.
namespace AlraLio.Utility.IniFile
{
    /// <summary>
    /// The INI file factory that tests hand to the settings classes.
    /// </summary>
    public class TestingINIFileFactory
    {
    }
}
