// Stand-in for the program's CxF utilities: the palettes of a CxF2 file and their reader and
// writer.
using System.Linq;
using System.Xml.Linq;

namespace AlraLio.Utility.CxF2
{
    /// <summary>
    /// A named list of samples.
    /// </summary>
    public class CxfPalette
    {
        private readonly string m_paletteName;
        private readonly CxfSample[] m_samples;

        public CxfPalette(string paletteName, CxfSample[] samples)
        {
            m_paletteName = paletteName;
            m_samples = samples;
        }

        public string PaletteName
        {
            get { return m_paletteName; }
        }

        public CxfSample[] Samples
        {
            get { return m_samples; }
        }
    }

    /// <summary>
    /// Reads and writes CxF2 files.
    /// </summary>
    public interface ICxfPaletteBuilder
    {
        CxfPalette[] Read(string fileName);
        void Write(CxfPalette cxfPalette, string fileName);
    }

    /// <summary>
    /// A CxF2 file is a CxF2 element of Palette elements, each with a Name and its Sample
    /// elements.
    /// </summary>
    public class CxfPaletteBuilder : ICxfPaletteBuilder
    {
        /// <summary>
        /// Returns every palette of the file; a file that is not CxF2 gives none.
        /// </summary>
        public CxfPalette[] Read(string fileName)
        {
            XElement root = XDocument.Load(fileName).Root;
            if (root.Name != "CxF2")
                return new CxfPalette[0];
            return root.Elements("Palette")
                .Select(p => new CxfPalette((string)p.Attribute("Name"), p.Elements("Sample").Select(ColorXml.ReadSample).ToArray()))
                .ToArray();
        }

        public void Write(CxfPalette cxfPalette, string fileName)
        {
            new XDocument(new XElement("CxF2",
                new XElement("Palette", new XAttribute("Name", cxfPalette.PaletteName), cxfPalette.Samples.Select(ColorXml.WriteSample))))
                .Save(fileName);
        }
    }
}
