/*
 * One call that validates and stores given targets under a library name.
 */
using System.Collections.Generic;
using ATSIICore.Targets;

namespace TargetLibrary.Data
{
    public interface IMifAndCxfTargetValidator
    {
        void ValidateAndStoreMifOrCxfTargets(string targetLibraryName, List<Target> targets);
    }
}
