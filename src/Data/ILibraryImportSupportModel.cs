/*
 * Importer support: a color-name check and storing one target.
 */
using ATSIICore.Targets;

namespace TargetLibrary.Data
{
    public interface ILibraryImportSupportModel
    {
        bool IsInvalidColorName(string name);
        void StoreTarget(Target target);
    }
}
