/*
 * Drives TargetLibraryImporter.ImportFile against strict Rhino mocks of two per-format import
 * logics, the wait dialog, application options, configuration settings and the name determiner.
 * Each test records the calls ImportFile is expected to make, with their canned answers, then runs
 * it through ReplayAndVerify. The helpers build the common path in layers: pick the second logic
 * by extension and answer the prompt, run the import inside the wait dialog, then ask for a valid
 * library name. Tests then add per-target standard-type reads and license checks, and either
 * expect ValidateAndStoreTargets on the chosen logic or an exception.
 */
using System;
using System.Collections.Generic;
using ATSIICore;
using ATSIICore.Targets;
using GenericGUI;
using NUnit.Framework;
using Rhino.Mocks;
using TargetLibrary.Data;
using AlraLio.Utility.Rhino;

namespace TargetLibrary.Data
{
    [TestFixture]
    public class TestTargetLibraryImporter : MockTestClass
    {
        /// <summary>
        /// Two logics so that extension matching has to look past the first; every test gives only
        /// the second a matching extension.
        /// </summary>
        private ILibraryImportLogic _libraryImportLogicMock1;
        private ILibraryImportLogic _libraryImportLogicMock2;
        private TargetLibraryImporter _targetLibraryImporter;
        /// <summary>
        /// Shows the yes/no prompt and hosts the long import task via ShowWaitDialog.
        /// </summary>
        private ShowerWaitDialog _showerWaitDialogMock;
        private IValidLibraryNameDeterminer _validLibraryNameDeterminerMock;
        private Target _targetMock1;
        private Target _targetMock2;
        /// <summary>
        /// Its IsDensityOnly answer decides whether tests expect a third type read per target.
        /// </summary>
        private TestableApplicationOptions _applicationOptionsMock;
        /// <summary>
        /// Answers the ISO and G7 license checks recorded in the standard-type tests.
        /// </summary>
        private IConfigurationSettings _configSettingsMock;
        /// <summary>
        /// Returned from each target's TargetColor so StandardType can be scripted per target and
        /// per read.
        /// </summary>
        private TargetColor _targetColorMock1;
        private TargetColor _targetColorMock2;

        protected override void SetupImpl()
        {
            _libraryImportLogicMock1 = Mocks.CreateMock<ILibraryImportLogic>();
            _libraryImportLogicMock2 = Mocks.CreateMock<ILibraryImportLogic>();
            _showerWaitDialogMock = Mocks.CreateMock<ShowerWaitDialog>();
            _applicationOptionsMock = Mocks.CreateMock<TestableApplicationOptions>();
            _configSettingsMock = Mocks.CreateMock<IConfigurationSettings>();

            // Each test expects SupportedExtension once from each logic, so the importer must
            // consult the first logic even when the second is the match.
            _targetLibraryImporter = new TargetLibraryImporter(new[] {_libraryImportLogicMock1, _libraryImportLogicMock2}, _showerWaitDialogMock, _applicationOptionsMock, _configSettingsMock);

            _validLibraryNameDeterminerMock = Mocks.CreateMock<IValidLibraryNameDeterminer>();
            _targetMock1 = Mocks.CreateMock<Target>();
            _targetMock2 = Mocks.CreateMock<Target>();
           
            _targetColorMock1 = Mocks.CreateMock<TargetColor>();
            _targetColorMock2 = Mocks.CreateMock<TargetColor>();

        }

        /// <summary>
        /// Neither ".blah1" nor ".blah2" fits "some.file", so ImportFile is expected to throw
        /// ApplicationException.
        /// </summary>
        [Test, ExpectedException(typeof(ApplicationException))]
        public void TestImportFileUnsupportedFileExt()
        {
            Expect.Call(_libraryImportLogicMock1.SupportedExtension).Return(".blah1");
            Expect.Call(_libraryImportLogicMock2.SupportedExtension).Return(".blah2");

            ReplayAndVerify(() => _targetLibraryImporter.ImportFile("some.file", _validLibraryNameDeterminerMock));
        }

        [Test]
        public void TestImportFileCancelImport()
        {
            // The user declines the prompt; nothing further is recorded, so any later call on a
            // strict mock, such as ProgressMessage or ShowWaitDialog, fails the test.
            SetUpStartWith2NdImportLogic(false);

            ReplayAndVerify(() => _targetLibraryImporter.ImportFile("some.FILE", _validLibraryNameDeterminerMock));
        }

