// Stand-ins for the program's ink, default settings and target tolerance types: only what the
// tests' unused mocks need to compile.
namespace ATSIICore.Inks
{
    public class Ink
    {
    }

    public class InkDefinition
    {
    }
}

namespace ATSIICore.DefaultSettings
{
    public interface IDefaultSettingsDataSource
    {
    }

    public class GrayBalanceTintValues
    {
    }

    public enum EGrayBalanceType
    {
    }
}

namespace ATSIICore.TargetTolerance
{
    public class TarTolData
    {
        public TarTolData(double a, double b, double c)
        {
        }
    }

    public enum EAttributeType
    {
    }

    public enum EDeltaECalculation
    {
    }
}
