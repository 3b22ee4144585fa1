// Stand-in for the program's core library: targets and their colours.
using AlraLio.ColorEnumerations;
using AlraLio.ColorEnumerations.ColorStructs;
using ColorBar;

namespace ATSIICore.Targets
{
    /// <summary>
    /// A target: a colour that prints are measured against.
    /// </summary>
    public abstract class Target
    {
        public virtual TargetColor TargetColor { get; set; }
    }

    /// <summary>
    /// The target of an ink.
    /// </summary>
    public class TargetInk : Target
    {
    }

    /// <summary>
    /// The standard that a target colour follows.
    /// </summary>
    public enum EStandardType
    {
        XYZ,
        ISO,
        G7
    }

    /// <summary>
    /// A named colour of a library, with its patch type, standard and colour values.
    /// </summary>
    public class TargetColor
    {
        public virtual string ColorName { get; set; }

        /// <summary>
        /// The name of the library that holds the colour.
        /// </summary>
        public virtual string ColorGroupName { get; set; }

        public virtual ColorData ColorData { get; set; }

        public virtual EStandardType StandardType { get; set; }

        public virtual EPatchType PatchType { get; set; }

        /// <summary>
        /// Creates the colour of a solid patch.
        /// </summary>
        public static TargetColor CreateSolid(string colorName, string colorGroupName, ColorData colorData)
        {
            return new TargetColor { ColorName = colorName, ColorGroupName = colorGroupName, ColorData = colorData, PatchType = EPatchType.SPOT };
        }
    }

    /// <summary>
    /// The rules for colour names.
    /// </summary>
    public static class TargetColorNamer
    {
        /// <summary>
        /// A name that is null, empty or blank is not valid.
        /// </summary>
        public static bool IsValidColorName(string colorName)
        {
            return !string.IsNullOrWhiteSpace(colorName);
        }
    }

    /// <summary>
    /// Colour values: reflectances or Lab, with the illuminant/observer and density status they
    /// are meant for.
    /// </summary>
    public class ColorData
    {
        private readonly double[] m_refls;
        private readonly CIELABCOORD? m_lab;
        private readonly EIllumObs m_illumObs;
        private readonly EDensityStatus m_densityStatus;

        protected ColorData()
        {
        }

        public ColorData(double[] refls, EIllumObs illumObs, EDensityStatus densityStatus)
        {
            m_refls = refls;
            m_illumObs = illumObs;
            m_densityStatus = densityStatus;
        }

        public ColorData(CIELABCOORD lab, EIllumObs illumObs, EDensityStatus densityStatus)
        {
            m_lab = lab;
            m_illumObs = illumObs;
            m_densityStatus = densityStatus;
        }

        public EIllumObs IllumObs
        {
            get { return m_illumObs; }
        }

        public EDensityStatus DensityStatus
        {
            get { return m_densityStatus; }
        }

        public virtual bool IsReflsAvailable()
        {
            return m_refls != null;
        }

        public virtual bool IsLabAvailable()
        {
            return m_lab.HasValue;
        }

        public virtual double[] GetRefls()
        {
            return m_refls;
        }

        public virtual CIELABCOORD GetLab()
        {
            return m_lab.Value;
        }
    }
}
