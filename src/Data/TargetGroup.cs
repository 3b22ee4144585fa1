/*
 * Pairs a group name with its targets, one group per CxF palette or sample set. The array is kept
 * and returned as passed, not copied.
 */
using ATSIICore.Targets;

namespace TargetLibrary.Data
{
    public class TargetGroup
    {
        private readonly string _groupName;
        private readonly Target[] _targets;

        public TargetGroup(string groupName, Target[] targets)
        {
            _groupName = groupName;
            _targets = targets;
        }

        public string GroupName
        {
            get { return _groupName; }
        }

        public Target[] Targets
        {
            get { return _targets; }
        }
    }
}
