using System;
using System.Collections;
using System.Collections.Generic;
using ATSIICore;
using ATSIICore.ColorLibrary;
using ATSIICore.DefaultSettings;
using ATSIICore.Inks;
using ATSIICore.Library.Model;
using ATSIICore.Targets;
using ATSIICore.TargetTolerance;
using AlraLio.Localization;
using AlraLio.Utility.CxF2;
using AlraLio.Utility;
using AlraLio.Utility.Rhino;
using ColorBar;
using AlraLio.ColorEnumerations;
using AlraLio.ColorEnumerations.ColorStructs;
using NUnit.Framework;
using Rhino.Mocks;
using ATSIICore.Data;

namespace TargetLibrary.Data
{
	/// <summary>
	/// Encapsulates a model for target libraries
	/// </summary>
	public class TargetLibraryModel : LibraryModel, ILibraryImportSupportModel
	{
        private readonly ColorDataSource m_colorDataSource;
        private readonly ITargetDataSource _targetDataSource;
        private readonly ITargetSerializer<Target[]> _targetsSerializer;
        private readonly IConfigurationSettings m_configurationSettings;
        private readonly ICxfPaletteBuilder m_cxfPaletteBuilder;
        private readonly TargetImportLogic _targetImportLogic;
        private ArrayList m_alItems;
        private bool m_bLastRemoveComplete;

