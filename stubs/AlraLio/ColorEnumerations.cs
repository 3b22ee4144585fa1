// Stand-in for the program's colour enumerations and structures.
namespace AlraLio.ColorEnumerations
{
    /// <summary>
    /// Illuminant and observer of colour values.
    /// </summary>
    public enum EIllumObs
    {
        D50_2,
        D50_2Degree
    }

    /// <summary>
    /// Density status of density values.
    /// </summary>
    public enum EDensityStatus
    {
        STATUS_E,
        DensityA
    }
}

namespace AlraLio.ColorEnumerations.ColorStructs
{
    /// <summary>
    /// A CIE L*a*b* colour.
    /// </summary>
    public struct CIELABCOORD
    {
        public double L;
        public double a;
        public double b;

        public CIELABCOORD(double l, double a, double b)
        {
            L = l;
            this.a = a;
            this.b = b;
        }
    }
}
