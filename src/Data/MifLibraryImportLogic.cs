/*
 * Reads a MIF file record by record and turns each record's measurement into a solid target color.
 * Each color uses the file's customer component name and the illuminant/observer and density
 * status fixed at construction. The default target generator then expands each color into a
 * target. Validation and storage go to the validator shared with the CxF import.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using ATSIICore;
using ATSIICore.Targets;
using AlraLio.ColorEnumerations;
using AlraLio.Utility.Mif;

namespace TargetLibrary.Data
{
    public class MifLibraryImportLogic : ILibraryImportLogic
    {
        private readonly DefaultTargetGenerator _defaultTargetGenerator;
        private readonly IMifAndCxfTargetValidator _mifAndCxfTargetValidator;
        private readonly EIllumObs _eIllumObs;
        private readonly EDensityStatus _eDensityStatus;

        public const string MIF_EXTENSION = ".mif";

        public MifLibraryImportLogic(DefaultTargetGenerator defaultTargetGenerator, IMifAndCxfTargetValidator mifAndCxfTargetValidator, EIllumObs eIllumObs, EDensityStatus eDensityStatus)
        {
            _defaultTargetGenerator = defaultTargetGenerator;
            _mifAndCxfTargetValidator = mifAndCxfTargetValidator;
            _eIllumObs = eIllumObs;
            _eDensityStatus = eDensityStatus;
        }

        public string SupportedExtension
        {
            get { return MIF_EXTENSION; }
        }

        public string PromptMessage
        {
            get { return ResourceBundleTargetLibrary.GetResourceBundleTargetLibrary().GetString("Importing a Mif file may take a few seconds.  Would you like to continue?"); }
        }

        public string PromptTitle
        {
            get { return ResourceBundleTargetLibrary.GetResourceBundleTargetLibrary().GetString("Import Mif File"); }
        }

        public string ProgressMessage
        {
            get { return ResourceBundleTargetLibrary.GetResourceBundleTargetLibrary().GetString("Importing Mif File ..."); }
        }

        public List<Target> ImportTargets(string fileName, out string libraryName)
        {
            // Starts as an empty string, unlike the CxF import's null, so the out value is already
            // set if reading throws.
            libraryName = "";
            // The second argument lets the reader detect the encoding from a byte order mark. The
            // finally block closes the reader whether parsing succeeds or throws.
            StreamReader mifFile = new StreamReader(fileName, true);
            ArrayList list = new ArrayList();
            try
            {
                MifTextReaderParser parser = new MifTextReaderParser(mifFile);
                // Initialize is called before the customer component or any record is read.
                parser.Initialize();
                // The same name becomes the library name and is also passed to every target color
                // created below.
                libraryName = parser.GetCustomerComp();

                MifRecord record = parser.GetNextRecord();

                // GetNextRecord returns null at the end of the file. A file with no records
                // therefore yields an empty list, which the importer then rejects.
                while (record != null)
                {
                    list.Add(_defaultTargetGenerator.GenerateDefaultTargetInkForTargetColor(
                        TargetColor.CreateSolid(
                            record.GetStandardName(),
                            libraryName,
                            new ColorData(
                                record.GetMeasurement(),
                                _eIllumObs,
                                _eDensityStatus))));
                    record = parser.GetNextRecord();
                }
            }
            finally
            {
                mifFile.Close();
            }
            return new List<Target>((Target[])list.ToArray(typeof(Target)));
        }

        public void ValidateAndStoreTargets(string targetLibraryName, List<Target> targets)
        {
            _mifAndCxfTargetValidator.ValidateAndStoreMifOrCxfTargets(targetLibraryName, targets);
        }
    }
}
