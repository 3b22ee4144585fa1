// Stand-in for the program's core library: the application's options, its licence and the
// default targets.
using ATSIICore.Targets;

namespace ATSIICore
{
    /// <summary>
    /// The kind of program running.
    /// </summary>
    public enum EApplicationType
    {
        ATScan
    }

    /// <summary>
    /// Decides which print contrasts are valid.
    /// </summary>
    public interface IValidPrintContrast
    {
    }

    /// <summary>
    /// The options of the running application.
    /// </summary>
    public class TestableApplicationOptions
    {
        /// <summary>
        /// False: this program measures colour, not density only.
        /// </summary>
        public virtual bool IsDensityOnly
        {
            get { return false; }
        }
    }

    /// <summary>
    /// The licensed features.
    /// </summary>
    public interface IConfigurationSettings
    {
        bool IsMIFEnabled();
        bool IsISOEnabled();
        bool IsG7Enabled();
    }

    /// <summary>
    /// Stand-in for the licence: no licence can be had here, so MIF, ISO and G7 are always
    /// refused.
    /// </summary>
    public class UnlicensedConfigurationSettings : IConfigurationSettings
    {
        public bool IsMIFEnabled()
        {
            return false;
        }

        public bool IsISOEnabled()
        {
            return false;
        }

        public bool IsG7Enabled()
        {
            return false;
        }
    }

    /// <summary>
    /// Makes the default target of a colour.
    /// </summary>
    public class DefaultTargetGenerator
    {
        public virtual TargetInk GenerateDefaultTargetInkForTargetColor(TargetColor targetColor)
        {
            return new TargetInk { TargetColor = targetColor };
        }
    }
}
