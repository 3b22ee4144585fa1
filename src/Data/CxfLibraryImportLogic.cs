/*
 * Turns a CxF file into a flat list of targets. It tries the CxF2 palette reader first and falls
 * back to the CxF1 sample-set parser only when the first reader yields no palettes.
 * CreateTargetGroup converts either reader's output group by group. It builds color data for each
 * sample using the illuminant/observer and density status fixed at construction, then passes that
 * data through the default target generator. ImportTargets flattens the groups and names the
 * library after the first group, and validation and storage go to the validator shared with the
 * MIF import.
 */
using System;
using System.Collections.Generic;
using ATSIICore;
using ATSIICore.Targets;
using AlraLio.ColorEnumerations;
using ColorStructs = AlraLio.ColorEnumerations.ColorStructs;
using AlraLio.Utility;
using AlraLio.Utility.Cxf;
using AlraLio.Utility.CxF2;

namespace TargetLibrary.Data
{
    public class CxfLibraryImportLogic : ILibraryImportLogic
    {
        private readonly DefaultTargetGenerator _defaultTargetGenerator;
        private readonly CxfParser _cxf1Parser;
        private readonly ICxfPaletteBuilder _cxf2PaletteBuilder;
        private readonly IMifAndCxfTargetValidator _mifAndCxfTargetValidator;
        /// <summary>
        /// Both settings are applied to every sample's color data, whichever reader produced the
        /// sample.
        /// </summary>
        private readonly EIllumObs _eIllumObs;
        private readonly EDensityStatus _eDensityStatus;

        /// <summary>
        /// TargetLibraryImporter compares this against the lowercased file name, so it has to stay
        /// lowercase.
        /// </summary>
        public const string CXF_EXTENSION = ".cxf";

        public CxfLibraryImportLogic(DefaultTargetGenerator defaultTargetGenerator, CxfParser cxf1Parser, ICxfPaletteBuilder cxf2PaletteBuilder, IMifAndCxfTargetValidator mifAndCxfTargetValidator, EIllumObs eIllumObs, EDensityStatus eDensityStatus)
        {
            _defaultTargetGenerator = defaultTargetGenerator;
            _cxf1Parser = cxf1Parser;
            _cxf2PaletteBuilder = cxf2PaletteBuilder;
            _mifAndCxfTargetValidator = mifAndCxfTargetValidator;
            _eIllumObs = eIllumObs;
            _eDensityStatus = eDensityStatus;
        }

        public string SupportedExtension
        {
            get { return CXF_EXTENSION; }
        }

        public string PromptMessage
        {
            get { return ResourceBundleTargetLibrary.GetResourceBundleTargetLibrary().GetString("Importing a CxF file may take a few seconds.  Would you like to continue?"); }
        }

        public string PromptTitle
        {
            get { return ResourceBundleTargetLibrary.GetResourceBundleTargetLibrary().GetString("Import CxF File"); }
        }

        public string ProgressMessage
        {
            get { return ResourceBundleTargetLibrary.GetResourceBundleTargetLibrary().GetString("Importing CxF File ..."); }
        }

        /// <summary>
        /// Example: palettes "A" with three samples and "B" with two give libraryName "A" and five
        /// targets, with A's targets first. With no groups, the name stays null and the list is
        /// empty.
        /// </summary>
        public virtual List<Target> ImportTargets(string fileName, out string libraryName)
        {
            libraryName = null;
            TargetGroup[] targetGroups = GetCxfTargetGroups(fileName);

            var targets = new List<Target>();
            for (int index = 0; index < targetGroups.Length; index++)
            {
                if (index == 0)
                    libraryName = targetGroups[index].GroupName;
                targets.AddRange(targetGroups[index].Targets);
            }

            return targets;
        }

        private TargetGroup[] GetCxfTargetGroups(string fileName)
        {
            // A file that yields an empty array of CxF2 palettes is read a second time by the CxF1
            // parser. A non-empty CxF2 result is used on its own.
            TargetGroup[] targetGroups = GetCxf2Targets(fileName);
            if (targetGroups.Length == 0)
                targetGroups = GetCxf1Targets(fileName);

            return targetGroups;
        }

        private TargetGroup[] GetCxf1Targets(string fileName)
        {
            var targetGroups = new List<TargetGroup>();

            // Load has to come first. Each NextSampleSet call then returns the next set and writes
            // that set's name through the ref argument, and a null set ends the loop.
            _cxf1Parser.Load(fileName);
            string sampleSetName = null;
            CxfSample[] sampleSet = _cxf1Parser.NextSampleSet(ref sampleSetName);
            while (sampleSet != null)
            {
                // The name is read after the call that returned this set, so each group gets its
                // own set's name rather than the previous one.
                targetGroups.Add(CreateTargetGroup(sampleSet, sampleSetName));
                sampleSet = _cxf1Parser.NextSampleSet(ref sampleSetName);
            }

            return targetGroups.ToArray();
        }

        private TargetGroup[] GetCxf2Targets(string fileName)
        {
            CxfPalette[] cxfPalettes = _cxf2PaletteBuilder.Read(fileName);
            TargetGroup[] result = new TargetGroup[cxfPalettes.Length];
            for (int index = 0; index < result.Length; index++)
                result[index] = CreateTargetGroup(cxfPalettes[index].Samples, cxfPalettes[index].PaletteName);
            return result;
        }

        /// <summary>
        /// Each sample becomes one target at the same position. A single sample without usable
        /// values throws and aborts the whole import, because no partial group is returned.
        /// </summary>
        private TargetGroup CreateTargetGroup(CxfSample[] samples, string sampleSetName)
        {
            Target[] targets = new Target[samples.Length];
            for (int index = 0; index < targets.Length; index++)
            {
                var sample = samples[index];
                ColorData colorData;
                // Reflectance values take precedence, and Lab coordinates are used only when a
                // sample has no reflectances.
                if (sample.HasReflValues)
                    colorData = new ColorData(
                        sample.ReflValues, 
                        _eIllumObs, 
                        _eDensityStatus);
                else if (sample.HasLabValues)
                    colorData = new ColorData(
                        new ColorStructs.CIELABCOORD(sample.LabL, sample.LabA, sample.LabB),
                        _eIllumObs,
                        _eDensityStatus);
                else
                    throw new System.ApplicationException("Template colors have to have either reflectances or Lab values specified.");

                targets[index] = _defaultTargetGenerator.GenerateDefaultTargetInkForTargetColor(
                    TargetColor.CreateSolid(sample.SampleName, sampleSetName, colorData));
            }
            return new TargetGroup(sampleSetName, targets);
        }
        
        /// <summary>
        /// Behaves the same as the MIF import, since both delegate to the same validator.
        /// </summary>
        public void ValidateAndStoreTargets(string targetLibraryName, List<Target> targets)
        {
            _mifAndCxfTargetValidator.ValidateAndStoreMifOrCxfTargets(targetLibraryName, targets);
        }
    }
}
