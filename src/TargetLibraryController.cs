/*
 * Drives the Target Library screen: the controller's button handlers turn user actions into calls
 * on TargetLibraryModel, the importer and the shower dialogs, then rebuild the list and the button
 * states. Create, delete and each successful import end in ReloadListAndRefreshWidgets, which
 * reloads the selection list and then works out which buttons are enabled from the current
 * selection. Import hands the controller itself to the importer as an IValidLibraryNameDeterminer,
 * so a library name that is already taken can be settled by asking the user. Delete and export run
 * their work as long tasks under a wait dialog. A nested NUnit fixture uses hand-written mocks and
 * Rhino mocks to check each handler's calls, counters and error paths.
 */
using GenericGUI;
using LibraryUI;
using System;
using System.Collections;
using System.Windows.Forms;
using ATSIICore.Library;
using AlraLio.Help.UI;
using ATSIICore;
using ATSIICore.Library.Model;
using TargetLibrary.Data;
using AlraLio.Localization;
using ATSIICore.Util;
using System.Diagnostics.CodeAnalysis;
using NUnit.Framework;
using Rhino.Mocks;
using Is = Rhino.Mocks.Constraints.Is;

namespace TargetLibrary
{
    /// <summary>
    /// This is the controller for the Target Library user control.
    /// </summary>
    public class TargetLibraryController : LibraryController, IValidLibraryNameDeterminer
    {
        /// <summary>
        /// Same object as the base m_model, kept with its concrete type for target-specific calls
        /// such as CreateTargetLibrary, IsLastRemoveComplete, GetSelectedLibraryName and the write
        /// methods.
        /// </summary>
        private readonly TargetLibraryModel _targetLibraryModel;
        /// <summary>
        /// Same shower as the base m_shower, held as ShowerWaitDialog so export can call
        /// ShowWaitDialog without a cast.
        /// </summary>
        private readonly ShowerWaitDialog _showerWaitDialog;
        /// <summary>
        /// Builds the name-entry controls for create and rename; the tests swap in a Rhino mock
        /// here.
        /// </summary>
        private readonly UIFactory _uiFactory;
        /// <summary>
        /// Reads each chosen import file and receives this controller, so it can ask for a valid
        /// library name.
        /// </summary>
        private readonly ITargetLibraryImporter _targetLibraryImporter;

        /// <summary>
        /// Construct a <see cref="TargetLibraryController"/>.
        /// <param name="userControl">Object that control widgets operate on.</param>
        /// <param name="targetLibraryModel">Model to operate on.</param>
        /// <param name="helpEvent">HelpEvent for button press.</param>
        /// <param name="shower">ShowerWaitDialog object for sub-dialogs.</param>
        /// <param name="uiFactory">The <see cref="UIFactory"/> to use to create dialogs.</param>
        /// <param name="targetLibraryImporter">The importer to use to determine target library importance and import the targets.</param>
        /// <param name="instrumentOptions"> To determine if the instrument type is Trend. </param>
        /// <param name="ats2INIFile"> Used to determine the print contrast settings. </param>
        /// </summary>
        public TargetLibraryController(ILibraryUserControl userControl, TargetLibraryModel targetLibraryModel, ShowerWaitDialog shower, HelpEvent helpEvent, UIFactory uiFactory, ITargetLibraryImporter targetLibraryImporter, ATS2IniFile ats2INIFile, InstrumentOptions instrumentOptions)
            : base(userControl, targetLibraryModel, shower, helpEvent, ats2INIFile, instrumentOptions)
        {
            // The base constructor gets the same model and shower; these fields keep their
            // concrete types for the calls listed above.
            _targetLibraryModel = targetLibraryModel;
            _showerWaitDialog = shower;
            _uiFactory = uiFactory;
            _targetLibraryImporter = targetLibraryImporter;
            // The report button is hidden for target libraries; testConstructor checks that it is
            // the only button whose visibility changes.
            userControl.ReportVisible = false;
        }

