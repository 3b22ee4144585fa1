// Stand-in for the program's CxF utilities: the XML of one colour, shared by the CxF files and
// the Target Tolerance Library file.
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using AlraLio.ColorEnumerations.ColorStructs;

namespace AlraLio.Utility
{
    /// <summary>
    /// Writes and reads a colour as a Reflectance element (values separated by spaces) or a Lab
    /// element (L, a and b attributes).
    /// </summary>
    internal static class ColorXml
    {
        internal static XElement Reflectance(double[] values)
        {
            return new XElement("Reflectance", string.Join(" ", values.Select(XmlConvert.ToString)));
        }

        internal static XElement Lab(CIELABCOORD lab)
        {
            return new XElement("Lab", new XAttribute("L", lab.L), new XAttribute("a", lab.a), new XAttribute("b", lab.b));
        }

        /// <summary>
        /// The values of the element's Lab child, or null when it has none.
        /// </summary>
        internal static CIELABCOORD? ReadLab(XElement element)
        {
            XElement lab = element.Element("Lab");
            if (lab == null)
                return null;
            return new CIELABCOORD((double)lab.Attribute("L"), (double)lab.Attribute("a"), (double)lab.Attribute("b"));
        }

        /// <summary>
        /// The reflectances of the element's Reflectance child, or null when it has none.
        /// </summary>
        internal static double[] ReadReflectance(XElement element)
        {
            XElement reflectance = element.Element("Reflectance");
            return reflectance == null ? null : ParseValues(reflectance.Value);
        }

        /// <summary>
        /// Reads numbers separated by white space.
        /// </summary>
        internal static double[] ParseValues(string text)
        {
            return text.Split((char[])null, System.StringSplitOptions.RemoveEmptyEntries).Select(XmlConvert.ToDouble).ToArray();
        }

        internal static XElement WriteSample(CxfSample sample)
        {
            return new XElement("Sample", new XAttribute("Name", sample.SampleName),
                sample.HasReflValues ? Reflectance(sample.ReflValues)
                : sample.HasLabValues ? Lab(new CIELABCOORD(sample.LabL, sample.LabA, sample.LabB))
                : null);
        }

        /// <summary>
        /// Reads a Sample element; one with neither reflectances nor Lab values has no values.
        /// </summary>
        internal static CxfSample ReadSample(XElement element)
        {
            string name = (string)element.Attribute("Name");
            CIELABCOORD? lab = ReadLab(element);
            double[] reflectance = ReadReflectance(element);
            if (reflectance == null && lab.HasValue)
                return new CxfSample(name, lab.Value.L, lab.Value.a, lab.Value.b);
            return new CxfSample(name, reflectance);
        }
    }
}
