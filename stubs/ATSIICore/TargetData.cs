// Stand-in for the program's core library: the storage and import rules of targets.
using System.Collections;
using System.Linq;
using System.Xml.Linq;
using AlraLio.ColorEnumerations;
using AlraLio.Utility;
using ATSIICore.Targets;
using ColorBar;

namespace ATSIICore.Data
{
    /// <summary>
    /// Where targets are stored, by library.
    /// </summary>
    public interface ITargetDataSource
    {
        IList ListTargetNames(string libraryName);
        Target LoadTarget(string targetName, string libraryName);

        /// <summary>
        /// Stores the target in the library its colour names, replacing one of the same name.
        /// </summary>
        void StoreTarget(Target target);
    }

    /// <summary>
    /// Writes objects to a file and reads them back.
    /// </summary>
    public interface ITargetSerializer<T>
    {
        void Serialize(T objectToSerialize, string fileName);
        T Deserialize(string fileName);
    }

    /// <summary>
    /// The rules that importing applies to targets.
    /// </summary>
    public class TargetImportLogic
    {
        public virtual void SetLibraryNameOnTarget(Target target, string libraryName)
        {
            target.TargetColor.ColorGroupName = libraryName;
        }

        /// <summary>
        /// Solid targets are supported.
        /// </summary>
        public virtual bool IsTargetTypeSupported(Target target)
        {
            return target.TargetColor.PatchType == EPatchType.SPOT;
        }
    }

    /// <summary>
    /// The Target Tolerance Library file (.ttl): a TargetLibrary element with one TargetInk
    /// element a target, its colour in attributes and a Reflectance or Lab child.
    /// </summary>
    public class TargetsXmlSerializer : ITargetSerializer<Target[]>
    {
        public void Serialize(Target[] targets, string fileName)
        {
            new XDocument(new XElement("TargetLibrary", targets.Select(t => WriteColor(t.TargetColor)))).Save(fileName);
        }

        public Target[] Deserialize(string fileName)
        {
            return XDocument.Load(fileName).Root.Elements("TargetInk")
                .Select(e => (Target)new TargetInk { TargetColor = ReadColor(e) })
                .ToArray();
        }

        private static XElement WriteColor(TargetColor color)
        {
            ColorData data = color.ColorData;
            return new XElement("TargetInk",
                new XAttribute("Name", color.ColorName),
                new XAttribute("Library", color.ColorGroupName),
                new XAttribute("StandardType", color.StandardType),
                new XAttribute("PatchType", color.PatchType),
                new XAttribute("IllumObs", data.IllumObs),
                new XAttribute("DensityStatus", data.DensityStatus),
                data.IsReflsAvailable() ? ColorXml.Reflectance(data.GetRefls()) : ColorXml.Lab(data.GetLab()));
        }

        private static TargetColor ReadColor(XElement element)
        {
            EIllumObs illumObs = ParseEnum<EIllumObs>(element, "IllumObs");
            EDensityStatus densityStatus = ParseEnum<EDensityStatus>(element, "DensityStatus");
            double[] refls = ColorXml.ReadReflectance(element);
            return new TargetColor
                {
                    ColorName = (string)element.Attribute("Name"),
                    ColorGroupName = (string)element.Attribute("Library"),
                    StandardType = ParseEnum<EStandardType>(element, "StandardType"),
                    PatchType = ParseEnum<EPatchType>(element, "PatchType"),
                    ColorData = refls != null
                        ? new ColorData(refls, illumObs, densityStatus)
                        : new ColorData(ColorXml.ReadLab(element).Value, illumObs, densityStatus)
                };
        }

        private static T ParseEnum<T>(XElement element, string attributeName)
        {
            return (T)System.Enum.Parse(typeof(T), (string)element.Attribute(attributeName));
        }
    }
}