        /// <summary>
        /// Shared start: ".file" on the second logic matches "some.FILE" despite the case
        /// difference, so extension matching is expected to ignore case; that logic's prompt text
        /// and title then go to a yes/no box.
        /// </summary>
        private void SetUpStartWith2NdImportLogic(bool promptResponse)
        {
            Expect.Call(_libraryImportLogicMock1.SupportedExtension).Return(".blah1");
            Expect.Call(_libraryImportLogicMock2.SupportedExtension).Return(".file");
            Expect.Call(_libraryImportLogicMock2.PromptMessage).Return("Do you want to import?");
            Expect.Call(_libraryImportLogicMock2.PromptTitle).Return("Prompt Title");

            // promptResponse false is the user cancelling; true lets the import continue.
            Expect.Call(_showerWaitDialogMock.PopupYesNoMessageBox("Do you want to import?", "Prompt Title")).Return(promptResponse);
        }

        /// <summary>
        /// An empty target list is expected to end the import with ApplicationException, with no
        /// standard-type read or name request recorded.
        /// </summary>
        [Test, ExpectedException(typeof(ApplicationException))]
        public void TestImportFileNoTargets()
        {
            var importedTargets = new List<Target>();

            SetUpImportTargets("some.FILE", "my imported library", importedTargets, false);

            ReplayAndVerify(() => _targetLibraryImporter.ImportFile("some.FILE", _validLibraryNameDeterminerMock));
        }

        /// <summary>
        /// Builds on the prompt: progress text, the wait dialog running the task inline, the second
        /// logic returning importedTargets and libraryName for fileName, and one IsDensityOnly
        /// read.
        /// </summary>
        private void SetUpImportTargets(string fileName, string libraryName, List<Target> importedTargets, bool isDensityOnly)
        {
            SetUpStartWith2NdImportLogic(true);
            Expect.Call(_libraryImportLogicMock2.ProgressMessage).Return("Now importing ...");

            // Recording call; its arguments are ignored and the Do handler checks them instead. It
            // runs the long task at once, so the import work executes inside ImportFile; without
            // DoTask the later expectations would never be reached.
            _showerWaitDialogMock.ShowWaitDialog(null, null, null);
            LastCall.IgnoreArguments().Do(new ShowWaitDialogDelegate((longTask, obj, strTitle) =>
            {
                Assert.IsNull(obj);
                Assert.AreEqual("Now importing ...", strTitle);

                longTask.DoTask(obj);
            }));

            // The out argument only satisfies the compiler while recording; IgnoreArguments drops
            // it, and the handler fills pLibraryName and returns the list.
            _libraryImportLogicMock2.ImportTargets(null, out libraryName);
            LastCall.IgnoreArguments().Do(new ImportTargetsDelegate((string pFileName, out string pLibraryName) =>
            {
                // AreSame is reference identity: both "some.FILE" literals are interned, so this
                // passes only if the importer forwards the string it was given rather than a
                // rebuilt one.
                Assert.AreSame(fileName, pFileName);
                pLibraryName = libraryName;
                return importedTargets;
            }));

            // Expected once per import; true sets up the density-only cases.
            Expect.Call(_applicationOptionsMock.IsDensityOnly).Return(isDensityOnly);
        }

        /// <summary>
        /// The determiner returns null and no ValidateAndStoreTargets is recorded, so a null name
        /// is expected to abort the import without storing anything.
        /// </summary>
        [Test]
        public void TestImportFileCancelLibraryRename()
        {
            var importedTargets = new List<Target>();
            importedTargets.Add(_targetMock1);
            importedTargets.Add(_targetMock2);

            // Expect.Call defaults to one call, so each four-line block allows one TargetColor and
            // one StandardType read per target; the two identical blocks mean each target is
            // inspected twice.
            Expect.Call(_targetMock1.TargetColor).Return(_targetColorMock1);
            Expect.Call(_targetColorMock1.StandardType).Return(EStandardType.XYZ);
            Expect.Call(_targetMock2.TargetColor).Return(_targetColorMock2);
            Expect.Call(_targetColorMock2.StandardType).Return(EStandardType.XYZ);
            
            Expect.Call(_targetMock1.TargetColor).Return(_targetColorMock1);
            Expect.Call(_targetColorMock1.StandardType).Return(EStandardType.XYZ);
            Expect.Call(_targetMock2.TargetColor).Return(_targetColorMock2);
            Expect.Call(_targetColorMock2.StandardType).Return(EStandardType.XYZ);

            SetUpLibraryImportWithNameCheck("some.FILE", null, importedTargets, false);

            ReplayAndVerify(() => _targetLibraryImporter.ImportFile("some.FILE", _validLibraryNameDeterminerMock));
        }