        /// <summary>
        /// Event handler for when create button is pressed.
        /// </summary>
        protected override string CreateEventHandler()
        {
            // The bundle is fetched once and reused for the title and for the done-button text.
            ResourceBundle resourceBundleTargetLibrary = ResourceBundleTargetLibrary.GetResourceBundleTargetLibrary();
            string text = string.Format(resourceBundleTargetLibrary.GetString("Create: {0}"), m_model.GetLibraryType());
            // The four-argument overload passes Finish as the done-button text and an empty
            // starting name; the rename path uses the three-argument overload with the current
            // name filled in.
            INameUserControl nameControl = _uiFactory.CreateNameUserControl(text, string.Empty, true, resourceBundleTargetLibrary.GetString("Finish"));
            // This is false when the user cancels or gives no acceptable name; then nothing is
            // created and string.Empty is returned.
            if (GetGoodItemNameInformation(nameControl))
            {
                try
                {
                    // If this throws, the reload below is skipped and the error is shown instead,
                    // so the list stays as it was; testCreateEventHandler_Error checks that no
                    // reload or refresh happened.
                    _targetLibraryModel.CreateTargetLibrary(nameControl.ItemName);
                    ReloadListAndRefreshWidgets();
                    // On success the new name goes back to the caller; both failure paths fall
                    // through to string.Empty.
                    return nameControl.ItemName;
                }
                catch (Exception ex)
                {
                    m_shower.PopupErrorMessageBox(ex);
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Reload the selection list and refresh the widgets.
        /// </summary>
        private void ReloadListAndRefreshWidgets()
        {
            // Order matters: the button states depend on the selection, so the list must be
            // reloaded before they are worked out.
            ReloadSelectionList();
            RefreshWidgetsEnabled();
        }

        /// <summary>
        /// Event handler for when edit button is pressed.
        /// </summary>
        protected override void EditEventHandler()
        {
        }

        /// <summary>
        /// Event handler for when duplicate button is pressed.
        /// </summary>
        protected override void DuplicateEventHandler()
        {
        }

        /// <summary>
        /// Event handler for when delete button is pressed.
        /// Re-load the selection list after a successful delete occurs.
        /// </summary>
        protected override void DeleteEventHandler()
        {
            // With nothing selected the handler does nothing: no confirmation, no task and no
            // reload, as testDeleteEventHandler_NoItemSelected checks.
            if (m_model.IsItemSelectionListSelected)
            {
                string libraryType = m_model.GetLibraryType();
                // Type and name are read before the removal, so both messages can still name the
                // library afterwards.
                string libraryName = (string)m_model.GetItemNames()[m_model.ItemListIndex];
                // Answering No skips the task and the reload.
                if (m_shower.PopupYesNoMessageBox(string.Format(ResourceBundleTargetLibrary.GetResourceBundleTargetLibrary().GetString("Delete operation will attempt to permanently delete {0} [ {1} ]. All Targets found in this library that are not part of a Project Template will also be deleted. The library will remain if all Targets could not be deleted. Are you sure you want to continue?"), libraryType, libraryName), ResourceBundleTargetLibrary.GetResourceBundleTargetLibrary().GetString("Delete Confirmation")))
                {
                    // The cast needs the shower given to the constructor to be a ShowerWaitDialog;
                    // the task receives m_model and calls RemoveSelectedItem on it.
                    try
                    {
                        ((ShowerWaitDialog)m_shower).ShowWaitDialog(new DeleteLibraryLongTask(), m_model, ResourceBundleTargetLibrary.GetResourceBundleTargetLibrary().GetString("Deleting Target Library"));
                        // This is checked after the task returns. According to the message text,
                        // false means the library itself remained because some of its targets
                        // could not be removed, while the unused ones were deleted.
                        if (!_targetLibraryModel.IsLastRemoveComplete())
                        {
                            m_shower.PopupMessageBox(string.Format(ResourceBundleTargetLibrary.GetResourceBundleTargetLibrary().GetString("Could not remove {0} [ {1} ] because some Targets were not able to be removed.  Unused Targets have been deleted."), libraryType, libraryName));
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure inside the removal lands here, and the reload below still runs
                        // so the list matches whatever part of the delete took effect.
                        m_shower.PopupErrorMessageBox(ex);
                    }

                    // This runs once per confirmed delete, after success, partial success or an
                    // error; the delete tests expect each counter to rise by exactly one.
                    ReloadListAndRefreshWidgets();
                }
            }
        }

        /// <summary>
        /// Event handler for when report button is pressed.
        /// </summary>
        protected override void ReportEventHandler()
        {
        }

        /// <summary>
        /// Event handler for when import button is pressed.
        /// </summary>
        protected override void ImportEventHandler()
        {
            // The import filter comes from GetFileFilterString(true), and the third argument is
            // passed as the dialog's import directory; a null result means the user cancelled.
            string[] importFNames = m_shower.PopupImportFilesDialog(m_model.GetFileFilterString(true), m_model.GetLibraryType(), "ColorLibrary");
            if (importFNames != null)
            {
                // Files are imported one at a time and independently: a failure on one file is
                // reported and the loop moves on to the next.
                for (int i = 0; i < importFNames.Length; i++)
                {
                    string fileName = importFNames[i];
                    try
                    {
                        // The controller is passed as the IValidLibraryNameDeterminer, so a name
                        // clash can come back through GetValidLibraryName and prompt the user.
                        _targetLibraryImporter.ImportFile(fileName, this);
                        // The list reloads after each successful file, so if three files are
                        // chosen and the second fails, it reloads twice.
                        ReloadListAndRefreshWidgets();
                    }
                    catch (Exception ex)
                    {
                        // Uses the two-string overload: the text is the localized could-not-import
                        // message, then a line break and the exception message; the detail is the
                        // stack trace.
                        m_shower.PopupErrorMessageBox(
                            string.Format(ResourceBundleTargetLibrary.GetResourceBundleTargetLibrary().GetString("Could not import [ {0} ]"), fileName)
                            + "\r\n"
                            + ex.Message,
                            ex.StackTrace);
                    }
                }
            }
        }

        #region IValidLibraryNameDeterminer Members

        /// <summary>
        /// Finds a valid library name using the default name.  If the default name is already in use, 
        /// it asks the user for a new name.  It returns null if the user wants to cancel the import 
        /// operation.
        /// </summary>
        /// <param name="targetLibraryName">Default name for library being imported.</param>
        /// <returns>Valid library name given this information.</returns>
        public string GetValidLibraryName(string targetLibraryName)
        {
            // A name not yet in the library is returned unchanged, with no prompt.
            if (m_model.IsItemInLibrary(targetLibraryName))
            {
                ResourceBundle resourceBundleTargetLibrary = ResourceBundleTargetLibrary.GetResourceBundleTargetLibrary();
                // Example: importing Spot when Spot already exists. Yes opens the rename control
                // with Spot filled in and returns what the user settles on; No returns null.
                if (m_shower.PopupYesNoMessageBox(string.Format(resourceBundleTargetLibrary.GetString("Target library [ {0} ] already exists.  Would you like to specify a different name for the imported library?"), targetLibraryName), resourceBundleTargetLibrary.GetString("Duplicate Target Library")))
                {
                    // This can also be null, if the user cancels the rename control.
                    targetLibraryName = GetChangedTargetLibraryName(targetLibraryName);
                }
                else
                {
                    targetLibraryName = null;
                }
            }

            return targetLibraryName;
        }

        // The user may pass in a "good" library name or they may cancel and null will be returned.
        private string GetChangedTargetLibraryName(string libraryName)
        {
            // The title carries the model's library type, and the current name is passed in as the
            // starting text.
            string changeNameTitle = string.Format(ResourceBundleTargetLibrary.GetResourceBundleTargetLibrary().GetString("Rename: {0}"), m_model.GetLibraryType());
            INameUserControl nameControl = _uiFactory.CreateNameUserControl(changeNameTitle, libraryName, true);
            // GetGoodItemNameInformation decides whether the name is accepted; the tests override
            // it to return a preset answer and name.
            if (GetGoodItemNameInformation(nameControl))
            {
                return nameControl.ItemName;
            }
            return null;
        }

        #endregion

        /// <summary>
        /// Event handler for when export button is pressed.
        /// </summary>
        protected override void ExportEventHandler()
        {
            // The selected library's name becomes the default export file name, for example My
            // Library in the tests.
            string selectedLibraryName = _targetLibraryModel.GetSelectedLibraryName();
            // The export filter comes from GetFileFilterString(false); a null file name means
            // cancel, and then no wait dialog is shown.
            string fileName = m_shower.PopupExportFileDialogWithDefaultFileName(m_model.GetFileFilterString(false), selectedLibraryName);
            if (fileName != null)
            {
                try
                {
                    // The work runs as a GenericLongTask under the wait dialog with a null task
                    // argument, because the lambda captures the library name and the file name
                    // itself.
                    _showerWaitDialog.ShowWaitDialog(new GenericLongTask(a =>
                    {
                        // The file name is lowered before it is compared with the CxF extension
                        // constant. A match goes to WriteCxfLibrary; anything else, such as
                        // bogusFileName in the tests, goes to WriteLibrary.
                        if (fileName.ToLower().EndsWith(CxfLibraryImportLogic.CXF_EXTENSION))
                        {
                            _targetLibraryModel.WriteCxfLibrary(selectedLibraryName, fileName);
                        }
                        else
                        {
                            _targetLibraryModel.WriteLibrary(selectedLibraryName, fileName);
                        }
                    }), null, ResourceBundleTargetLibrary.GetResourceBundleTargetLibrary().GetString("Exporting Target Library ..."));
                }
                catch (Exception ex)
                {
                    // In the tests, write errors reach this catch because the shower mock runs the
                    // task on the calling thread; Test_ExportEventHandler_Errors checks that the
                    // same exception object arrives here.
                    m_shower.PopupErrorMessageBox(ex);
                }
            }
        }

        /// <summary>
        /// Determines if to refresh widgets enabled.
        /// </summary>
        protected override void RefreshWidgetsEnabled()
        {
            // The rules: Create and Import are always on, and Edit, Duplicate and Report are
            // always off. Rename follows the selection. Delete and Export need a selection and
            // then also ask the model.
            bool bIsItemSelectionListSelected = m_model.IsItemSelectionListSelected;
            m_userControl.CreateEnabled = true;
            if (bIsItemSelectionListSelected)
            {
                // CanRemoveSelectedItem is asked of the base model reference,
                // CanExportSelectedItem of the typed one.
                m_userControl.DeleteEnabled = m_model.CanRemoveSelectedItem();
                // Because of the null check, Export stays disabled when there is no typed model.
                m_userControl.ExportEnabled =
                    _targetLibraryModel != null
                        ? _targetLibraryModel.CanExportSelectedItem
                        : false;
            }
            else
            {
                m_userControl.DeleteEnabled = false;
                m_userControl.ExportEnabled = false;
            }
            m_userControl.RenameEnabled = bIsItemSelectionListSelected;
            m_userControl.DuplicateEnabled = false;
            m_userControl.EditEnabled = false;
            m_userControl.ImportEnabled = true;
            m_userControl.ReportEnabled = false;
        }

        #region DeleteLibraryLongTask Class
        /// <summary>
        /// Long task for deleting a selected library.
        /// </summary>
        private class DeleteLibraryLongTask : ILongTask
        {
            /// <summary>
            /// Removes the selected item of the given model.
            /// </summary>
            /// <param name="obj">The <see cref="TargetLibraryModel"/> to remove the selected item from.</param>
            public void DoTask(object obj)
            {
                ((TargetLibraryModel)obj).RemoveSelectedItem();
            }
        }
        #endregion // DeleteLibraryLongTask Class

        #region TargetLibraryControllerTest Class
        /// <summary>
        /// A test class for TargetLibraryController.
        /// </summary>
        [TestFixtureAttribute]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Ignore Test class for coupling.")]
        public class TargetLibraryControllerTest : AlraLio.Utility.Rhino.MockTestClass
        {
            /// <summary>
            /// The hand-written mocks record calls in public fields. The UI factory, the name
            /// control and the importer are Rhino mocks whose recorded expectations are checked
            /// inside ReplayAndVerify.
            /// </summary>
            private LibraryUserControlMock m_libraryUserControlMock;
            private TargetLibraryModelMock m_modelMock;
            private ShowerMock m_showerMock;
            private HelpEvent m_helpEvent;
            private UIFactory _uiFactoryMock;
            /// <summary>
            /// A subclass of the controller under test that counts reload and refresh calls and
            /// fakes name validation.
            /// </summary>
            private TargetLibraryControllerMock m_controller;
            private INameUserControl _nameUserControlMock;
            private ITargetLibraryImporter _targetLibraryImporterMock;
            private ATS2IniFile m_ats2INIFile;
            private InstrumentOptions m_instrumentOptions;

            /// <summary>
            /// Setup necessary items for test class.
            /// </summary>
            protected override void SetupImpl()
            {
                // A fresh set of mocks and a fresh controller are built for every test, so flags
                // and counters start clean.
                m_libraryUserControlMock = new LibraryUserControlMock();
                m_modelMock = new TargetLibraryModelMock();
                m_showerMock = new ShowerMock();
                m_helpEvent = new HelpEventMock();
                _uiFactoryMock = Mocks.CreateMock<UIFactory>();
                _targetLibraryImporterMock = Mocks.CreateMock<ITargetLibraryImporter>();
                // One testing INI factory backs both the ini file and the instrument options that
                // the base constructor needs.
                AlraLio.Utility.IniFile.TestingINIFileFactory iniFileFactoryForTesting = new AlraLio.Utility.IniFile.TestingINIFileFactory();
                m_ats2INIFile = new ATS2IniFile(iniFileFactoryForTesting);
                m_instrumentOptions = new InstrumentOptions(iniFileFactoryForTesting);
                // Building the controller already runs the constructor work that testConstructor
                // inspects afterwards.
                m_controller = new TargetLibraryControllerMock(m_libraryUserControlMock, m_modelMock, m_showerMock, m_helpEvent, _uiFactoryMock, _targetLibraryImporterMock, m_ats2INIFile, m_instrumentOptions);
                _nameUserControlMock = Mocks.CreateMock<INameUserControl>();
                // The counters are reset after construction, so each test counts only the calls
                // made by the handler under test.
                m_controller.m_ReloadSelectionList = 0;
                m_controller.m_RefreshWidgetsEnabled = 0;
            }

            #region Constructor Tests
            /// <summary>
            /// Tests the constructor.
            /// </summary>
            [TestAttribute]
            public void testConstructor()
            {
                // The mock's visible flags start true, so these checks show that only
                // ReportVisible was switched off.
                Assert.IsTrue(m_libraryUserControlMock.m_bCreateVisible);
                Assert.IsTrue(m_libraryUserControlMock.m_bDeleteVisible);
                Assert.IsTrue(m_libraryUserControlMock.m_bEditVisible);
                Assert.IsTrue(m_libraryUserControlMock.m_bDuplicateVisible);
                Assert.IsTrue(m_libraryUserControlMock.m_bRenameVisible);
                Assert.IsTrue(m_libraryUserControlMock.m_bImportVisible);
                Assert.IsTrue(m_libraryUserControlMock.m_bExportVisible);
                Assert.IsFalse(m_libraryUserControlMock.m_bReportVisible);
                // Exactly one ReloadItemNames call is expected from construction alone.
                Assert.AreEqual(1, m_modelMock.m_iReloadItemNamesCalled);
            }
            #endregion // Constructor Tests

            #region RefreshWidgetsEnabled Tests
            /// <summary>
            /// Expected states with nothing selected: only Create and Import are on.
            /// </summary>
            private void AssertRefreshWidgetsNothingSelected()
            {
                Assert.IsTrue(m_libraryUserControlMock.m_bCreateEnabled);
                Assert.IsFalse(m_libraryUserControlMock.m_bDeleteEnabled);
                Assert.IsFalse(m_libraryUserControlMock.m_bEditEnabled);
                Assert.IsFalse(m_libraryUserControlMock.m_bDuplicateEnabled);
                Assert.IsFalse(m_libraryUserControlMock.m_bRenameEnabled);
                Assert.IsTrue(m_libraryUserControlMock.m_bImportEnabled);
                Assert.IsFalse(m_libraryUserControlMock.m_bExportEnabled);
                Assert.IsFalse(m_libraryUserControlMock.m_bReportEnabled);
            }

            /// <summary>
            /// Expected states with a selection. Delete follows the model's answer, passed in as
            /// bDelete. Export is expected on because the callers set CanExportSelectedItem_Return.
            /// </summary>
            private void AssertRefreshWidgetsSelected(bool bDelete)
            {
                Assert.IsTrue(m_libraryUserControlMock.m_bCreateEnabled);
                Assert.AreEqual(bDelete, m_libraryUserControlMock.m_bDeleteEnabled);
                Assert.IsFalse(m_libraryUserControlMock.m_bEditEnabled);
                Assert.IsFalse(m_libraryUserControlMock.m_bDuplicateEnabled);
                Assert.IsTrue(m_libraryUserControlMock.m_bRenameEnabled);
                Assert.IsTrue(m_libraryUserControlMock.m_bImportEnabled);
                Assert.IsTrue(m_libraryUserControlMock.m_bExportEnabled);
                Assert.IsFalse(m_libraryUserControlMock.m_bReportEnabled);
            }

            /// <summary>
            /// Tests refreshing widgets; nothing selected.
            /// </summary>
            [TestAttribute]
            public void testRefreshWidgets_NothingSelected()
            {
                // With no selection, the model's remove and export answers are never consulted.
                m_modelMock.m_bIsItemSelectionListSelected = false;

                m_controller.RefreshWidgetsEnabled();

                AssertRefreshWidgetsNothingSelected();
            }

            /// <summary>
            /// Tests refreshing widgets; selected.
            /// </summary>
            [TestAttribute]
            public void testRefreshWidgets_Selected()
            {
                m_modelMock.m_bIsItemSelectionListSelected = true;
                 // CanExportSelectedItem_Return defaults to false, so it is set here;
                 // m_bCanRemoveSelectedItem keeps its default of true, which enables Delete.
                 m_modelMock.CanExportSelectedItem_Return = true;

                m_controller.RefreshWidgetsEnabled();

                AssertRefreshWidgetsSelected(true);
            }

            /// <summary>
            /// Tests refreshing widgets; selected cannot delete.
            /// </summary>
            [TestAttribute]
            public void testRefreshWidgets_Selected_CannotDelete()
            {
                m_modelMock.m_bIsItemSelectionListSelected = true;
                // Only the remove answer changes, so Delete should be the only state that differs
                // from the previous test.
                m_modelMock.m_bCanRemoveSelectedItem = false;
                 m_modelMock.CanExportSelectedItem_Return= true;
                m_controller.RefreshWidgetsEnabled();

                AssertRefreshWidgetsSelected(false);
            }
            #endregion // RefreshWidgetsEnabled Tests

            /// <summary>
            /// Records the name-control expectation: the four-argument factory overload when a
            /// done-button text is expected, otherwise the three-argument one. The null arguments
            /// are placeholders, because the Constraints decide what matches: non-null strings and
            /// true.
            /// </summary>
            private void SetUpRenameToGoodName(TargetLibraryControllerMock controller, bool expectSetDoneButtonText)
            {
                if (expectSetDoneButtonText)
                {
                    Expect.Call(_uiFactoryMock.CreateNameUserControl(null, null, true, null)).Return(_nameUserControlMock).Constraints(Is.NotNull(), Is.NotNull(), Is.Equal(true), Is.NotNull());
                }
                else
                {
                    Expect.Call(_uiFactoryMock.CreateNameUserControl(null, null, true)).Return(_nameUserControlMock).Constraints(Is.NotNull(), Is.NotNull(), Is.Equal(true));
                }
                // The controller mock will accept the name and write different lib name into the
                // control's ItemName.
                controller.m_bGetGoodItemNameInformationVal = true;
                controller.m_strNewName = "different lib name";
                _nameUserControlMock.ItemName = "different lib name";
                // PropertyBehavior turns ItemName into a plain get-set property on the Rhino mock,
                // so the value stored during validation is the one the handler reads back.
                LastCall.PropertyBehavior();
            }

            #region CreateEventHandler Tests
            /// <summary>
            /// Tests creating a new target library.
            /// </summary>
            [TestAttribute]
            public void testCreateEventHandler()
            {
                // The counters are captured first; a successful create should raise each of them
                // by one.
                int iReloadSelectionListPrior = m_controller.m_ReloadSelectionList;
                int iRefreshWidgetsEnabledPrior = m_controller.m_RefreshWidgetsEnabled;
                SetUpRenameToGoodName(m_controller, true);
                ReplayAndVerify(() =>
                {
                    m_controller.CreateEventHandler();
                });
                // The name reaches CreateTargetLibrary through the mock's ItemName, which was set
                // up by SetUpRenameToGoodName.
                Assert.AreEqual("different lib name", m_modelMock.m_strCreateTargetLibraryName);
                Assert.AreEqual(iReloadSelectionListPrior + 1, m_controller.m_ReloadSelectionList);
                Assert.AreEqual(iRefreshWidgetsEnabledPrior + 1, m_controller.m_RefreshWidgetsEnabled);
            }

            /// <summary>
            /// Tests creating a new target library when the model throws an exception.
            /// </summary>
            [TestAttribute]
            public void testCreateEventHandler_Error()
            {
                int iReloadSelectionListPrior = m_controller.m_ReloadSelectionList;
                int iRefreshWidgetsEnabledPrior = m_controller.m_RefreshWidgetsEnabled;
                 // The model mock throws this before it records a name, so the created name stays
                 // null.
                 m_modelMock.m_exCreateTargetLibrary = new Exception("gotcha");
                SetUpRenameToGoodName(m_controller, true);
                ReplayAndVerify(() =>
                {
                    m_controller.CreateEventHandler();
                });
                Assert.IsNull(m_modelMock.m_strCreateTargetLibraryName);
                Assert.AreEqual(iReloadSelectionListPrior, m_controller.m_ReloadSelectionList);
                Assert.AreEqual(iRefreshWidgetsEnabledPrior, m_controller.m_RefreshWidgetsEnabled);
                // AreSame confirms that the controller passes the thrown object itself to the
                // one-argument PopupErrorMessageBox.
                Assert.AreSame(m_modelMock.m_exCreateTargetLibrary, m_showerMock.m_exPopupErrorMessageBox);
            }

            #endregion // CreateEventHandler Tests

            #region DeleteEventHandler Tests
            /// <summary>
            /// Tests deleting when library is removed.
            /// </summary>
            [TestAttribute]
            public void testDeleteEventHandler_Complete()
            {
                // With IsLastRemoveComplete true, no partial-removal message is expected.
                m_modelMock.m_bIsLastRemoveComplete = true;
                m_modelMock.m_bIsItemSelectionListSelected = true;
                // One name at index 0 lets the handler read the library name for the confirmation
                // text.
                m_modelMock.m_arrGetItemNames.Add("Element");
                m_modelMock.ItemListIndex = 0;
                int iReloadSelectionListPrior = m_controller.m_ReloadSelectionList;
                int iRefreshWidgetsEnabledPrior = m_controller.m_RefreshWidgetsEnabled;
                // The mock answers Yes to the confirmation.
                m_showerMock.m_bYesNoResult = true;

                m_controller.DeleteEventHandler();

                Assert.IsTrue(m_modelMock.m_bRemoveSelectedItemCalled);
                Assert.AreEqual(iReloadSelectionListPrior + 1, m_controller.m_ReloadSelectionList);
                Assert.AreEqual(iRefreshWidgetsEnabledPrior + 1, m_controller.m_RefreshWidgetsEnabled);
                Assert.IsTrue(m_showerMock.m_bPopupYesNoMessageBoxCalled);
                // The mock's ShowWaitDialog runs the task at once, and that is how
                // RemoveSelectedItem gets called.
                Assert.AreEqual(1, m_showerMock.m_iShowWaitDialogCalled);
                Assert.AreEqual(0, m_showerMock.m_iPopupMessageBoxCalled);
            }

            /// <summary>
            /// Tests deleting when library is not completely removed.
            /// </summary>
            [TestAttribute]
            public void testDeleteEventHandler_NotCompete()
            {
                // False here makes the handler show the partial-removal message exactly once.
                m_modelMock.m_bIsLastRemoveComplete = false;
                m_modelMock.m_bIsItemSelectionListSelected = true;
                m_modelMock.m_arrGetItemNames.Add("Element");
                m_modelMock.ItemListIndex = 0;
                int iReloadSelectionListPrior = m_controller.m_ReloadSelectionList;
                int iRefreshWidgetsEnabledPrior = m_controller.m_RefreshWidgetsEnabled;
                m_showerMock.m_bYesNoResult = true;

                m_controller.DeleteEventHandler();

                Assert.IsTrue(m_modelMock.m_bRemoveSelectedItemCalled);
                Assert.AreEqual(iReloadSelectionListPrior + 1, m_controller.m_ReloadSelectionList);
                Assert.AreEqual(iRefreshWidgetsEnabledPrior + 1, m_controller.m_RefreshWidgetsEnabled);
                Assert.IsTrue(m_showerMock.m_bPopupYesNoMessageBoxCalled);
                Assert.AreEqual(1, m_showerMock.m_iShowWaitDialogCalled);
                Assert.AreEqual(1, m_showerMock.m_iPopupMessageBoxCalled);
            }

            /// <summary>
            /// Tests deleting an item.
            /// </summary>
            [TestAttribute]
            public void testDeleteEventHandler_NoItemSelected()
            {
                m_modelMock.m_bIsItemSelectionListSelected = false;
                m_modelMock.m_arrGetItemNames.Add("Element");
                m_modelMock.ItemListIndex = 0;
                int iReloadSelectionListPrior = m_controller.m_ReloadSelectionList;
                int iRefreshWidgetsEnabledPrior = m_controller.m_RefreshWidgetsEnabled;
                m_showerMock.m_bYesNoResult = true;

                m_controller.DeleteEventHandler();

                Assert.IsFalse(m_modelMock.m_bRemoveSelectedItemCalled);
                Assert.AreEqual(iReloadSelectionListPrior, m_controller.m_ReloadSelectionList);
                Assert.AreEqual(iRefreshWidgetsEnabledPrior, m_controller.m_RefreshWidgetsEnabled);
                Assert.IsFalse(m_showerMock.m_bPopupYesNoMessageBoxCalled);
                Assert.AreEqual(0, m_showerMock.m_iShowWaitDialogCalled);
                Assert.AreEqual(0, m_showerMock.m_iPopupMessageBoxCalled);
            }

            /// <summary>
            /// Tests deleting when no confirmation to delete provided.
            /// </summary>
            [TestAttribute]
            public void testDeleteEventHandler_NoResponseOnPopup()
            {
                m_modelMock.m_bIsItemSelectionListSelected = true;
                m_modelMock.m_arrGetItemNames.Add("Element");
                m_modelMock.ItemListIndex = 0;
                int iReloadSelectionListPrior = m_controller.m_ReloadSelectionList;
                int iRefreshWidgetsEnabledPrior = m_controller.m_RefreshWidgetsEnabled;
                // The answer to the confirmation is No, so nothing past the prompt runs.
                m_showerMock.m_bYesNoResult = false;

                m_controller.DeleteEventHandler();

                Assert.IsFalse(m_modelMock.m_bRemoveSelectedItemCalled);
                Assert.AreEqual(iReloadSelectionListPrior, m_controller.m_ReloadSelectionList);
                Assert.AreEqual(iRefreshWidgetsEnabledPrior, m_controller.m_RefreshWidgetsEnabled);
                Assert.IsTrue(m_showerMock.m_bPopupYesNoMessageBoxCalled);
                Assert.AreEqual(0, m_showerMock.m_iShowWaitDialogCalled);
                Assert.AreEqual(0, m_showerMock.m_iPopupMessageBoxCalled);
            }

            /// <summary>
            /// Tests deleting when library is throws an exception.
            /// </summary>
            [TestAttribute]
            public void testDeleteEventHandler_Error()
            {
                m_modelMock.m_bIsItemSelectionListSelected = true;
                m_modelMock.m_arrGetItemNames.Add("Element");
                m_modelMock.ItemListIndex = 0;
                int iReloadSelectionListPrior = m_controller.m_ReloadSelectionList;
                int iRefreshWidgetsEnabledPrior = m_controller.m_RefreshWidgetsEnabled;
                m_showerMock.m_bYesNoResult = true;

                // RemoveSelectedItem throws before setting its called flag, so the flag stays
                // false even though the task ran.
                m_modelMock.m_exRemoveSelectedItem = new Exception("gotcha");
                m_controller.DeleteEventHandler();

                Assert.IsFalse(m_modelMock.m_bRemoveSelectedItemCalled);
                // The list is still reloaded once after the error.
                Assert.AreEqual(iReloadSelectionListPrior + 1, m_controller.m_ReloadSelectionList);
                Assert.AreEqual(iRefreshWidgetsEnabledPrior + 1, m_controller.m_RefreshWidgetsEnabled);
                Assert.IsTrue(m_showerMock.m_bPopupYesNoMessageBoxCalled);
                Assert.AreSame(m_modelMock.m_exRemoveSelectedItem, m_showerMock.m_exPopupErrorMessageBox);
                Assert.AreEqual(1, m_showerMock.m_iShowWaitDialogCalled);
                Assert.AreEqual(0, m_showerMock.m_iPopupMessageBoxCalled);
            }
            #endregion // DeleteEventHandler Tests

            #region Test_ExportEventHandler
            /// <summary>
            /// Tests exporting; cancel.
            /// </summary>
            [TestAttribute]
            public void Test_ExportEventHandler_Cancelled()
            {
                // A null result from the export dialog is the cancel case.
                m_showerMock.m_exportFName = null;
                m_modelMock.m_bIsItemSelectionListSelected = true;
                m_modelMock.m_selectedLibraryName = "My Library";

                m_controller.ExportEventHandler();

                // The arguments passed to the dialog are checked even when the user cancels.
                Assert.AreEqual(m_modelMock.GetFileFilterString(false), m_showerMock.m_exportFileFilter);
                Assert.AreEqual("My Library", m_showerMock.m_exportDefaultFileName);
                Assert.AreEqual(0, m_showerMock.m_iShowWaitDialogCalled);
                Assert.IsNull(m_modelMock.m_writeLibraryName);
                Assert.IsNull(m_modelMock.m_writeLibraryFileName);
            }

            /// <summary>
            /// Tests exporting errors.
            /// </summary>
            [TestAttribute]
            public void Test_ExportEventHandler_Errors()
            {
                // bogusFileName has no CxF extension, so the plain WriteLibrary path is taken.
                m_showerMock.m_exportFName = "bogusFileName";
                m_modelMock.m_bIsItemSelectionListSelected = true;
                m_modelMock.m_selectedLibraryName = "My Library";
                Exception ex = new Exception("Kaboom");
                // WriteLibrary records its arguments before it throws, so they can be asserted
                // alongside the error.
                m_modelMock.m_WriteLibraryException = ex;

                m_controller.ExportEventHandler();

                Assert.AreEqual(m_modelMock.GetFileFilterString(false), m_showerMock.m_exportFileFilter);
                Assert.AreEqual("My Library", m_showerMock.m_exportDefaultFileName);
                Assert.AreEqual(1, m_showerMock.m_iShowWaitDialogCalled);
                Assert.AreEqual("My Library", m_modelMock.m_writeLibraryName);
                Assert.AreEqual("bogusFileName", m_modelMock.m_writeLibraryFileName);
                Assert.AreSame(ex, m_showerMock.m_exPopupErrorMessageBox);
            }

            /// <summary>
            /// Tests exporting.
            /// </summary>
            [TestAttribute]
            public void Test_ExportEventHandler()
            {
                m_showerMock.m_exportFName = "bogusFileName";
                m_modelMock.m_bIsItemSelectionListSelected = true;
                m_modelMock.m_selectedLibraryName = "My Library";

                m_controller.ExportEventHandler();

                Assert.AreEqual(m_modelMock.GetFileFilterString(false), m_showerMock.m_exportFileFilter);
                Assert.AreEqual("My Library", m_showerMock.m_exportDefaultFileName);
                Assert.AreEqual(1, m_showerMock.m_iShowWaitDialogCalled);
                Assert.AreEqual("My Library", m_modelMock.m_writeLibraryName);
                Assert.AreEqual("bogusFileName", m_modelMock.m_writeLibraryFileName);
            }
            #endregion // Test_ExportEventHandler

            #region Test_ImportEventHandler
            /// <summary>
            /// Test import; cancel.
            /// </summary>
            [TestAttribute]
            public void Test_ImportEventHandler_Cancelled()
            {
                // With a null file list from the import dialog, the loop is skipped and only the
                // dialog arguments are checked.
                m_showerMock.m_importFNames = null;

                m_controller.ImportEventHandler();

                Assert.AreEqual(m_modelMock.GetFileFilterString(true), m_showerMock.m_importFileFilter);
                Assert.AreEqual(m_modelMock.GetLibraryType(), m_showerMock.m_importLibraryType);
                Assert.AreEqual("ColorLibrary", m_showerMock.m_importDirectory);
            }

            /// <summary>
            /// Tests import when the import throws an exception.
            /// </summary>
            [TestAttribute]
            public void Test_ImportEventHandler_ImportThrows()
            {
                m_showerMock.m_importFNames = new string[] { "first file" };
                // Calling the Rhino mock outside ReplayAndVerify records an expected ImportFile
                // call with these exact arguments; LastCall.Throw makes that call throw.
                _targetLibraryImporterMock.ImportFile("first file", m_controller);
                LastCall.Throw(new Exception("Kaboom"));

                ReplayAndVerify(() =>
                {
                    m_controller.ImportEventHandler();
                });

                Assert.AreEqual(m_modelMock.GetFileFilterString(true), m_showerMock.m_importFileFilter);
                Assert.AreEqual(m_modelMock.GetLibraryType(), m_showerMock.m_importLibraryType);
                Assert.AreEqual("ColorLibrary", m_showerMock.m_importDirectory);
                // Import failures use the two-string error overload, so both of its fields are
                // set.
                Assert.IsNotNull(m_showerMock.PopupErrorMessageBox_strErrorText);
                Assert.IsNotNull(m_showerMock.PopupErrorMessageBox_strErrorDetail);
            }

            /// <summary>
            /// Tests import.
            /// </summary>
            [TestAttribute]
            public void Test_ImportEventHandler()
            {
                m_showerMock.m_importFNames = new string[] { "first file" };
                // The expected call raises no error here, so the error fields must stay null.
                _targetLibraryImporterMock.ImportFile("first file", m_controller);

                ReplayAndVerify(() =>
                {
                    m_controller.ImportEventHandler();
                });

                Assert.AreEqual(m_modelMock.GetFileFilterString(true), m_showerMock.m_importFileFilter);
                Assert.AreEqual(m_modelMock.GetLibraryType(), m_showerMock.m_importLibraryType);
                Assert.AreEqual("ColorLibrary", m_showerMock.m_importDirectory);
                Assert.IsNull(m_showerMock.PopupErrorMessageBox_strErrorText);
                Assert.IsNull(m_showerMock.PopupErrorMessageBox_strErrorDetail);
            }
            #endregion  // Test_ImportEventHandler

            #region LibraryUserControlMock
            /// <summary>
            /// Mock for the controlling object.
            /// </summary>
            public class LibraryUserControlMock : LibraryUserControl
            {
                /// <summary>
                /// Keeps the last list given to ReloadSelectionList; the index to select is
                /// ignored.
                /// </summary>
                public ArrayList m_arrayListSelectionList;
                public bool m_bImportEnabled;
                public bool m_bRenameEnabled;
                public bool m_bEditEnabled;
                public bool m_bDuplicateEnabled;
                public bool m_bCreateEnabled;
                public bool m_bDeleteEnabled;
                public bool m_bReportEnabled;
                public bool m_bExportEnabled;
                /// <summary>
                /// The visible flags start true, so a false value proves the controller hid that
                /// button.
                /// </summary>
                public bool m_bImportVisible = true;
                public bool m_bRenameVisible = true;
                public bool m_bEditVisible = true;
                public bool m_bDuplicateVisible = true;
                public bool m_bCreateVisible = true;
                public bool m_bDeleteVisible = true;
                public bool m_bReportVisible = true;
                public bool m_bExportVisible = true;

                public override void ReloadSelectionList(ArrayList list, int iIndexToSelect)
                {
                    m_arrayListSelectionList = list;
                }
                /// <summary>
                /// The setters only store the value, which lets the tests read back what the
                /// controller set.
                /// </summary>
                public override bool ImportEnabled { set { m_bImportEnabled = value; } }
                public override bool RenameEnabled { set { m_bRenameEnabled = value; } }
                public override bool EditEnabled { set { m_bEditEnabled = value; } }
                public override bool DuplicateEnabled { set { m_bDuplicateEnabled = value; } }
                public override bool CreateEnabled { set { m_bCreateEnabled = value; } }
                public override bool DeleteEnabled { set { m_bDeleteEnabled = value; } }
                public override bool ReportEnabled { set { m_bReportEnabled = value; } }
                public override bool ExportEnabled { set { m_bExportEnabled = value; } }
                public override bool ImportVisible { set { m_bImportVisible = value; } }
                public override bool RenameVisible { set { m_bRenameVisible = value; } }
                public override bool EditVisible { set { m_bEditVisible = value; } }
                public override bool DuplicateVisible { set { m_bDuplicateVisible = value; } }
                public override bool CreateVisible { set { m_bCreateVisible = value; } }
                public override bool DeleteVisible { set { m_bDeleteVisible = value; } }
                public override bool ReportVisible { set { m_bReportVisible = value; } }
                public override bool ExportVisible { set { m_bExportVisible = value; } }
            }
            #endregion // LibraryUserControlMock

            #region TargetLibraryModelMock
            /// <summary>
            /// Mock for the target library model.
            /// </summary>
            public class TargetLibraryModelMock : TargetLibraryModel
            {
                /// <summary>
                /// The public fields are canned answers or call recorders; each override returns or
                /// stores one of them.
                /// </summary>
                public bool m_bIsLastRemoveComplete;
                public bool m_bIsItemSelectionListSelected;
                public int m_iReloadItemNamesCalled;
                /// <summary>
                /// Defaults to true, so selection tests see Delete enabled unless they change it.
                /// </summary>
                public bool m_bCanRemoveSelectedItem = true;
                public bool m_bRemoveSelectedItemCalled;
                public Exception m_exRemoveSelectedItem;
                public string m_strCreateTargetLibraryName;
                public Exception m_exCreateTargetLibrary;
                public string m_selectedLibraryName;
                public string m_writeLibraryName;
                public string m_writeLibraryFileName;
                public Exception m_WriteLibraryException;
                public ArrayList m_arrGetItemNames = new ArrayList();
                public string IsItemInLibrary_name;
                public bool IsItemInLibrary_Return = false;
                /// <summary>
                /// Defaults to false, so a test that wants Export enabled must set it.
                /// </summary>
                public bool CanExportSelectedItem_Return = false;

                public override bool IsLastRemoveComplete()
                {
                    return m_bIsLastRemoveComplete;
                }

                public override bool IsItemSelectionListSelected { get { return m_bIsItemSelectionListSelected; } }

                public override bool CanRemoveSelectedItem()
                {
                    return m_bCanRemoveSelectedItem;
                }

                /// <summary>
                /// Counts the call instead of reloading; testConstructor relies on this count.
                /// </summary>
                public override void ReloadItemNames()
                {
                    m_iReloadItemNamesCalled++;
                }

                public override void RemoveSelectedItem()
                {
                    // The configured exception is thrown before the call is marked, so a failing
                    // removal leaves m_bRemoveSelectedItemCalled false.
                    if (m_exRemoveSelectedItem != null)
                    {
                        throw m_exRemoveSelectedItem;
                    }

                    m_bRemoveSelectedItemCalled = true;
                }

                public override ArrayList GetItemNames()
                {
                    return m_arrGetItemNames;
                }

                public override void CreateTargetLibrary(string strLibraryName)
                {
                    // The configured exception is thrown before the name is recorded, so a failing
                    // create leaves m_strCreateTargetLibraryName null.
                    if (m_exCreateTargetLibrary != null)
                    {
                        throw m_exCreateTargetLibrary;
                    }

                    m_strCreateTargetLibraryName = strLibraryName;
                }

                public override string GetSelectedLibraryName()
                {
                    return m_selectedLibraryName;
                }

                /// <summary>
                /// The arguments are stored before the configured exception is thrown.
                /// </summary>
                public override void WriteLibrary(string libraryName, string fileName)
                {
                    m_writeLibraryName = libraryName;
                    m_writeLibraryFileName = fileName;
                    if (m_WriteLibraryException != null)
                    {
                        throw m_WriteLibraryException;
                    }
                }

                public override bool IsItemInLibrary(string name)
                {
                    // Records the name that was asked about and returns a preset answer.
                    IsItemInLibrary_name = name;
                    return IsItemInLibrary_Return;
                }

                public override bool CanExportSelectedItem{ get { return CanExportSelectedItem_Return; } }

                /// <summary>
                /// Returns the same filter for import and export, whatever the flag: three
                /// description and pattern pairs separated by pipes, in the Windows Forms
                /// file-dialog filter format.
                /// </summary>
                public override string GetFileFilterString(bool bForImport)
                {
                    return "Target Tolerance Library files (*.ttl)|*.ttl|Mif Files (*.mif)|*.mif|CxF and CxF2 Files (*.cxf)|*.cxf";
                }
            }
            #endregion // TargetLibraryModelMock

            #region ShowerMock
            /// <summary>
            /// Mock for the shower.
            /// </summary>
            public class ShowerMock : ShowerWaitDialog
            {
                /// <summary>
                /// Call counters and captured arguments; the dialog methods return preset values
                /// instead of showing anything.
                /// </summary>
                public int m_iShowWaitDialogCalled;
                public bool m_bPopupDialogAndBlockCalled;
                public Form m_poppedUpForm;
                public string m_changeName;
                public bool m_bYesNoResult;
                public bool m_bPopupYesNoMessageBoxCalled;
                public Exception m_exPopupErrorMessageBox;
                public string PopupErrorMessageBox_strErrorText;
                public string PopupErrorMessageBox_strErrorDetail;
                public int m_iPopupMessageBoxCalled;
                public string m_exportFName;
                public string m_exportFileFilter;
                public string m_exportDefaultFileName;
                public string[] m_importFNames;
                public string m_importFileFilter;
                public string m_importLibraryType;
                public string m_importDirectory;

                /// <summary>
                /// The null is cast to Form to pick the base constructor overload that takes a
                /// Form.
                /// </summary>
                public ShowerMock() : base((Form)null) { }

                /// <summary>
                /// Runs the task straight away on the calling thread, so any exception it throws
                /// reaches the controller's catch blocks.
                /// </summary>
                public override void ShowWaitDialog(ILongTask longTask, object obj, string strTitle)
                {
                    m_iShowWaitDialogCalled++;
                    longTask.DoTask(obj);
                }

                public override DialogResult PopupDialogAndBlock(Form form)
                {
                    // For a change-name form, the preset m_changeName is written into its name
                    // control; every form is answered with OK.
                    if (form is FrmChangeName)
                    {
                        ((FrmChangeName)form).NameUserControl.ItemName = m_changeName;
                    }

                    m_bPopupDialogAndBlockCalled = true;
                    m_poppedUpForm = form;
                    return DialogResult.OK;
                }

                public override bool PopupYesNoMessageBox(string message, string title)
                {
                    m_bPopupYesNoMessageBoxCalled = true;
                    return m_bYesNoResult;
                }

                public override void PopupErrorMessageBox(Exception ex)
                {
                    m_exPopupErrorMessageBox = ex;
                }

                public override void PopupErrorMessageBox(string strErrorText, string strErrorDetail)
                {
                    PopupErrorMessageBox_strErrorText = strErrorText;
                    PopupErrorMessageBox_strErrorDetail = strErrorDetail;
                }

                /// <summary>
                /// Only counts calls; the message text is not kept.
                /// </summary>
                public override void PopupMessageBox(string message)
                {
                    m_iPopupMessageBoxCalled++;
                }

                /// <summary>
                /// Stores the filter and the default name, then returns the preset file name; null
                /// gives the cancel case.
                /// </summary>
                public override string PopupExportFileDialogWithDefaultFileName(string fileFilter, string strDefaultFileName)
                {
                    m_exportFileFilter = fileFilter;
                    m_exportDefaultFileName = strDefaultFileName;
                    return m_exportFName;
                }

                /// <summary>
                /// Stores all three arguments for the import assertions, then returns the preset
                /// file list; null gives the cancel case.
                /// </summary>
                public override string[] PopupImportFilesDialog(string fileFilter, string libraryType, string importDirectory)
                {
                    m_importFileFilter = fileFilter;
                    m_importLibraryType = libraryType;
                    m_importDirectory = importDirectory;
                    return m_importFNames;
                }
            }
            #endregion // ShowerMock

            #region TargetLibraryControllerMock
            /// <summary>
            /// Mock for the controller class of the library.
            /// </summary>
            public class TargetLibraryControllerMock : TargetLibraryController
            {
                /// <summary>
                /// Keeps the last control that was passed to validation.
                /// </summary>
                public INameUserControl m_nameCheckedUserControl;
                public string m_strNewName;
                public int m_RefreshWidgetsEnabled;
                public int m_ReloadSelectionList;
                /// <summary>
                /// Defaults to true, so name validation succeeds unless a test sets it to false.
                /// </summary>
                public bool m_bGetGoodItemNameInformationVal = true;

                public TargetLibraryControllerMock(ILibraryUserControl userControl, TargetLibraryModel model, ShowerWaitDialog shower, HelpEvent helpEvent, UIFactory uiFactory, ITargetLibraryImporter targetLibraryImporter, ATS2IniFile ats2INIFile, InstrumentOptions instrumentOptions)
                    : base(userControl, model, shower, helpEvent, uiFactory, targetLibraryImporter, ats2INIFile, instrumentOptions)
                {
                }

                /// <summary>
                /// Replaces the real validation: writes m_strNewName into the control when it is
                /// set, then returns the preset answer.
                /// </summary>
                protected override bool GetGoodItemNameInformation(INameUserControl nameControl)
                {
                    m_nameCheckedUserControl = nameControl;
                    if (m_strNewName != null)
                    {
                        nameControl.ItemName = m_strNewName;
                    }
                    return m_bGetGoodItemNameInformationVal;
                }

                /// <summary>
                /// Counts the call and then calls the base, so the real enable logic still runs and
                /// the widget assertions stay meaningful.
                /// </summary>
                protected override void RefreshWidgetsEnabled()
                {
                    m_RefreshWidgetsEnabled++;
                    base.RefreshWidgetsEnabled();
                }

                /// <summary>
                /// Counts the call and then calls the base, so the real reload still reaches the
                /// model and the user control.
                /// </summary>
                public override void ReloadSelectionList()
                {
                    m_ReloadSelectionList++;
                    base.ReloadSelectionList();
                }
            }
            #endregion // TargetLibraryControllerMock

            #region HelpEventMock
            /// <summary>
            /// Mock for the <see cref="HelpEvent"/> class.
            /// </summary>
            public class HelpEventMock : HelpEvent
            {
                /// <summary>
                /// Constructs a <see cref="HelpEventMock"/>.
                /// </summary>
                public HelpEventMock()
                {
                }
            }
            #endregion // HelpEventMock

            #region ValidPrintContrastMock Class
            /// <summary>
            /// This is used for testing getting the valid print contrasts of a profile.
            /// </summary>
            [Serializable]
            private class ValidPrintContrastMock : IValidPrintContrast
            {
                /// <summary>
                /// Whether the tint is valid.
                /// </summary>
                /// <param name="iTint">The tint to check.</param>
                /// <returns>true if 75, false if not.</returns>
                public bool IsValidPrintContrast(int iTint)
                {
                    // Accepts only a tint of exactly 75; every other value is invalid.
                    return (iTint == 75);
                }
            }
            #endregion // ValidPrintContrastMock Class
        }
        #endregion // TargetLibraryControllerTest Class
    }
}
