// Stand-in for the program's CxF utilities: the reader of CxF1 files.
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace AlraLio.Utility.Cxf
{
    /// <summary>
    /// A CxF1 file is a CxF element of SampleSet elements, each with a Name and its Sample
    /// elements; the sets are read one after another.
    /// </summary>
    public class CxfParser
    {
        private IEnumerator<XElement> m_sampleSets;

        public virtual void Load(string fileName)
        {
            m_sampleSets = XDocument.Load(fileName).Root.Elements("SampleSet").GetEnumerator();
        }

        /// <summary>
        /// Returns the samples of the next set and puts its name in sampleSetName; null after the
        /// last set.
        /// </summary>
        public virtual CxfSample[] NextSampleSet(ref string sampleSetName)
        {
            if (!m_sampleSets.MoveNext())
                return null;
            sampleSetName = (string)m_sampleSets.Current.Attribute("Name");
            return m_sampleSets.Current.Elements("Sample").Select(ColorXml.ReadSample).ToArray();
        }
    }
}
