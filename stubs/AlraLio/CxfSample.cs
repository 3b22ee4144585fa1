// Stand-in for the program's CxF utilities: one named colour sample of a CxF file.
namespace AlraLio.Utility
{
    /// <summary>
    /// A named sample with either reflectances or Lab values.
    /// </summary>
    public class CxfSample
    {
        private readonly string m_sampleName;
        private readonly double[] m_reflValues;
        private readonly bool m_bHasLabValues;
        private readonly double m_labL;
        private readonly double m_labA;
        private readonly double m_labB;

        /// <summary>
        /// A sample measured as reflectances; null reflectances leave it with no values.
        /// </summary>
        public CxfSample(string sampleName, double[] reflValues)
        {
            m_sampleName = sampleName;
            m_reflValues = reflValues;
        }

        /// <summary>
        /// A sample given as Lab values.
        /// </summary>
        public CxfSample(string sampleName, double labL, double labA, double labB)
        {
            m_sampleName = sampleName;
            m_bHasLabValues = true;
            m_labL = labL;
            m_labA = labA;
            m_labB = labB;
        }

        public string SampleName
        {
            get { return m_sampleName; }
        }

        public bool HasReflValues
        {
            get { return m_reflValues != null; }
        }

        public double[] ReflValues
        {
            get { return m_reflValues; }
        }

        public bool HasLabValues
        {
            get { return m_bHasLabValues; }
        }

        public double LabL
        {
            get { return m_labL; }
        }

        public double LabA
        {
            get { return m_labA; }
        }

        public double LabB
        {
            get { return m_labB; }
        }
    }
}