        /// <summary>
		/// Initializes a new instance of the <see cref="TargetLibraryModel"/> class.
		/// </summary>
		public TargetLibraryModel(ColorDataSourceFactory factory, 
            ITargetDataSource targetDataSource,
			EIllumObs illumObs, 
			EDensityStatus densityStatus,
			ITargetSerializer<Target[]> targetsSerializer,
			IConfigurationSettings configurationSettings,
			ICxfPaletteBuilder cxfPaletteBuilder,
            TargetImportLogic targetImportLogic,
			EApplicationType applicationType)
		{
			// The color data source is made once per model, from the illuminant/observer, density
			// status and application type given here. Changing them later needs a new model.
			m_colorDataSource = factory.CreateTemplateColorDataSource(illumObs, densityStatus, applicationType);
		    _targetDataSource = targetDataSource;
			_targetsSerializer = targetsSerializer;
			m_configurationSettings = configurationSettings;
			m_cxfPaletteBuilder = cxfPaletteBuilder;
			_targetImportLogic = targetImportLogic;
            // This starts empty so that GetItemNames returns an empty list rather than null before
            // the first reload.
            m_alItems = new ArrayList();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TargetLibraryModel"/> class.
		/// </summary>
		protected TargetLibraryModel()
		{// partially for testing
		}

		/// <summary>
		/// Creates the target library.
		/// </summary>
		public virtual void CreateTargetLibrary(string strLibraryName)
		{
			// Only null is rejected here. Empty or duplicate names are passed on to AddColorGroup
			// as they are.
			if (strLibraryName == null)
			{
				throw new ArgumentNullException("strLibraryName");
			}
			m_colorDataSource.AddColorGroup(strLibraryName);
		}

		/// <summary>
		/// Renames the library item.
		/// </summary>
		/// <param name="strCurrentName">The current name of the library.</param>
		/// <param name="strNewName">The new name of the library.</param>
		public override void RenameLibraryItem(string strCurrentName, string strNewName)
		{
			m_colorDataSource.RenameColorGroup(strCurrentName, strNewName);
		}

		/// <summary>
		/// Gets the file filter string.
		/// </summary>
		public override string GetFileFilterString(bool bForImport)
		{
			ResourceBundle resourceBundleTargetLibrary = ResourceBundleTargetLibrary.GetResourceBundleTargetLibrary();

			// The .ttl entry always comes first. The filter is "label|pattern" pairs joined by
			// "|", so each addition has to add both halves. For example, an export gives "Target
			// Tolerance Library files (*.ttl)|*.ttl|CxF2 Files (*.cxf)|*.cxf".
			string strFileFilter = resourceBundleTargetLibrary.GetString("Target Tolerance Library files") + " (*.ttl)|*.ttl";

			// MIF appears only for import, and only when configuration enables it. For export the
			// settings are never consulted, which is why the export test records no IsMIFEnabled
			// expectation.
			if (bForImport && m_configurationSettings.IsMIFEnabled())
			{
				strFileFilter += "|" + resourceBundleTargetLibrary.GetString("Mif Files") + string.Format(" (*{0})|*{0}", MifLibraryImportLogic.MIF_EXTENSION);
			}

            // The import and export filters share the .cxf extension but carry different labels:
            // import accepts CxF and CxF2, while export advertises CxF2 only.
            string cxfFilesLabel = bForImport ? resourceBundleTargetLibrary.GetString("CxF and CxF2 Files") : resourceBundleTargetLibrary.GetString("CxF2 Files");
            
            strFileFilter += "|" + cxfFilesLabel + string.Format(" (*{0})|*{0}", CxfLibraryImportLogic.CXF_EXTENSION);

            return strFileFilter;
		}

		/// <summary>
		/// Gets the item names.
		/// </summary>
		public override ArrayList GetItemNames()
		{
			// This returns the cached list itself rather than a copy, and it stays empty until
			// ReloadItemNames is called. Callers that modify it change the model's list.
			return m_alItems;
		}

        public override void ReloadItemNames()
        {
            // This replaces the cache with the data source's list object. TestReloadItemNames
            // asserts that it is the same instance, so later changes to that source list show
            // through here.
            m_alItems = m_colorDataSource.ListColorGroupNames();
        }

		/// <summary>
		/// Gets the type of the library.
		/// </summary>
		public override string GetLibraryType()
		{
			return ResourceBundleTargetLibrary.GetResourceBundleTargetLibrary().GetString("TargetLibrary.Name");
		}

		/// <summary>
		/// Removes the library.
		/// </summary>
		/// <param name="name">The name.</param>
		public override void RemoveLibraryItem(string name)
		{
			//Delete each target type as many ata target tolerance may be saved with any one target library
			RemoveTargetTypes(name, EPatchType.SPOT_TINT_C);
			RemoveTargetTypes(name, EPatchType.SPOT_TINT_M);
			RemoveTargetTypes(name, EPatchType.SPOT_TINT_Y);
			RemoveTargetTypes(name, EPatchType.SPOT_TINT_K);
			RemoveTargetTypes(name, EPatchType.SPOT);
			RemoveTargetTypes(name, EPatchType.SPOT_TINT_UV);

			// The group check runs after every target type has been cleared, so targets removed
			// above count towards whether the group can go. If the check fails, the targets
			// already deleted stay deleted.
			if (m_colorDataSource.CanDeleteColorGroup(name))
			{
				m_colorDataSource.DeleteColorGroup(name);
				m_bLastRemoveComplete = true;
			}
			else
			{
				// A refused group delete sets the flag back to false, so the flag always reflects
				// the most recent call and never an earlier success.
				m_bLastRemoveComplete = false;
			}
		}

		/// <summary>
		/// This function returns a boolean value specifying whether the last remove was successfully completed
		/// The inteded purpose of this function is that if the last remove did not complete, because all the targets were not deleted
		/// An attempt will be made to remove the library again.  This function will tell the application whether to show a message 
		/// explaining that that an inability to remove the library was the cause for the library not being removed
		/// </summary>
		/// <returns>true if the last remove was completed, and false if not.</returns>
		public virtual bool IsLastRemoveComplete()
		{
			return m_bLastRemoveComplete;
		}

		/// <summary>
		/// Remove targets
		/// </summary>
		/// <param name="strGroupName">Group name of targets to be deleted</param>
		/// <param name="patchType">Patch type of targets to be deleted</param>
		private void RemoveTargetTypes(String strGroupName, EPatchType patchType)
		{
			//Loop through all names of that target type and if possible delete
			ArrayList targetNames = m_colorDataSource.ListTargetColorNames(strGroupName, patchType);  
			// Each name is deleted only when CanDeleteColor agrees; the rest are left in place,
			// and that can later block deletion of the group itself.
			for (int i = 0; i < targetNames.Count; i++)
			{
				String strColorName = (string)targetNames[i];
				if (m_colorDataSource.CanDeleteColor(strGroupName, strColorName))
				{
					m_colorDataSource.DeleteColor(strGroupName, strColorName);
				}
			}
		}

		/// <summary>
		/// Determines whether [can remove library] [the specified STR name].
		/// </summary>
		/// <param name="strName">Name of the STR.</param>
		/// <returns>
		/// 	<c>true</c> if [can remove library] [the specified STR name]; otherwise, <c>false</c>.
		/// </returns>
		public override bool CanRemoveLibraryItem(string strName)
		{
			// This always allows removal. Whether the group really goes is decided in
			// RemoveLibraryItem and reported through IsLastRemoveComplete.
			return true;
		}

		/// <summary>
		/// Gets the name of the selected library.
		/// </summary>
		public virtual string GetSelectedLibraryName()
		{
			// ItemListIndex must be a valid index into the list from the last reload. An index out
			// of range, or a list never loaded, makes ArrayList throw ArgumentOutOfRangeException.
			return (string)m_alItems[ItemListIndex];
		}

		/// <summary>
		/// Writes the library.
		/// </summary>
		/// <param name="libraryName">Name of the library.</param>
		/// <param name="fileName">Name of the file.</param>
		public virtual void WriteLibrary(string libraryName, string fileName)
		{
			// Every target goes to the tolerance file unfiltered, so this format round-trips all
			// target types.
			Target[] libraryTargets = GetLibraryTargetsToWrite(libraryName, false);
			_targetsSerializer.Serialize(libraryTargets, fileName);
		}

		public virtual void WriteCxfLibrary(string libraryName, string fileName)
		{
			// Unlike WriteLibrary, CxF export filters out unsupported target types. An empty
			// library, or one where every target is filtered out, still writes a palette with zero
			// samples.
			Target[] libraryTargets = GetLibraryTargetsToWrite(libraryName, true);
			CxfPalette cxfPalette = GetLibraryAsCxfPalette(libraryName, libraryTargets);
			m_cxfPaletteBuilder.Write(cxfPalette, fileName);

		}

		static private CxfPalette GetLibraryAsCxfPalette(string libraryName, Target[] libraryTargets)
		{
			// There is one sample per target, at the same index, so the palette keeps the order of
			// the filtered target list.
			CxfSample[] samples = new CxfSample[libraryTargets.Length];
			for (int i = 0; i < libraryTargets.Length; ++i)
			{
				TargetColor targetColor = libraryTargets[i].TargetColor;
				ColorData colorData = targetColor.ColorData;
				// Reflectances take priority over Lab. A color that has both is exported as
				// reflectance only, which the tests show through HasLabValues being false.
				if (colorData.IsReflsAvailable())
				{
					samples[i] = new CxfSample(targetColor.ColorName, colorData.GetRefls());
				}
				else if (colorData.IsLabAvailable())
				{
					CIELABCOORD lab = colorData.GetLab();
					samples[i] = new CxfSample(targetColor.ColorName, lab.L, lab.a, lab.b);
				}
				else
				{
					// A single color with neither reflectances nor Lab aborts the whole export
					// before anything is written, so no partial palette file is produced.
					throw new ApplicationException("Template colors have to have either reflectances or Lab values specified.");
				}
			}
			return new CxfPalette(libraryName, samples);
		}

		/// <summary>
		/// With checkSupportedTypes false (tolerance file export), every stored target is written.
		/// With true (CxF export), only targets accepted by IsTargetTypeSupported are kept. Names
		/// come back in data source order and each is loaded one at a time, so a library of N names
		/// makes N LoadTarget calls.
		/// </summary>
		private Target[] GetLibraryTargetsToWrite(string libraryName, bool checkSupportedTypes)
		{
			IList targetNamesList = _targetDataSource.ListTargetNames(libraryName);
			List<Target> libraryTargets = new List<Target>();
			foreach (string targetName in targetNamesList)
			{
				Target libraryTarget = _targetDataSource.LoadTarget(targetName, libraryName);
				// Short-circuit: when no support check is asked for, IsTargetTypeSupported is
				// never called. The tests depend on this, because they record no such expectation
				// when checkSupportedTypes is false.
				if (!checkSupportedTypes || _targetImportLogic.IsTargetTypeSupported(libraryTarget))
						libraryTargets.Add(libraryTarget);
			}
			return libraryTargets.ToArray();
		}

		/// <summary>
		/// Store target
		/// </summary>
		/// <param name="target">The target to store.</param>
		public virtual void StoreTarget(Target target)
		{
			_targetDataSource.StoreTarget(target);
		}

		/// <summary>
		/// Gets a value indicating whether this instance can export selected item.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if this instance can export selected item; otherwise, <c>false</c>.
		/// </value>
		public virtual bool CanExportSelectedItem
		{
			get
			{
				// This depends on GetSelectedLibraryName, so it needs loaded items and a valid
				// selection. It asks the data source every time it is read, with no caching.
				string strSelectedItem = GetSelectedLibraryName();
				return _targetDataSource.ListTargetNames(strSelectedItem).Count > 0;
			}
		}

		public virtual bool IsInvalidColorName(string name)
		{
            // A name counts as invalid exactly when TargetColorNamer rejects it.
            return ! TargetColorNamer.IsValidColorName(name);
		}

		[TestFixture]
		public class TargetLibraryModelTest : MockTestClass
		{
		    #region Fields (9) 

		    private ColorDataSourceMock m_colorDataSourceMock;
		    private ITargetDataSource _targetDataSourceMock;
		    private ITargetSerializer<Target[]> _targetsSerializerMock;
		    private IConfigurationSettings _configurationSettingsMock;
		    private ICxfPaletteBuilder _cxfPaletteBuilderMock;
		    private TargetLibraryModel m_model;
		    private Target _targetMock1;
		    private Target _targetMock2;
		    private TargetImportLogic _targetImportLogicMock;

		    #endregion Fields 

		    #region Delegates and Events (2) 

		    // Delegates (2) 

		    private delegate void SerializeTargetsDelegate(Target[] objectToSerialize, string fileName);
		    private delegate void WriteDelegate(CxfPalette cxfPalette, string fileName);

		    #endregion Delegates and Events 

		    #region Methods (32) 

		    #region Constructors

		    /// <summary>
		    /// Initializes a new instance of the <see cref="TargetLibraryModelTest"/> class.
		    /// </summary>
		    public TargetLibraryModelTest()
		    {
		    }

		    #endregion Constructors

		    /// <summary>
		    /// Sets up tests in this class.
		    /// </summary>
		    protected override void SetupImpl()
		    {
		        m_colorDataSourceMock = new ColorDataSourceMock();
		        _targetDataSourceMock = Mocks.CreateMock<ITargetDataSource>();
		        _targetsSerializerMock = Mocks.CreateMock<ITargetSerializer<Target[]>>();
		        _configurationSettingsMock = Mocks.CreateMock<IConfigurationSettings>();
		        _cxfPaletteBuilderMock = Mocks.CreateMock<ICxfPaletteBuilder>();
		        _targetImportLogicMock = Mocks.CreateMock<TargetImportLogic>();

		        m_model = new TargetLibraryModel(new ColorDataSourceFactoryMock(m_colorDataSourceMock),
		                                         _targetDataSourceMock,
		                                         EIllumObs.D50_2,
		                                         EDensityStatus.STATUS_E,
		                                         _targetsSerializerMock,
		                                         _configurationSettingsMock,
		                                         _cxfPaletteBuilderMock,
		                                         _targetImportLogicMock,
		                                         EApplicationType.ATScan);
		        // The mock's list starts empty here. Tests that later add names to
		        // m_arrColorGroupNames see them through the model, because the same ArrayList
		        // instance is shared.
		        m_model.ReloadItemNames();

		        _targetMock1 = Mocks.CreateMock<Target>();
		        _targetMock2 = Mocks.CreateMock<Target>();
		    }

		    #region Test methods

		    /// <summary>
		    /// Tests the constructor.
		    /// </summary>
		    [Test]
		    public void TestConstructor()
		    {
		        // Execution ..
		        m_model = new TargetLibraryModel(new ColorDataSourceFactoryMock(m_colorDataSourceMock), _targetDataSourceMock, EIllumObs.D50_2, EDensityStatus.STATUS_E, _targetsSerializerMock, _configurationSettingsMock, _cxfPaletteBuilderMock, _targetImportLogicMock, EApplicationType.ATScan);

		        // Check obj state between normal methods...
		        Assert.IsNotNull(m_model.m_colorDataSource);
		        Assert.IsNotNull(m_model.m_alItems);

		        Assert.AreEqual(0, m_model.m_alItems.Count);
		    }

		    /// <summary>
		    /// Tests the get library type.
		    /// </summary>
		    [Test]
		    public void TestGetLibraryType()
		    {
		        Assert.AreEqual("Target Library", m_model.GetLibraryType());
		    }

		    /// <summary>
		    /// Tests the get file filter string export.
		    /// </summary>
		    [Test]
		    public void TestGetFileFilterStringExport()
		    {
		        Assert.AreEqual("Target Tolerance Library files (*.ttl)|*.ttl|CxF2 Files (*.cxf)|*.cxf",
		                        m_model.GetFileFilterString(false));
		    }

		    /// <summary>
		    /// Tests the get file filter string import.
		    /// </summary>
		    [Test]
		    public void TestGetFileFilterStringImportMIFDisabled()
		    {
		        Expect.Call(_configurationSettingsMock.IsMIFEnabled()).Return(false);

		        ReplayAndVerify(delegate
		                            {
		                                Assert.AreEqual(
		                                    "Target Tolerance Library files (*.ttl)|*.ttl|CxF and CxF2 Files (*.cxf)|*.cxf",
		                                    m_model.GetFileFilterString(true));
		                            });
		    }

		    /// <summary>
		    /// Tests the get file filter string import mif enabled.
		    /// </summary>
		    [Test]
		    public void TestGetFileFilterStringImportMIFEnabled()
		    {
		        Expect.Call(_configurationSettingsMock.IsMIFEnabled()).Return(true);

		        ReplayAndVerify(delegate
		                            {
		                                Assert.AreEqual(
		                                    "Target Tolerance Library files (*.ttl)|*.ttl|Mif Files (*.mif)|*.mif|CxF and CxF2 Files (*.cxf)|*.cxf",
		                                    m_model.GetFileFilterString(true));
		                            }
		            );
		    }

		    /// <summary>
		    /// Tests the remove library can remove.
		    /// </summary>
		    [Test]
		    public void TestRemoveLibraryItemCanRemove()
		    {
		        m_colorDataSourceMock.m_bCanDeleteColorGroup = true;

		        m_model.RemoveLibraryItem("removedName");

		        Assert.AreEqual("removedName", m_colorDataSourceMock.m_strDeleteColorGroup);

		        AssertRemoveTargets("removedName");

		        Assert.IsTrue(m_model.IsLastRemoveComplete());
		    }

		    /// <summary>
		    /// Asserts the remove targets.
		    /// </summary>
		    /// <param name="strLibName">Name of the STR lib.</param>
		    private void AssertRemoveTargets(string strLibName)
		    {
		        // One ListTargetColorNames call per patch type, six in all, recorded in the order
		        // RemoveLibraryItem issues them.
		        Assert.AreEqual(6, m_colorDataSourceMock.m_alListTargetColorNamesPatchTypes.Count);
		        Assert.AreEqual(EPatchType.SPOT_TINT_C, m_colorDataSourceMock.m_alListTargetColorNamesPatchTypes[0]);
		        Assert.AreEqual(EPatchType.SPOT_TINT_M, m_colorDataSourceMock.m_alListTargetColorNamesPatchTypes[1]);
		        Assert.AreEqual(EPatchType.SPOT_TINT_Y, m_colorDataSourceMock.m_alListTargetColorNamesPatchTypes[2]);
		        Assert.AreEqual(EPatchType.SPOT_TINT_K, m_colorDataSourceMock.m_alListTargetColorNamesPatchTypes[3]);
		        Assert.AreEqual(EPatchType.SPOT, m_colorDataSourceMock.m_alListTargetColorNamesPatchTypes[4]);
		        Assert.AreEqual(EPatchType.SPOT_TINT_UV, m_colorDataSourceMock.m_alListTargetColorNamesPatchTypes[5]);

		        // The mock returns "Red" for each of the six types, and its CanDeleteColor
		        // alternates false, true, false, true and so on. That gives exactly 3 deletions
		        // out of 6, which shows a refused color is skipped rather than deleted.
		        Assert.AreEqual(3, m_colorDataSourceMock.m_DeleteColor.Count);
		        Assert.AreEqual(new ColorKey("Red", strLibName), m_colorDataSourceMock.m_DeleteColor[0]);
		        Assert.AreEqual(new ColorKey("Red", strLibName), m_colorDataSourceMock.m_DeleteColor[1]);
		        Assert.AreEqual(new ColorKey("Red", strLibName), m_colorDataSourceMock.m_DeleteColor[2]);
		    }

		    /// <summary>
		    /// Tests the remove library cannot remove.
		    /// </summary>
		    [Test]
		    public void TestRemoveLibraryItemCannotRemove()
		    {
		        m_colorDataSourceMock.m_bCanDeleteColorGroup = false;

		        m_model.RemoveLibraryItem("removedName");

		        AssertRemoveTargets("removedName");

		        Assert.IsNull(m_colorDataSourceMock.m_strDeleteColorGroup);
		        Assert.IsFalse(m_model.IsLastRemoveComplete());
		    }

		    /// <summary>
		    /// Tests the get item names.
		    /// </summary>
		    [Test]
		    public void TestGetItemNames()
		    {
		        ArrayList alNames = m_model.GetItemNames();
		        Assert.AreSame(alNames, m_model.m_alItems);
		    }

		    /// <summary>
		    /// Tests the reload item names.
		    /// </summary>
		    [Test]
		    public void TestReloadItemNames()
		    {
		        m_model.ReloadItemNames();

		        Assert.AreSame(m_colorDataSourceMock.m_arrColorGroupNames, m_model.m_alItems);
		    }

		    /// <summary>
		    /// Tests the rename library item.
		    /// </summary>
		    [Test]
		    public void TestRenameLibraryItem()
		    {
		        string strCurrentName = "blah";
		        string strNewName = "notBlah";

		        m_model.RenameLibraryItem(strCurrentName, strNewName);

		        Assert.AreEqual(strCurrentName, m_colorDataSourceMock.m_strRenameColorGroupCurrent);
		        Assert.AreEqual(strNewName, m_colorDataSourceMock.m_strRenameColorGroupNew);
		    }


		    /// <summary>
		    /// Tests the create target library null.
		    /// </summary>
		    [Test]
		    [ExpectedException(typeof (ArgumentNullException))]
		    public void TestCreateTargetLibraryNull()
		    {
		        m_model.CreateTargetLibrary(null);
		    }

		    /// <summary>
		    /// Tests the create target library.
		    /// </summary>
		    [Test]
		    public void TestCreateTargetLibrary()
		    {
		        string strGroupName = "hello";

		        m_model.CreateTargetLibrary(strGroupName);

		        Assert.AreEqual(strGroupName, m_colorDataSourceMock.m_strAddColorGroup);
		    }

		    /// <summary>
		    /// Tests the write library.
		    /// </summary>
		    [Test]
		    public void TestWriteLibrary()
		    {
		        SetUpGetLibraryTargetsToWrite("Some Lib", true, true, false);

		        _targetsSerializerMock.Serialize(null, null);
		        LastCall.IgnoreArguments().Do(
		            new SerializeTargetsDelegate(
		                delegate(Target[] paramTargets, string paramFileName)
		                    {
		                        Assert.AreEqual(2, paramTargets.Length);
		                        Assert.AreSame(_targetMock1, paramTargets[0]);
		                        Assert.AreSame(_targetMock2, paramTargets[1]);
		                        Assert.AreSame("some file name", paramFileName);
		                    }));

		        ReplayAndVerify(delegate { m_model.WriteLibrary("Some Lib", "some file name"); });
		    }

		    /// <summary>
		    /// Tests the store target.
		    /// </summary>
		    [Test]
		    public void TestStoreTarget()
		    {
		        _targetDataSourceMock.StoreTarget(_targetMock1);

		        ReplayAndVerify(delegate { m_model.StoreTarget(_targetMock1); });
		    }

		    /// <summary>
		    /// Tests the can export selected item empty library.
		    /// </summary>
		    [Test]
		    public void TestCanExportSelectedItemEmptyLibrary()
		    {
		        m_colorDataSourceMock.m_arrColorGroupNames.Add("Library 1");
		        m_colorDataSourceMock.m_arrColorGroupNames.Add("Library 2");
		        // Index 0 selects "Library 1". The empty target list returned for it is what makes
		        // export unavailable.
		        m_model.ItemListIndex = 0;

		        Expect.Call(_targetDataSourceMock.ListTargetNames("Library 1")).Return(new ArrayList());

		        ReplayAndVerify(delegate { Assert.IsFalse(m_model.CanExportSelectedItem); });
		    }

		    /// <summary>
		    /// Tests the can export selected item.
		    /// </summary>
		    [Test]
		    public void TestCanExportSelectedItem()
		    {
		        m_colorDataSourceMock.m_arrColorGroupNames.Add("Library 1");
		        m_colorDataSourceMock.m_arrColorGroupNames.Add("Library 2");
		        m_model.ItemListIndex = 1;

		        ArrayList targetNames = new ArrayList();
		        targetNames.Add("Target 1");
		        Expect.Call(_targetDataSourceMock.ListTargetNames("Library 2")).Return(targetNames);

		        ReplayAndVerify(delegate { Assert.IsTrue(m_model.CanExportSelectedItem); });
		    }

		    [Test]
		    public void TestWriteLibraryCxf1ValidTarget()
		    {
		        // The first target is reported unsupported and the second supported, so only the
		        // second appears in the palette. Because of that, no color expectations are
		        // recorded for the first target.
		        SetUpGetLibraryTargetsToWrite("Some Lib", false, true, true);
				TargetColor targetColor2 = Mocks.CreateMock<TargetColor>();
				Expect.Call(_targetMock2.TargetColor).Return(targetColor2);
				ColorData colorData2 = Mocks.CreateMock<ColorData>();
				Expect.Call(targetColor2.ColorData).Return(colorData2);
				Expect.Call(colorData2.IsReflsAvailable()).Return(false);
				Expect.Call(colorData2.IsLabAvailable()).Return(true);
				Expect.Call(targetColor2.ColorName).Return("second color");
				Expect.Call(colorData2.GetLab()).Return(new CIELABCOORD(5, 6, 7));

				_cxfPaletteBuilderMock.Write(null, null);
				LastCall.IgnoreArguments().Do(
						new WriteDelegate(
								delegate(CxfPalette cxfPalette, string pFileName)
								{
									Assert.AreSame("Some Lib", cxfPalette.PaletteName);
									CxfSample[] samples = cxfPalette.Samples;
									Assert.AreEqual(1, samples.Length);
									CxfSample theSample = samples[0];
									Assert.IsFalse(theSample.HasReflValues);
									Assert.IsTrue(theSample.HasLabValues);
									Assert.AreEqual(5, theSample.LabL);
									Assert.AreEqual(6, theSample.LabA);
									Assert.AreEqual(7, theSample.LabB);
									Assert.AreSame("some file name", pFileName);
								}));

		    	ReplayAndVerify(delegate { m_model.WriteCxfLibrary("Some Lib", "some file name"); });
		    }



		    [Test]
			public void TestWriteLibraryCxf()
			{
				SetUpGetLibraryTargetsToWrite("Some Lib", true, true, true);
				TargetColor targetColor1 = Mocks.CreateMock<TargetColor>();
				Expect.Call(_targetMock1.TargetColor).Return(targetColor1);
				ColorData colorData1 = Mocks.CreateMock<ColorData>();
				Expect.Call(targetColor1.ColorData).Return(colorData1);
				Expect.Call(colorData1.IsReflsAvailable()).Return(true);
				Expect.Call(targetColor1.ColorName).Return("first color");
				double[] reflsValues = new double[] {1, 2, 3, 4};
				Expect.Call(colorData1.GetRefls()).Return(reflsValues);
				TargetColor targetColor2 = Mocks.CreateMock<TargetColor>();
				Expect.Call(_targetMock2.TargetColor).Return(targetColor2);
				ColorData colorData2 = Mocks.CreateMock<ColorData>();
				Expect.Call(targetColor2.ColorData).Return(colorData2);
				Expect.Call(colorData2.IsReflsAvailable()).Return(false);
				Expect.Call(colorData2.IsLabAvailable()).Return(true);
				Expect.Call(targetColor2.ColorName).Return("second color");
				Expect.Call(colorData2.GetLab()).Return(new CIELABCOORD(5, 6, 7));

				_cxfPaletteBuilderMock.Write(null, null);
					LastCall.IgnoreArguments().Do(
						new WriteDelegate(
							delegate(CxfPalette cxfPalette, string pFileName)
							{
								Assert.AreSame("Some Lib", cxfPalette.PaletteName);
								CxfSample[] samples = cxfPalette.Samples;
								Assert.AreEqual(2, samples.Length);
								CxfSample theSample1 = samples[0];
								Assert.IsTrue(theSample1.HasReflValues);
								Assert.IsFalse(theSample1.HasLabValues);
								Assert.AreSame(reflsValues, theSample1.ReflValues);
								CxfSample theSample2 = samples[1];
								Assert.IsFalse(theSample2.HasReflValues);
								Assert.IsTrue(theSample2.HasLabValues);
								Assert.AreEqual(5, theSample2.LabL);
								Assert.AreEqual(6, theSample2.LabA);
								Assert.AreEqual(7, theSample2.LabB);
								Assert.AreSame("some file name", pFileName);
							}));
				ReplayAndVerify(delegate { m_model.WriteCxfLibrary("Some Lib", "some file name"); });
			}

		    private void SetUpGetLibraryTargetsToWrite(string libraryName, bool supportFirstTarget, bool supportSecondTarget, bool checkSupportedTypes)
		    {
		        // The same name is listed twice, and the two LoadTarget expectations return
		        // different mocks in the order recorded. This lets the tests tell the first and
		        // second targets apart by identity.
		        ArrayList paramTargetList = new ArrayList();
		        paramTargetList.Add("Target 1");
		        paramTargetList.Add("Target 1");

		        Expect.Call(_targetDataSourceMock.ListTargetNames(libraryName)).Return(paramTargetList);
		        Expect.Call(_targetDataSourceMock.LoadTarget("Target 1", libraryName)).Return(_targetMock1);
		        // The support check is expected only when the code under test filters; otherwise
		        // the strict mock would fail on an unexpected call.
		        if (checkSupportedTypes)
		            Expect.Call(_targetImportLogicMock.IsTargetTypeSupported(_targetMock1)).Return(supportFirstTarget);
		        Expect.Call(_targetDataSourceMock.LoadTarget("Target 1", libraryName)).Return(_targetMock2);
		        if (checkSupportedTypes)
		            Expect.Call(_targetImportLogicMock.IsTargetTypeSupported(_targetMock2)).Return(supportSecondTarget);
		    }

		    #endregion Test methods 

		    #region Helper classes/mocks

		    /// <summary>
		    /// Valid Print Contrast implementation that just has a specific
		    /// valid contrast.  Used for testing.
		    /// </summary>
		    [Serializable]
		    public class ValidPrintContrastMock : IValidPrintContrast
		    {
		        #region IValidPrintContrast Members

		        /// <summary>
		        /// Determines whether [is valid print contrast] [the specified i tint].
		        /// </summary>
		        /// <param name="iTint">I tint.</param>
		        /// <returns>
		        /// 	<c>true</c> if [is valid print contrast] [the specified i tint]; otherwise, <c>false</c>.
		        /// </returns>
		        public bool IsValidPrintContrast(int iTint)
		        {
		            // Only 75 counts as a valid print contrast in this mock; every other tint is
		            // rejected.
		            return iTint == 75;
		        }

		        #endregion
		    }


		    /// <summary>
		    /// Mocked Default Settings data source.
		    /// </summary>
		    public class DefaultSettingsDataSourceMock : IDefaultSettingsDataSource
		    {
		        #region Fields (5)

		        public TarTolData m_LoadDefaultTargetToleranceTarTolData = new TarTolData(1, 2, 3);
		        public int[] m_arrLoadDefaultTintPercents = new int[] { 25, 50, 75 };

		        public GrayBalanceTintValues m_LoadDefaultGrayBalancePercentsGrayBalanceTintValues;
		        public EGrayBalanceType m_LoadDefaultGrayBalancePercentsEGrayBalanceType; // OUT
		        public EDeltaECalculation m_eDeltaECalculation;

		        #endregion Fields

		        #region IDefaultSettingsDataSource Members

		        /// <summary>
		        /// Gets the default print contrast.
		        /// </summary>
		        public int GetDefaultPrintContrast()
		        {
		            // The mock returns -1 as its default print contrast.
		            return -1;
		        }

		        /// <summary>
		        /// Loads the default gray balance percents.
		        /// </summary>
		        /// <param name="eGrayBalanceType">Type of the gray balance.</param>
		        public GrayBalanceTintValues LoadDefaultGrayBalancePercents(EGrayBalanceType eGrayBalanceType)
		        {
		            m_LoadDefaultGrayBalancePercentsEGrayBalanceType = eGrayBalanceType;
		            return m_LoadDefaultGrayBalancePercentsGrayBalanceTintValues;
		        }

		        /// <summary>
		        /// Gets or sets the default type of the delta e.
		        /// </summary>
		        /// <value>The default type of the delta e.</value>
		        public EDeltaECalculation DefaultDeltaECalculation
		        {
		            get { return m_eDeltaECalculation; }
		            set { m_eDeltaECalculation = value; }
		        }

		        /// <summary>
		        /// Loads the default target tolerance.
		        /// </summary>
		        /// <param name="eAttributeType">Type of the attribute.</param>
		        /// <param name="ePatchType">Type of the patch.</param>
		        public TarTolData LoadDefaultTargetTolerance(EAttributeType eAttributeType, EPatchType ePatchType)
		        {
		            return m_LoadDefaultTargetToleranceTarTolData;
		        }

		        /// <summary>
		        /// Stores the default tint percents.
		        /// </summary>
		        /// <param name="arrPercents">The arr percents.</param>
		        public void StoreDefaultTintPercents(int[] arrPercents)
		        {
		        }

		        /// <summary>
		        /// Loads the default tint percents.
		        /// </summary>
		        public int[] LoadDefaultTintPercents()
		        {
		            return m_arrLoadDefaultTintPercents;
		        }

		        /// <summary>
		        /// Stores the default target tolerance.
		        /// </summary>
		        /// <param name="tarTolData">The tar tol data.</param>
		        /// <param name="eAttributeType">Type of the attribute.</param>
		        /// <param name="ePatchType">Type of the patch.</param>
		        public void StoreDefaultTargetTolerance(TarTolData tarTolData, EAttributeType eAttributeType,
		                                                EPatchType ePatchType)
		        {
		        }

		        /// <summary>
		        /// Stores the default gray balance percents.
		        /// </summary>
		        /// <param name="tGrayBalanceTintValues">The t gray balance tint values.</param>
		        /// <param name="eGrayBalanceType">Type of the gray balance.</param>
		        public void StoreDefaultGrayBalancePercents(GrayBalanceTintValues tGrayBalanceTintValues,
		                                                    EGrayBalanceType eGrayBalanceType)
		        {
		        }

		        #endregion
		    }


		    /// <summary>
		    /// Color Data Source Factory mock.  
		    /// </summary>
		    public class ColorDataSourceFactoryMock : ColorDataSourceFactory
		    {
		        #region Fields (1)

		        public ColorDataSourceMock m_source;

		        #endregion Fields

		        #region Constructors

		        /// <summary>
		        /// Initializes a new instance of the ColorDataSourceFactoryMock class.
		        /// </summary>
		        /// <param name="source">The source.</param>
		        public ColorDataSourceFactoryMock(ColorDataSourceMock source)
		        {
		            m_source = source;
		        }

		        #endregion Constructors

		        #region ColorDataSourceFactory Members

		        /// <summary>
		        /// Creates the template color data source.
		        /// </summary>
		        public override ColorDataSource CreateTemplateColorDataSource(EIllumObs illumObs,
		                                                                      EDensityStatus densityStatus,
		                                                                      EApplicationType applicationType)
		        {
		            // This always hands back the injected mock and ignores its arguments, so tests
		            // can inspect calls made by the model.
		            return m_source;
		        }

		        #endregion
		    }

		    /// <summary>
		    /// Color data source mock.
		    /// </summary>
		    public class ColorDataSourceMock : ColorDataSource
		    {
		        #region Fields (9)

		        public ArrayList m_DeleteColor = new ArrayList();
		        private bool m_bCanDeleteColor = true;
		        public string m_strAddColorGroup;
		        public ArrayList m_arrColorGroupNames = new ArrayList();
		        public ArrayList m_alListTargetColorNamesPatchTypes = new ArrayList();
		        public bool m_bCanDeleteColorGroup;
		        public string m_strDeleteColorGroup;
		        public string m_strRenameColorGroupCurrent;
		        public string m_strRenameColorGroupNew;

		        #endregion Fields

		        #region ColorDataSource Members

		        /// <summary>
		        /// Adds the color.
		        /// </summary>
		        /// <param name="strGroupName">Name of the STR group.</param>
		        /// <param name="ink">The ink.</param>
		        public override int AddColor(string strGroupName, Ink ink)
		        {
		            return 0;
		        }

		        /// <summary>
		        /// Adds the color group.
		        /// </summary>
		        /// <param name="strColorGroupName">Name of the STR color group.</param>
		        public override int AddColorGroup(string strColorGroupName)
		        {
		            m_strAddColorGroup = strColorGroupName;
		            return 0;
		        }

		        /// <summary>
		        /// Deletes the color.
		        /// </summary>
		        /// <param name="strColorGroupName">Name of the STR color group.</param>
		        /// <param name="strColorName">Name of the STR color.</param>
		        public override void DeleteColor(string strColorGroupName, string strColorName)
		        {
		            // The key is built as (color, group), matching the order of the ColorKey
		            // values the assertions compare against.
		            ColorKey key = new ColorKey(strColorName, strColorGroupName);
		            m_DeleteColor.Add(key);
		        }

		        /// <summary>
		        /// Determines whether this instance [can delete color] the specified STR color group name.
		        /// </summary>
		        /// <param name="strColorGroupName">Name of the STR color group.</param>
		        /// <param name="strColorName">Name of the STR color.</param>
		        /// <returns>
		        /// 	<c>true</c> if this instance [can delete color] the specified STR color group name; otherwise, <c>false</c>.
		        /// </returns>
		        public override bool CanDeleteColor(string strColorGroupName, string strColorName)
		        {
		            // This flips before returning, starting from true, so the first call returns
		            // false and each later call alternates. The expected delete count in
		            // AssertRemoveTargets depends on this sequence.
		            m_bCanDeleteColor = !m_bCanDeleteColor;
		            return m_bCanDeleteColor;
		        }

		        /// <summary>
		        /// Determines whether [can delete color group] [the specified STR color group name].
		        /// </summary>
		        /// <param name="strColorGroupName">Name of the STR color group.</param>
		        /// <returns>
		        /// 	<c>true</c> if [can delete color group] [the specified STR color group name]; otherwise, <c>false</c>.
		        /// </returns>
		        public override bool CanDeleteColorGroup(string strColorGroupName)
		        {
		            return m_bCanDeleteColorGroup;
		        }

		        /// <summary>
		        /// Deletes the color group.
		        /// </summary>
		        /// <param name="strColorGroupName">Name of the STR color group.</param>
		        public override void DeleteColorGroup(string strColorGroupName)
		        {
		            m_strDeleteColorGroup = strColorGroupName;
		        }

		        /// <summary>
		        /// Lists the color group names.
		        /// </summary>
		        public override ArrayList ListColorGroupNames()
		        {
		            return m_arrColorGroupNames;
		        }

		        /// <summary>
		        /// Lists the ink names.
		        /// </summary>
		        /// <param name="strColorGroupName">Name of the STR color group.</param>
		        public override ArrayList ListInkNames(string strColorGroupName)
		        {
		            return null;
		        }

		        /// <summary>
		        /// Lists the target color names.
		        /// </summary>
		        /// <param name="strColorGroupName">Name of the STR color group.</param>
		        /// <param name="ePatchType">Type of the e patch.</param>
		        public override ArrayList ListTargetColorNames(string strColorGroupName, EPatchType ePatchType)
		        {
		            m_alListTargetColorNamesPatchTypes.Add(ePatchType);
		            // A new one-item list is returned on each call, so every patch type yields one
		            // "Red" candidate for deletion.
		            return new ArrayList {"Red"};
		        }

		        /// <summary>
		        /// Loads the ink.
		        /// </summary>
		        /// <param name="strColorGroupName">Name of the STR color group.</param>
		        /// <param name="strColorName">Name of the STR color.</param>
		        public override Ink LoadInk(string strColorGroupName, string strColorName)
		        {
		            return null;
		        }

		        /// <summary>
		        /// Loads the ink definition.
		        /// </summary>
		        /// <param name="name">The name.</param>
		        public override InkDefinition LoadInkDefinition(string name)
		        {
		            return null;
		        }

		        /// <summary>
		        /// Loads the color.
		        /// </summary>
		        /// <param name="strColorName">Name of the STR color.</param>
		        /// <param name="strColorGroupName">Name of the STR color group.</param>
		        public override TargetColor LoadTargetColor(string strColorName, string strColorGroupName)
		        {
		            return null;
		        }

		        /// <summary>
		        /// Renames the color.
		        /// </summary>
		        /// <param name="strColorGroupName">Name of the STR color group.</param>
		        /// <param name="strColorName">Name of the STR color.</param>
		        /// <param name="strNewColorName">New name of the STR color.</param>
		        public override int RenameTargetColor(string strColorGroupName, string strColorName,
		                                              string strNewColorName)
		        {
		            return 0;
		        }


		        /// <summary>
		        /// Renames the group.
		        /// </summary>
		        /// <param name="strCurrentName">The current name.</param>
		        /// <param name="strNewName">The new name.</param>
		        public override int RenameColorGroup(string strCurrentName, string strNewName)
		        {
		            m_strRenameColorGroupCurrent = strCurrentName;
		            m_strRenameColorGroupNew = strNewName;
		            return 0;
		        }

		        /// <summary>
		        /// Stores the ink definition.
		        /// </summary>
		        /// <param name="inkDefn">The ink defn.</param>
		        public override int StoreInkDefinition(InkDefinition inkDefn)
		        {
		            return 0;
		        }

		        /// <summary>
		        /// Determines whether [has target color] [the specified STR color name].
		        /// </summary>
		        /// <param name="strColorName">Name of the STR color.</param>
		        /// <param name="strColorGroupName">Name of the STR color group.</param>
		        /// <returns>
		        /// 	<c>true</c> if [has target color] [the specified STR color name]; otherwise, <c>false</c>.
		        /// </returns>
		        public override bool HasTargetColor(string strColorName, string strColorGroupName)
		        {
		            return true;
		        }

		        #endregion
		    }
		    #endregion Helper classes/mocks 

		    #endregion Methods 
		}
	}
}
