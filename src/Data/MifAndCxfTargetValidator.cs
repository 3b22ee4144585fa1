/*
 * Checks every imported target's color name, and only if all of them pass, tags each target with
 * the chosen library name and stores it.
 */
using System;
using System.Collections.Generic;
using ATSIICore.Data;
using ATSIICore.Targets;

namespace TargetLibrary.Data
{
    public class MifAndCxfTargetValidator : IMifAndCxfTargetValidator
    {
        private readonly ILibraryImportSupportModel _libraryImportSupportModel;
        private readonly TargetImportLogic _targetImportLogic;

        public MifAndCxfTargetValidator(ILibraryImportSupportModel libraryImportSupportModel, TargetImportLogic targetImportLogic)
        {
            _libraryImportSupportModel = libraryImportSupportModel;
            _targetImportLogic = targetImportLogic;
        }

        public virtual void ValidateAndStoreMifOrCxfTargets(string targetLibraryName, List<Target> targets)
        {
            // All names are checked before anything is stored, so one invalid name rejects the
            // whole list and leaves nothing stored.
            foreach (var target in targets)
            {
                string colorName = target.TargetColor.ColorName;

                if (_libraryImportSupportModel.IsInvalidColorName(colorName))
                    throw new ApplicationException(string.Format(
                        ResourceBundleTargetLibrary.GetResourceBundleTargetLibrary().GetString("Invalid import file.  Error on target name [{0}]"),
                        colorName));
            }

            foreach (Target target in targets)
            {
                // The library name is set before StoreTarget so that the stored target carries it.
                // Targets are stored in list order.
                _targetImportLogic.SetLibraryNameOnTarget(target, targetLibraryName);
                _libraryImportSupportModel.StoreTarget(target);
            }
        }
    }
}