        /// <summary>
        /// The importer must pass "my imported library", the name ImportTargets reported, to
        /// GetValidLibraryName; newLibraryName is what the determiner answers.
        /// </summary>
        private void SetUpLibraryImportWithNameCheck(string fileName, string newLibraryName, List<Target> importedTargets,bool isDensityOnly)
        {
            SetUpImportTargets(fileName, "my imported library", importedTargets, isDensityOnly);

            Expect.Call(_validLibraryNameDeterminerMock.GetValidLibraryName("my imported library")).Return(newLibraryName);
        }

        /// <summary>
        /// Two XYZ targets, not density-only, each read twice; the stored library must use the
        /// determiner's "changed lib name", not the name read from the file.
        /// </summary>
        [Test]
        public void TestImportFile()
        {
            var importedTargets = new List<Target>();
            importedTargets.Add(_targetMock1);
            importedTargets.Add(_targetMock2);

            SetUpLibraryImportWithNameCheck("some.FILE", "changed lib name", importedTargets, false);

            //Target: EStandardType is XYZ
            Expect.Call(_targetMock1.TargetColor).Return(_targetColorMock1);
            Expect.Call(_targetColorMock1.StandardType).Return(EStandardType.XYZ);
            Expect.Call(_targetMock2.TargetColor).Return(_targetColorMock2);
            Expect.Call(_targetColorMock2.StandardType).Return(EStandardType.XYZ);

            Expect.Call(_targetMock1.TargetColor).Return(_targetColorMock1);
            Expect.Call(_targetColorMock1.StandardType).Return(EStandardType.XYZ);
            Expect.Call(_targetMock2.TargetColor).Return(_targetColorMock2);
            Expect.Call(_targetColorMock2.StandardType).Return(EStandardType.XYZ);
            
            // Recorded void call: storing must go through the second logic, the one chosen by
            // extension.
            _libraryImportLogicMock2.ValidateAndStoreTargets("changed lib name", importedTargets);

            ReplayAndVerify(() => _targetLibraryImporter.ImportFile("some.FILE", _validLibraryNameDeterminerMock));
        }

        /// <summary>
        /// Density-only mode adds a third read of each XYZ target's type before the targets are
        /// stored.
        /// </summary>
        [Test]
        public void TestImportFileDensity()
        {
            var importedTargets = new List<Target>();
            importedTargets.Add(_targetMock1);
            importedTargets.Add(_targetMock2);

            SetUpLibraryImportWithNameCheck("some.FILE", "changed lib name", importedTargets, true);

            //Target: EStandardType is XYZ, density only
            Expect.Call(_targetMock1.TargetColor).Return(_targetColorMock1);
            Expect.Call(_targetColorMock1.StandardType).Return(EStandardType.XYZ);
            Expect.Call(_targetMock2.TargetColor).Return(_targetColorMock2);
            Expect.Call(_targetColorMock2.StandardType).Return(EStandardType.XYZ);

            Expect.Call(_targetMock1.TargetColor).Return(_targetColorMock1);
            Expect.Call(_targetColorMock1.StandardType).Return(EStandardType.XYZ);
            Expect.Call(_targetMock2.TargetColor).Return(_targetColorMock2);
            Expect.Call(_targetColorMock2.StandardType).Return(EStandardType.XYZ);

            Expect.Call(_targetMock1.TargetColor).Return(_targetColorMock1);
            Expect.Call(_targetColorMock1.StandardType).Return(EStandardType.XYZ);
            Expect.Call(_targetMock2.TargetColor).Return(_targetColorMock2);
            Expect.Call(_targetColorMock2.StandardType).Return(EStandardType.XYZ);

            _libraryImportLogicMock2.ValidateAndStoreTargets("changed lib name", importedTargets);

            ReplayAndVerify(() => _targetLibraryImporter.ImportFile("some.FILE", _validLibraryNameDeterminerMock));
        }

