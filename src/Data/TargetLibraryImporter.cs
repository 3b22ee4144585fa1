/*
 * Imports a target library file in several steps. It picks the import logic whose extension
 * matches the file, asks the user to confirm, and then runs the import as a long task behind a
 * wait dialog. Inside the task the targets are read and rejected as a whole if they are empty or
 * not allowed by the density-only option or the license. The targets are then given a valid
 * library name, and finally the same import logic validates and stores them.
 */
using System;
using System.Collections.Generic;
using ATSIICore;
using ATSIICore.Targets;
using GenericGUI;

namespace TargetLibrary.Data
{
    public class TargetLibraryImporter : ITargetLibraryImporter
    {
        private readonly ILibraryImportLogic[] _importLogicList;
        private readonly ShowerWaitDialog _showerWaitDialog;
        private readonly TestableApplicationOptions _applicationOptions;
        private IConfigurationSettings _configurationSettings;

        public TargetLibraryImporter(ILibraryImportLogic[] importLogicList, ShowerWaitDialog showerWaitDialog, TestableApplicationOptions applicationOptions, IConfigurationSettings configurationSettings)
        {
            _importLogicList = importLogicList;
            _showerWaitDialog = showerWaitDialog;
            _applicationOptions = applicationOptions;
            _configurationSettings = configurationSettings;
        }

        public virtual void ImportFile(string fileName, IValidLibraryNameDeterminer validLibraryNameDeterminer)
        {
            // The import logic is resolved before any prompt, so an unsupported file type throws
            // without asking the user anything.
            var importLogic = GetImportLogicByExtension(fileName);
            // Declining the confirmation returns without reading the file.
            if (!_showerWaitDialog.PopupYesNoMessageBox(importLogic.PromptMessage, importLogic.PromptTitle))
                return;

            _showerWaitDialog.ShowWaitDialog(
                new GenericLongTask(delegate
                                        {
                                            string libraryName;
                                            var targets = importLogic.ImportTargets(fileName, out libraryName);
                                            if (targets == null || targets.Count == 0)
                                                throw new ApplicationException(
                                                    ResourceBundleTargetLibrary.GetResourceBundleTargetLibrary().GetString(
                                                        "No valid targets found in file."));
                                            // These checks run before the library name is
                                            // resolved, so a rejected file never reaches the name
                                            // step or storage.
                                            FilterOutIsoTargetsForDensity(targets);
                                            FilterOutIsoAndG7TargetsForAUIOptions(targets);
                                            var actualLibraryName = validLibraryNameDeterminer.GetValidLibraryName(
                                                libraryName);

                                            // A null name ends the task with nothing stored.
                                            if (actualLibraryName == null)
                                                return;

                                            importLogic.ValidateAndStoreTargets(actualLibraryName, targets);
                                        }),
                null,
                importLogic.ProgressMessage);
        }

        /// <summary>
        /// Removes nothing from the list. The first ISO or G7 target whose option is disabled in
        /// the configuration settings throws and rejects the whole import.
        /// </summary>
        private void FilterOutIsoAndG7TargetsForAUIOptions(IEnumerable<Target> targets)
        {
            foreach (var target in targets)
            {
                if ( target.TargetColor.StandardType == EStandardType.ISO && !_configurationSettings.IsISOEnabled() )
                    throw new ApplicationException(
                        ResourceBundleTargetLibrary.GetResourceBundleTargetLibrary().GetString(
                            "The importing of ISO targets not supported with current license.  Please contact your vendor for licensing options."));
                else if ( target.TargetColor.StandardType == EStandardType.G7 && !_configurationSettings.IsG7Enabled() )
                    throw new ApplicationException(
                        ResourceBundleTargetLibrary.GetResourceBundleTargetLibrary().GetString(
                            "The importing of G7 targets not supported with current license.  Please contact your vendor for licensing options."));
            }
        }

        private void FilterOutIsoTargetsForDensity(IEnumerable<Target> targets)
        {
            // Only in density-only mode does an ISO target reject the file, and it is reported
            // with the same message as an empty file.
            if (_applicationOptions.IsDensityOnly)
                foreach (Target target in targets)
                    if (target.TargetColor.StandardType == EStandardType.ISO)
                        throw new ApplicationException(
                            ResourceBundleTargetLibrary.GetResourceBundleTargetLibrary().GetString("No valid targets found in file."));
        }

        private ILibraryImportLogic GetImportLogicByExtension(string fileName)
        {
            // The file name is lowercased but the extension is not, so extensions must be
            // lowercase. The first matching logic in array order wins; for example, "LIB.CXF"
            // matches ".cxf".
            foreach (var importLogic in _importLogicList)
                if (fileName.ToLowerInvariant().EndsWith(importLogic.SupportedExtension)) 
                    return importLogic;

            throw new ApplicationException("Unsupported file type specified.");
        }
    }
}
