/*
 * Tests CxfLibraryImportLogic with Rhino Mocks: each test records expected calls on strict mocks,
 * and ReplayAndVerify then runs the real method and checks those calls. ImportTargets is shown
 * trying the CxF2 palette builder first. Only when it returns no palettes does it load the file
 * with the CxF1 parser. It then calls NextSampleSet until that returns null. Each sample becomes a
 * TargetColor that goes to the default target generator, and the generated inks come back in
 * sample order. ValidateAndStoreTargets is checked only for passing its arguments on to the
 * validator.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ATSIICore;
using ATSIICore.Data;
using ATSIICore.Targets;
using Rhino.Mocks;
using AlraLio.ColorEnumerations;
using AlraLio.Localization;
using AlraLio.Utility;
using AlraLio.Utility.Cxf;
using AlraLio.Utility.Rhino;
using AlraLio.Utility.CxF2;
using NUnit.Framework;

namespace TargetLibrary.Data
{
    [TestFixture]
    public class TestCxfLibraryImportLogic : MockTestClass
    {
        // --- Instance Fields ---

        private DefaultTargetGenerator _defaultTargetGeneratorMock;
        private CxfParser _cxf1ParserMock;
        private ICxfPaletteBuilder _cxf2PaletteBuilderMock;
        private IMifAndCxfTargetValidator _mifAndCxfTargetValidatorMock;
        private CxfLibraryImportLogic _cxfLibraryImportLogic;

        private TargetInk _targetInkMock1;
        private TargetInk _targetInkMock2;

        /// <summary>
        /// Has the same shape as GenerateDefaultTargetInkForTargetColor, so the Do callbacks can
        /// inspect the TargetColor built inside ImportTargets and return a chosen ink.
        /// </summary>
        private delegate TargetInk GenerateDefaultTargetInkForTargetColorDelegate(TargetColor targetColor);

        /// <summary>
        /// Initialize the object.
        /// </summary>
        protected override void SetupImpl()
        {
            Mocks.CreateMock<ILibraryImportSupportModel>();
            Mocks.CreateMock<TargetImportLogic>();
            _defaultTargetGeneratorMock = Mocks.CreateMock<DefaultTargetGenerator>();
            _cxf1ParserMock = Mocks.CreateMock<CxfParser>();
            _cxf2PaletteBuilderMock = Mocks.CreateMock<ICxfPaletteBuilder>();
            _mifAndCxfTargetValidatorMock = Mocks.CreateMock<IMifAndCxfTargetValidator>();

            // The illuminant/observer and density values are passed through the constructor, but
            // no test here checks how they are used.
            _cxfLibraryImportLogic = new CxfLibraryImportLogic(_defaultTargetGeneratorMock, _cxf1ParserMock,
                _cxf2PaletteBuilderMock, _mifAndCxfTargetValidatorMock, EIllumObs.D50_2Degree, EDensityStatus.DensityA);

            // Stand for the generated inks; the tests only compare them by reference with AreSame.
            _targetInkMock1 = Mocks.CreateMock<TargetInk>();
            _targetInkMock2 = Mocks.CreateMock<TargetInk>();
        }

        #region Methods

        [Test]
        public void Test_StringMethods()
        {
            // Each string only has to contain "cxf" in any case, so its wording can change without
            // breaking the test.
            Assert.IsTrue(_cxfLibraryImportLogic.SupportedExtension.ToLower().Contains("cxf"));
            Assert.IsTrue(_cxfLibraryImportLogic.PromptMessage.ToLower().Contains("cxf"));
            Assert.IsTrue(_cxfLibraryImportLogic.PromptTitle.ToLower().Contains("cxf"));
            Assert.IsTrue(_cxfLibraryImportLogic.ProgressMessage.ToLower().Contains("cxf"));
        }

        [Test]
        public void Test_ImportTargets_InvalidFile()
        {
            // An empty palette array is what sends ImportTargets down the CxF1 path, so Load must
            // be expected straight after.
            Expect.Call(_cxf2PaletteBuilderMock.Read("My File")).Return(new CxfPalette[] { });
            _cxf1ParserMock.Load("My File");

            // The ref argument starts as null, which matches the value ImportTargets passes on its
            // first NextSampleSet call.
            var sampleSetName = (string)null;
            // A null result on the first call means there are no sample sets, so nothing reaches
            // the generator.
            Expect.Call(_cxf1ParserMock.NextSampleSet(ref sampleSetName)).Return(null);

            ReplayAndVerify(() =>
                {
                    string sampleSetName2;
                    var targets = _cxfLibraryImportLogic.ImportTargets("My File", out sampleSetName2);
                    Assert.AreEqual(0, targets.Count);
                    // With no sample set read, the out name stays null rather than becoming an
                    // empty string.
                    Assert.Null(sampleSetName2);
                });
        }

        [Test]
        public void Test_ImportTargets_CxF1_SingleSample()
        {
            Expect.Call(_cxf2PaletteBuilderMock.Read("My File")).Return(new CxfPalette[] { });
            _cxf1ParserMock.Load("My File");

            var sampleSetName = (string) null;
            var reflectances = new[] { 1.0, 2.0, 3.0};
            var cxfSample = new CxfSample("My Sample", reflectances);
            // OutRef writes "My Sample Set" back through the ref parameter, and that name becomes
            // both each colour's group name and the out name.
            Expect.Call(_cxf1ParserMock.NextSampleSet(ref sampleSetName)).Return(new [] { cxfSample } )
                .OutRef("My Sample Set");

            // Arguments are ignored because ImportTargets creates the TargetColor itself; the Do
            // callback asserts its group, name and reflectances instead.
            Expect.Call(_defaultTargetGeneratorMock.GenerateDefaultTargetInkForTargetColor(null)).IgnoreArguments()
                .Do(new GenerateDefaultTargetInkForTargetColorDelegate(delegate(TargetColor targetColor)
                    {
                        Assert.AreEqual("My Sample Set", targetColor.ColorGroupName);
                        Assert.AreEqual("My Sample", targetColor.ColorName);
                        Assert.AreEqual(reflectances, targetColor.ColorData.GetRefls());
                        return _targetInkMock1;
                    }));

            // IgnoreArguments is needed because the ref argument now holds "My Sample Set" from
            // the first call; returning null ends the read loop.
            Expect.Call(_cxf1ParserMock.NextSampleSet(ref sampleSetName)).IgnoreArguments().Return(null);

            ReplayAndVerify(() =>
                {
                    string sampleSetName2;
                    var targets = _cxfLibraryImportLogic.ImportTargets("My File", out sampleSetName2);
                    Assert.AreEqual(1, targets.Count);
                    Assert.AreSame(_targetInkMock1, targets[0]);
                    // The out name is the one taken from the sample set, not the file name.
                    Assert.AreEqual("My Sample Set", sampleSetName2);
                });
        }

        [Test]
        public void Test_ImportTargets_CxF1_MultipleSamples()
        {
            Expect.Call(_cxf2PaletteBuilderMock.Read("My File")).Return(new CxfPalette[] { });
            _cxf1ParserMock.Load("My File");

            var sampleSetName = (string) null;
            var reflectances = new[] { 1.0, 2.0, 3.0 };
            var cxfSample1 = new CxfSample("My Sample 1", reflectances);
            var reflectances2 = new[] { 4.0, 5.0, 6.0 };
            var cxfSample2 = new CxfSample("My Sample 2", reflectances2);
            // One set holding two samples must yield two inks, in the same order as the samples.
            Expect.Call(_cxf1ParserMock.NextSampleSet(ref sampleSetName)).
                Return(new[] { cxfSample1, cxfSample2 }).OutRef("My Sample Set");

            // The two generator expectations record the same call with ignored arguments. The
            // first is matched to the first call, so sample 1 must reach the generator before
            // sample 2.
            Expect.Call(_defaultTargetGeneratorMock.GenerateDefaultTargetInkForTargetColor(null)).IgnoreArguments()
                .Do(new GenerateDefaultTargetInkForTargetColorDelegate(delegate(TargetColor targetColor)
                    {
                        Assert.AreEqual("My Sample Set", targetColor.ColorGroupName);
                        Assert.AreEqual("My Sample 1", targetColor.ColorName);
                        Assert.AreEqual(reflectances, targetColor.ColorData.GetRefls());
                        return _targetInkMock1;
                    }));

            Expect.Call(_defaultTargetGeneratorMock.GenerateDefaultTargetInkForTargetColor(null)).IgnoreArguments()
                .Do(new GenerateDefaultTargetInkForTargetColorDelegate(delegate(TargetColor targetColor)
                    {
                        Assert.AreEqual("My Sample Set", targetColor.ColorGroupName);
                        Assert.AreEqual("My Sample 2", targetColor.ColorName);
                        Assert.AreEqual(reflectances2, targetColor.ColorData.GetRefls());
                        return _targetInkMock2;
                    }));

            Expect.Call(_cxf1ParserMock.NextSampleSet(ref sampleSetName)).IgnoreArguments().Return(null);

            ReplayAndVerify(() =>
                {
                    string sampleSetName2;
                    var targets = _cxfLibraryImportLogic.ImportTargets("My File", out sampleSetName2);
                    // Index 0 must be ink 1 and index 1 ink 2, which shows that the result order
                    // follows the sample order.
                    Assert.AreEqual(2, targets.Count);
                    Assert.AreSame(_targetInkMock1, targets[0]);
                    Assert.AreSame(_targetInkMock2, targets[1]);
                    Assert.AreEqual("My Sample Set", sampleSetName2);
                });
        }

        /// <summary>
        /// No Load or NextSampleSet is recorded here, so a strict mock would fail the test if the
        /// CxF1 parser were touched once a palette was found.
        /// </summary>
        [Test]
        public void Test_ImportTargets_CxF2()
        {
            var reflectances = new[] {1.0, 2.0, 3.0};
            var cxfSample1 = new CxfSample("My Sample 1", reflectances);
            var cxfPalette = new CxfPalette("My Palette", new [] { cxfSample1 });
            Expect.Call(_cxf2PaletteBuilderMock.Read("My File")).Return(new[] { cxfPalette });

            Expect.Call(_defaultTargetGeneratorMock.GenerateDefaultTargetInkForTargetColor(null)).IgnoreArguments()
                .Do(new GenerateDefaultTargetInkForTargetColorDelegate(delegate(TargetColor targetColor)
                    {
                        // For CxF2 the palette name takes the role that the sample set name has in
                        // CxF1.
                        Assert.AreEqual("My Palette", targetColor.ColorGroupName);
                        Assert.AreEqual("My Sample 1", targetColor.ColorName);
                        Assert.AreEqual(reflectances, targetColor.ColorData.GetRefls());
                        return _targetInkMock1;
                    }));

            ReplayAndVerify(() =>
                {
                    string sampleSetName2;
                    var targets = _cxfLibraryImportLogic.ImportTargets("My File", out sampleSetName2);
                    Assert.AreEqual(1, targets.Count);
                    Assert.AreSame(_targetInkMock1, targets[0]);
                    // The out name comes from the palette name.
                    Assert.AreEqual("My Palette", sampleSetName2);
                });
        }

        [Test]
        public void Test_ValidateAndStoreTargets()
        {
            var targets = new List<Target>();
            targets.Add(_targetInkMock1);
            targets.Add(_targetInkMock2);

            // In record mode, calling the void method registers it as expected with this library
            // name and the same list instance.
            _mifAndCxfTargetValidatorMock.ValidateAndStoreMifOrCxfTargets("My Library", targets);

            ReplayAndVerify(() =>
                {
                    _cxfLibraryImportLogic.ValidateAndStoreTargets("My Library", targets);
                });
        }

        #endregion
    }
}