        /// <summary>
        /// Density-only, with the second target reporting ISO on one of its three reads;
        /// IsISOEnabled true lets the import reach storage.
        /// </summary>
        [Test]
        public void TestImportFileISO()
        {
            var importedTargets = new List<Target>();
            importedTargets.Add(_targetMock1);
            importedTargets.Add(_targetMock2);

            SetUpLibraryImportWithNameCheck("some.FILE", "changed lib name", importedTargets, true);

            //Target: EStandardType is ISO, density only
            Expect.Call(_targetMock1.TargetColor).Return(_targetColorMock1);
            Expect.Call(_targetColorMock1.StandardType).Return(EStandardType.XYZ);
            Expect.Call(_targetMock2.TargetColor).Return(_targetColorMock2);
            Expect.Call(_targetColorMock2.StandardType).Return(EStandardType.XYZ);

            Expect.Call(_targetMock1.TargetColor).Return(_targetColorMock1);
            Expect.Call(_targetColorMock1.StandardType).Return(EStandardType.XYZ);
            Expect.Call(_targetMock2.TargetColor).Return(_targetColorMock2);
            Expect.Call(_targetColorMock2.StandardType).Return(EStandardType.ISO);
            // License check for the ISO reading; returning false is the failing case in the next
            // test.
            Expect.Call(_configSettingsMock.IsISOEnabled()).Return(true);

            Expect.Call(_targetMock1.TargetColor).Return(_targetColorMock1);
            Expect.Call(_targetColorMock1.StandardType).Return(EStandardType.XYZ);
            Expect.Call(_targetMock2.TargetColor).Return(_targetColorMock2);
            Expect.Call(_targetColorMock2.StandardType).Return(EStandardType.XYZ);

            _libraryImportLogicMock2.ValidateAndStoreTargets("changed lib name", importedTargets);

            ReplayAndVerify(() => _targetLibraryImporter.ImportFile("some.FILE", _validLibraryNameDeterminerMock));
        }

        /// <summary>
        /// Not density-only and no name request recorded: the ISO reading with IsISOEnabled false
        /// must fail the import with the license message before a library name is sought.
        /// </summary>
        [Test]
        public void TestImportFileISONotSupported()
        {
            var importedTargets = new List<Target>();
            importedTargets.Add(_targetMock1);
            importedTargets.Add(_targetMock2);

            SetUpImportTargets("some.FILE", "my imported library", importedTargets, false);

            //Target: EStandardType is ISO
            Expect.Call(_targetMock1.TargetColor).Return(_targetColorMock1);
            Expect.Call(_targetColorMock1.StandardType).Return(EStandardType.XYZ);

            // Target1 is read twice but target2 only once, and that single read returns ISO, so
            // the rejection must come at it.
            Expect.Call(_targetMock1.TargetColor).Return(_targetColorMock1);
            Expect.Call(_targetColorMock1.StandardType).Return(EStandardType.XYZ);
            Expect.Call(_targetMock2.TargetColor).Return(_targetColorMock2);
            Expect.Call(_targetColorMock2.StandardType).Return(EStandardType.ISO);
            Expect.Call(_configSettingsMock.IsISOEnabled()).Return(false);

            ReplayAndVerify(() =>
            {
                // Assert.Fail's own exception is caught here as well, but its message then fails
                // AreEqual, so a missing throw still fails the test.
                try
                {
                    _targetLibraryImporter.ImportFile("some.FILE", _validLibraryNameDeterminerMock);
                    Assert.Fail("should have thrown");
                }
                catch (Exception ex)
                {
                    Assert.AreEqual("The importing of ISO targets not supported with current license.  Please contact your vendor for licensing options.", ex.Message);
                }
            });
        }

