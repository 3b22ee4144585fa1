/*
 * Runs each job of the library screen end to end by pressing the control's buttons. SetUp gives
 * every test a fresh temporary folder, a recording control and a scripted shower, and joins them
 * through Program.Join. Input files are written into the folder, and their names are left on the
 * shower for the import and export dialogs before a button press drives the controller. Results
 * are read from the names the control was last given and from .ttl files that ExportTargets writes
 * and reads back.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ATSIICore.Data;
using ATSIICore.Targets;
using LibraryUI;
using NUnit.Framework;

namespace TargetLibrary
{
    /// <summary>
    /// Runs each job from its button, with the classes joined as the program joins them; only the
    /// user's answers to the dialogs come from the test.
    /// </summary>
    [TestFixture]
    public class TestTargetLibraryJobs
    {
        /// <summary>
        /// WriteFile puts its argument into {0}, which is Blue's standard type, so the same text
        /// gives either two XYZ targets or an ISO one. Red carries reflectances and Blue a Lab
        /// value, so both kinds of colour data pass through import and export.
        /// </summary>
        private const string TTL_TWO_TARGETS =
            "<TargetLibrary>" +
            "<TargetInk Name='Red' Library='Spot Colours' StandardType='XYZ' PatchType='SPOT' IllumObs='D50_2' DensityStatus='STATUS_E'><Reflectance>0.05 0.06 0.4</Reflectance></TargetInk>" +
            "<TargetInk Name='Blue' Library='Spot Colours' StandardType='{0}' PatchType='SPOT' IllumObs='D50_2' DensityStatus='STATUS_E'><Lab L='30' a='10' b='-50' /></TargetInk>" +
            "</TargetLibrary>";

        private JobUserControl m_userControl;
        private JobShower m_shower;
        /// <summary>
        /// Each test gets a new random folder, so files from one test never meet another's, and
        /// TearDown deletes it recursively.
        /// </summary>
        private string m_folder;

        [SetUp]
        public void SetUp()
        {
            m_folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(m_folder);
            m_userControl = new JobUserControl();
            m_shower = new JobShower();
            // This is set before Join. TestDelete expects the library to be gone after the yes/no
            // popup, and that rests on this value.
            m_shower.m_bYesNoResult = true;
            Program.Join(m_userControl, m_shower);
        }

        [TearDown]
        public void TearDown()
        {
            Directory.Delete(m_folder, true);
        }

        #region Jobs

        [Test]
        public void TestCreate()
        {
            // Queue order is dialog order: the first dialog gets the blank name, which is refused,
            // and the second gets Spot Colours. A third dialog would find the queue empty and be
            // cancelled.
            m_shower.m_names.Enqueue(" ");
            m_shower.m_names.Enqueue("Spot Colours");

            Click("Create");

            // The blank name is refused with a message before the good one is taken.
            Assert.AreEqual(1, m_shower.m_iPopupMessageBoxCalled);
            CollectionAssert.AreEqual(new[] { "Spot Colours" }, m_userControl.m_names);
            Assert.AreEqual(0, m_userControl.SelectedIndex);
        }

        [Test]
        public void TestRename()
        {
            Import(WriteFile("lib.ttl", TTL_TWO_TARGETS, "XYZ"));
            Select("Spot Colours");
            m_shower.m_names.Enqueue("Spot Colours");
            m_shower.m_names.Enqueue("Renamed");

            Click("Rename");

            // The library's own name is already a library, so it is refused first.
            Assert.AreEqual(1, m_shower.m_iPopupMessageBoxCalled);
            CollectionAssert.AreEqual(new[] { "Renamed" }, m_userControl.m_names);
            // The store renames a library's targets along with it, so both come out under the new
            // name in their stored order.
            CollectionAssert.AreEqual(new[] { "Red", "Blue" }, ExportTargets("Renamed").Select(t => t.TargetColor.ColorName));
        }

        [Test]
        public void TestDelete()
        {
            Import(WriteFile("lib.ttl", TTL_TWO_TARGETS, "XYZ"));
            Select("Spot Colours");

            Click("Delete");

            Assert.IsTrue(m_shower.m_bPopupYesNoMessageBoxCalled);
            CollectionAssert.IsEmpty(m_userControl.m_names);
            Assert.AreEqual(0, m_shower.m_iPopupMessageBoxCalled);
        }

        [Test]
        public void TestImportTtl()
        {
            Import(WriteFile("lib.ttl", TTL_TWO_TARGETS, "XYZ"));

            Assert.IsNull(m_shower.PopupErrorMessageBox_strErrorText);
            CollectionAssert.AreEqual(new[] { "Spot Colours" }, m_userControl.m_names);
        }

        [Test]
        public void TestImportCxf2AndCxf1()
        {
            // Both files go through a single press of Import. The store lists libraries in the
            // order they were added, which here is the order of the files.
            Import(WriteFile("two.cxf", "<CxF2><Palette Name='Palette'><Sample Name='Red'><Reflectance>0.1 0.2</Reflectance></Sample></Palette></CxF2>"),
                WriteFile("one.cxf", "<CxF><SampleSet Name='First Set'><Sample Name='Red'><Lab L='50' a='1' b='2' /></Sample></SampleSet>" +
                    "<SampleSet Name='Second Set'><Sample Name='Green'><Reflectance>0.3 0.4</Reflectance></Sample></SampleSet></CxF>"));

            CollectionAssert.AreEqual(new[] { "Palette", "First Set" }, m_userControl.m_names);
            // Every sample set of a CxF1 file goes into the library of the first set's name.
            CollectionAssert.AreEqual(new[] { "Red", "Green" }, ExportTargets("First Set").Select(t => t.TargetColor.ColorName));
        }

        [Test]
        public void TestImportMif()
        {
            // The Customer line names the library, and each other line is a target with its
            // reflectances. The blank line adds no target, so two targets come out.
            Import(WriteFile("lib.mif", "Customer=Mif Colours\nRed=0.05 0.06 0.4\n\nBlue=0.3 0.35 0.1\n"));

            CollectionAssert.AreEqual(new[] { "Mif Colours" }, m_userControl.m_names);
            Target[] targets = ExportTargets("Mif Colours");
            CollectionAssert.AreEqual(new[] { "Red", "Blue" }, targets.Select(t => t.TargetColor.ColorName));
            CollectionAssert.AreEqual(new[] { 0.3, 0.35, 0.1 }, targets[1].TargetColor.ColorData.GetRefls());
        }

        [Test]
        public void TestImportMifUpperCaseExtensionUnderTurkishCulture()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("tr-TR");
            try
            {
                Import(WriteFile("LIB.MIF", "Customer=Mif Colours\nRed=0.05 0.06 0.4\n"));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }

            Assert.IsNull(m_shower.PopupErrorMessageBox_strErrorText);
            CollectionAssert.AreEqual(new[] { "Mif Colours" }, m_userControl.m_names);
        }

        [Test]
        public void TestImportDuplicateNameAsksForNewName()
        {
            Import(WriteFile("lib.ttl", TTL_TWO_TARGETS, "XYZ"));
            // Besides the check, this export leaves a .ttl file whose targets name Spot Colours,
            // and m_exportFName points to it.
            ExportTargets("Spot Colours");
            m_shower.m_names.Enqueue("Copy");

            // The exported file names the library that is already there.
            Import(m_shower.m_exportFName);

            CollectionAssert.AreEqual(new[] { "Spot Colours", "Copy" }, m_userControl.m_names);
            CollectionAssert.AreEqual(new[] { "Red", "Blue" }, ExportTargets("Copy").Select(t => t.TargetColor.ColorName));
        }

        [Test]
        public void TestExportTtl()
        {
            Import(WriteFile("lib.ttl", TTL_TWO_TARGETS, "XYZ"));

            Target[] targets = ExportTargets("Spot Colours");

            Assert.AreEqual(2, targets.Length);
            Assert.IsInstanceOf<TargetInk>(targets[0]);
            // The values survive the write and the read: Red's reflectances, Blue's library name
            // and its Lab b of -50.
            CollectionAssert.AreEqual(new[] { 0.05, 0.06, 0.4 }, targets[0].TargetColor.ColorData.GetRefls());
            Assert.AreEqual("Spot Colours", targets[1].TargetColor.ColorGroupName);
            Assert.AreEqual(-50, targets[1].TargetColor.ColorData.GetLab().b);
        }

        [Test]
        public void TestExportCxf()
        {
            Import(WriteFile("lib.ttl", TTL_TWO_TARGETS, "XYZ"));
            Select("Spot Colours");
            // The name is set directly because ExportTargets always names a .ttl file; this one
            // has an upper-case .CXF extension.
            m_shower.m_exportFName = Path.Combine(m_folder, "out.CXF");

            Click("Export");

            // Imported back under another name, the samples keep their names and values.
            m_shower.m_names.Enqueue("From CxF");
            Import(m_shower.m_exportFName);
            Target[] targets = ExportTargets("From CxF");
            CollectionAssert.AreEqual(new[] { "Red", "Blue" }, targets.Select(t => t.TargetColor.ColorName));
            CollectionAssert.AreEqual(new[] { 0.05, 0.06, 0.4 }, targets[0].TargetColor.ColorData.GetRefls());
            Assert.AreEqual(-50, targets[1].TargetColor.ColorData.GetLab().b);
        }

        #endregion

        #region Error paths

        [Test]
        public void TestImportIsoTargetRefusedByLicence()
        {
            // With ISO in {0}, Blue becomes an ISO target, and the licence settings return false
            // for ISO.
            Import(WriteFile("iso.ttl", TTL_TWO_TARGETS, "ISO"));

            StringAssert.Contains("The importing of ISO targets not supported with current license.", m_shower.PopupErrorMessageBox_strErrorText);
            // No library is left, so Red, an XYZ target, is not kept either.
            CollectionAssert.IsEmpty(m_userControl.m_names);
        }

        [Test]
        public void TestImportCxfSampleWithoutNameRefused()
        {
            // The second sample has an empty name, and the whole file is refused, so the valid
            // sample Red is not kept either.
            Import(WriteFile("noname.cxf", "<CxF2><Palette Name='Palette'><Sample Name='Red'><Reflectance>0.1</Reflectance></Sample><Sample Name=''><Reflectance>0.2</Reflectance></Sample></Palette></CxF2>"));

            StringAssert.Contains("Invalid import file.  Error on target name []", m_shower.PopupErrorMessageBox_strErrorText);
            CollectionAssert.IsEmpty(m_userControl.m_names);
        }

        [Test]
        public void TestImportFailingFirstFileStillImportsSecond()
        {
            // This MIF file has no Customer line. The error text names the failing file, and the
            // .ttl file after it is still imported.
            string badFileName = WriteFile("bad.mif", "Red=0.1\n");

            Import(badFileName, WriteFile("lib.ttl", TTL_TWO_TARGETS, "XYZ"));

            StringAssert.Contains(badFileName, m_shower.PopupErrorMessageBox_strErrorText);
            CollectionAssert.AreEqual(new[] { "Spot Colours" }, m_userControl.m_names);
        }

        #endregion

        #region Helpers

        private string WriteFile(string name, string format, params object[] args)
        {
            // Content always goes through string.Format, even with no arguments, so any literal
            // brace must be written as {{ or }}, or Format throws.
            string fileName = Path.Combine(m_folder, name);
            File.WriteAllText(fileName, string.Format(format, args));
            return fileName;
        }

        private void Click(string buttonText)
        {
            // Searches only the buttons on the control's direct children. Single throws when no
            // button, or more than one, has the text, and PerformClick raises the click at once.
            m_userControl.Controls.Cast<Control>().SelectMany(c => c.Controls.Cast<Control>()).OfType<Button>().Single(b => b.Text == buttonText).PerformClick();
        }

        private void Select(string libraryName)
        {
            // A name that is not in the list makes IndexOf return -1, which leaves nothing
            // selected. m_names is null until the control has been given a list.
            m_userControl.SelectedIndex = m_userControl.m_names.IndexOf(libraryName);
        }

        private void Import(params string[] fileNames)
        {
            // The file names are left on the shower for the import dialog before Import is
            // pressed.
            m_shower.m_importFNames = fileNames;
            Click("Import");
        }

        /// <summary>
        /// Exports the library to a .ttl file from the Export button and reads the file back.
        /// </summary>
        private Target[] ExportTargets(string libraryName)
        {
            Select(libraryName);
            // Each library name gets one file in the test folder, and exporting the same library
            // again overwrites that file.
            m_shower.m_exportFName = Path.Combine(m_folder, libraryName + ".ttl");
            Click("Export");
            return new TargetsXmlSerializer().Deserialize(m_shower.m_exportFName);
        }

        /// <summary>
        /// The screen's control, keeping the names it was last given.
        /// </summary>
        private class JobUserControl : LibraryUserControl
        {
            /// <summary>
            /// Holds the very list passed to the last reload, not a copy, and is null until the
            /// first reload.
            /// </summary>
            public ArrayList m_names;

            public override void ReloadSelectionList(ArrayList list, int iIndexToSelect)
            {
                m_names = list;
                base.ReloadSelectionList(list, iIndexToSelect);
            }
        }

        /// <summary>
        /// Gives the name dialog the queued names in turn, then cancels it.
        /// </summary>
        private class JobShower : TargetLibraryController.TargetLibraryControllerTest.ShowerMock
        {
            public readonly Queue<string> m_names = new Queue<string>();

            public override DialogResult PopupDialogAndBlock(Form form)
            {
                // With an empty queue the base is never called and the dialog returns Cancel.
                // Otherwise the next name goes into m_changeName, a field of the base shower,
                // before the base call.
                if (m_names.Count == 0)
                    return DialogResult.Cancel;
                m_changeName = m_names.Dequeue();
                return base.PopupDialogAndBlock(form);
            }
        }

        #endregion
    }
}
