/*
 * Per-format import contract: the accepted extension, prompt and progress texts, reading targets
 * plus a library name from a file, then validating and storing them.
 */
using System.Collections.Generic;
using ATSIICore.Targets;

namespace TargetLibrary.Data
{
    public interface ILibraryImportLogic
    {
        string SupportedExtension { get; }
        string PromptMessage { get; }
        string PromptTitle { get; }
        string ProgressMessage { get; }

        List<Target> ImportTargets(string fileName, out string libraryName);
        void ValidateAndStoreTargets(string targetLibraryName, List<Target> targets);
    }
}