        /// <summary>
        /// A G7 target passes when IsG7Enabled is true; each target is read twice and the library
        /// is stored under the determined name.
        /// </summary>
        [Test]
        public void TestImportFileG7()
        {
            var importedTargets = new List<Target>();
            importedTargets.Add(_targetMock1);
            importedTargets.Add(_targetMock2);

            SetUpLibraryImportWithNameCheck("some.FILE", "changed lib name", importedTargets, false);

            //Target: EStandardType is G7
            Expect.Call(_targetMock1.TargetColor).Return(_targetColorMock1);
            Expect.Call(_targetColorMock1.StandardType).Return(EStandardType.G7);

            Expect.Call(_targetMock1.TargetColor).Return(_targetColorMock1);
            Expect.Call(_targetColorMock1.StandardType).Return(EStandardType.G7);
            Expect.Call(_configSettingsMock.IsG7Enabled()).Return(true);

            Expect.Call(_targetMock2.TargetColor).Return(_targetColorMock2);
            Expect.Call(_targetColorMock2.StandardType).Return(EStandardType.XYZ);

            Expect.Call(_targetMock2.TargetColor).Return(_targetColorMock2);
            Expect.Call(_targetColorMock2.StandardType).Return(EStandardType.XYZ);

            _libraryImportLogicMock2.ValidateAndStoreTargets("changed lib name", importedTargets);

            ReplayAndVerify(() => _targetLibraryImporter.ImportFile("some.FILE", _validLibraryNameDeterminerMock));
        }

        /// <summary>
        /// G7 counterpart of the ISO rejection: only the first target may be read, twice, so the
        /// import must fail there before the second target or a name request.
        /// </summary>
        [Test]
        public void TestImportFileG7NotSupported()
        {
            var importedTargets = new List<Target>();
            importedTargets.Add(_targetMock1);
            importedTargets.Add(_targetMock2);

            SetUpImportTargets("some.FILE", "my imported library", importedTargets, false);

            //Target: EStandardType is G7
            Expect.Call(_targetMock1.TargetColor).Return(_targetColorMock1);
            Expect.Call(_targetColorMock1.StandardType).Return(EStandardType.G7);

            Expect.Call(_targetMock1.TargetColor).Return(_targetColorMock1);
            Expect.Call(_targetColorMock1.StandardType).Return(EStandardType.G7);
            Expect.Call(_configSettingsMock.IsG7Enabled()).Return(false);
            
            ReplayAndVerify(() =>
            {
                try
                {
                    _targetLibraryImporter.ImportFile("some.FILE", _validLibraryNameDeterminerMock);
                    Assert.Fail("should have thrown");
                }
                catch (Exception ex)
                {
                    Assert.AreEqual("The importing of G7 targets not supported with current license.  Please contact your vendor for licensing options.", ex.Message);
                }
            });
        }

        /// <summary>
        /// Density-only with one ISO target throws ApplicationException after a single read per
        /// target, with no IsISOEnabled call recorded, so the density rule is expected to reject it
        /// ahead of any license check.
        /// </summary>
        [Test, ExpectedException(typeof(ApplicationException))]
        public void TestImportFileDensityISOTargets()
        {
            var importedTargets = new List<Target>();
            importedTargets.Add(_targetMock1);
            importedTargets.Add(_targetMock2);

            SetUpLibraryImportWithNameCheck("some.FILE", "changed lib name", importedTargets, true);

            //Target: EStandardType is XYZ and ISO, density only
            Expect.Call(_targetMock1.TargetColor).Return(_targetColorMock1);
            Expect.Call(_targetColorMock1.StandardType).Return(EStandardType.XYZ);
            Expect.Call(_targetMock2.TargetColor).Return(_targetColorMock2);
            Expect.Call(_targetColorMock2.StandardType).Return(EStandardType.ISO);


            ReplayAndVerify(() => _targetLibraryImporter.ImportFile("some.FILE", _validLibraryNameDeterminerMock));
        }

        /// <summary>
        /// Do needs a delegate matching ImportTargets including its out parameter, which Func
        /// cannot express.
        /// </summary>
        private delegate List<Target> ImportTargetsDelegate(string fileName, out string libraryName);

        /// <summary>
        /// Matches ShowWaitDialog's parameters so the handler receives the long task to run.
        /// </summary>
        private delegate void ShowWaitDialogDelegate(ILongTask longTask, object obj, string strTitle);
    }
}
