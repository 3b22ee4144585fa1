// Stand-in for the program's colour database: an in-memory store of libraries and their targets,
// serving both as the colour data source and as the target data source.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ATSIICore.Data;
using ATSIICore.Targets;
using ColorBar;

namespace ATSIICore.ColorLibrary
{
    /// <summary>
    /// Libraries in the order they were added, and targets found by colour name and library.
    /// </summary>
    public class MemoryColorDataSource : ColorDataSource, ITargetDataSource
    {
        private readonly List<string> m_groupNames = new List<string>();
        private readonly List<Target> m_targets = new List<Target>();

        /// <summary>
        /// Adds the library unless it is already there.
        /// </summary>
        public override int AddColorGroup(string strColorGroupName)
        {
            if (!m_groupNames.Contains(strColorGroupName))
                m_groupNames.Add(strColorGroupName);
            return 0;
        }

        /// <summary>
        /// Renames the library; its targets go with it.
        /// </summary>
        public override int RenameColorGroup(string strCurrentName, string strNewName)
        {
            m_groupNames[m_groupNames.IndexOf(strCurrentName)] = strNewName;
            foreach (Target target in TargetsOf(strCurrentName))
                target.TargetColor.ColorGroupName = strNewName;
            return 0;
        }

        public override ArrayList ListColorGroupNames()
        {
            return new ArrayList(m_groupNames);
        }

        /// <summary>
        /// A library can be deleted once it holds no targets.
        /// </summary>
        public override bool CanDeleteColorGroup(string strColorGroupName)
        {
            return !TargetsOf(strColorGroupName).Any();
        }

        public override void DeleteColorGroup(string strColorGroupName)
        {
            m_groupNames.Remove(strColorGroupName);
        }

        public override ArrayList ListTargetColorNames(string strColorGroupName, EPatchType ePatchType)
        {
            return new ArrayList(TargetsOf(strColorGroupName).Where(t => t.TargetColor.PatchType == ePatchType).Select(t => t.TargetColor.ColorName).ToList());
        }

        /// <summary>
        /// No project template uses a target here, so every target can be deleted.
        /// </summary>
        public override bool CanDeleteColor(string strColorGroupName, string strColorName)
        {
            return true;
        }

        public override void DeleteColor(string strColorGroupName, string strColorName)
        {
            m_targets.Remove(LoadTarget(strColorName, strColorGroupName));
        }

        public IList ListTargetNames(string libraryName)
        {
            return TargetsOf(libraryName).Select(t => t.TargetColor.ColorName).ToList();
        }

        /// <summary>
        /// The target of that name in that library, or null.
        /// </summary>
        public Target LoadTarget(string targetName, string libraryName)
        {
            return TargetsOf(libraryName).FirstOrDefault(t => t.TargetColor.ColorName == targetName);
        }

        /// <summary>
        /// Stores the target in the library its colour names, creating the library when it is
        /// new and replacing a target of the same name.
        /// </summary>
        public void StoreTarget(Target target)
        {
            string libraryName = target.TargetColor.ColorGroupName;
            AddColorGroup(libraryName);
            m_targets.Remove(LoadTarget(target.TargetColor.ColorName, libraryName));
            m_targets.Add(target);
        }

        private IEnumerable<Target> TargetsOf(string libraryName)
        {
            return m_targets.Where(t => t.TargetColor.ColorGroupName == libraryName);
        }
    }
}
