/*
 * Imports ".ttl" target library files. ImportTargets deserializes the file with the injected
 * serializer and takes the library name from the first target's color group;
 * ValidateAndStoreTargets then gives each target the chosen library name and stores it via the
 * support model, supported target types first and the rest in a second pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ATSIICore.Data;
using ATSIICore.Targets;
using TargetLibrary.Data;

namespace TargetLibrary.Data
{
    public class XmlLibraryImportLogic : ILibraryImportLogic
    {
        private readonly ITargetSerializer<Target[]> _targetsSerializer;
        private readonly ILibraryImportSupportModel _libraryImportSupportModel;
        private readonly TargetImportLogic _targetImportLogic;

        private const string TTL_EXTENSION = ".ttl";

        public XmlLibraryImportLogic(ITargetSerializer<Target[]> targetsSerializer, ILibraryImportSupportModel libraryImportSupportModel, TargetImportLogic targetImportLogic)
        {
            _targetsSerializer = targetsSerializer;
            _libraryImportSupportModel = libraryImportSupportModel;
            _targetImportLogic = targetImportLogic;
        }

        public string SupportedExtension
        {
            get
            {
                return TTL_EXTENSION;
            }
        }

        public string PromptMessage
        {
            get
            {
                // The English text is the resource key, so editing it changes which bundle entry
                // is looked up.
                return ResourceBundleTargetLibrary.GetResourceBundleTargetLibrary().GetString("Importing a target library file may take a few seconds.  Would you like to continue?");
            }
        }

        public string PromptTitle
        {
            get
            {
                return ResourceBundleTargetLibrary.GetResourceBundleTargetLibrary().GetString("Import Target Library");
            }
        }

        public string ProgressMessage
        {
            get
            {
                return ResourceBundleTargetLibrary.GetResourceBundleTargetLibrary().GetString("Importing Target Library ...");
            }
        }

        public List<Target> ImportTargets(string fileName, out string libraryName)
        {
            libraryName = null;

            var targets = _targetsSerializer.Deserialize(fileName);

            // Use the Library Name of the first target if any
            if (targets != null && targets.Length > 0)
            {
                 // Only the first target counts: groups "A" then "B" give "A"; no targets leave
                 // the name null.
                 libraryName = targets[0].TargetColor.ColorGroupName;
            }

            // A null result becomes an empty list, never null.
            if (targets == null)
            {
                return new List<Target>();
            }

            return new List<Target>(targets);
        }

        /// <summary>
        /// For A (supported), B (not), C (supported) the first pass stores A and C, 2 &lt; 3
        /// triggers the second, and B is stored last; all supported means one pass.
        /// </summary>
        public void ValidateAndStoreTargets(string targetLibraryName, List<Target> targets)
        {
            var storedTargets = new List<Target>();
            ImportXmlTargets(targetLibraryName, targets, storedTargets, true);
            // A target listed twice is stored once, so 1 < 2 still runs the second pass, where
            // Contains skips it.
            if (storedTargets.Count < targets.Count)
            {
                ImportXmlTargets(targetLibraryName, targets, storedTargets, false);
            }
        }

        /// <summary>
        /// Stores a target only if not yet stored and IsTargetTypeSupported equals
        /// validSupportedReturnValue, which thus selects the pass.
        /// </summary>
        private void ImportXmlTargets(string targetLibraryName, IEnumerable<Target> targets, ICollection<Target> storedTargets, bool validSupportedReturnValue)
        {
            foreach (var target in targets)
            {
                if (!storedTargets.Contains(target) && _targetImportLogic.IsTargetTypeSupported(target) == validSupportedReturnValue)
                {
                    _targetImportLogic.SetLibraryNameOnTarget(target, targetLibraryName);
                    _libraryImportSupportModel.StoreTarget(target);

                    storedTargets.Add(target);
                }
            }
        }
    }
}
