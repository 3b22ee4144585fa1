// Stand-in for the program's settings files: only the constructors are used.
using AlraLio.Utility.IniFile;

namespace ATSIICore.Util
{
    /// <summary>
    /// The program's settings file.
    /// </summary>
    public class ATS2IniFile
    {
        public ATS2IniFile(TestingINIFileFactory iniFileFactory)
        {
        }
    }

    /// <summary>
    /// The instrument's settings.
    /// </summary>
    public class InstrumentOptions
    {
        public InstrumentOptions(TestingINIFileFactory iniFileFactory)
        {
        }
    }
}
