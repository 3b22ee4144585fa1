/*
 * Tests MifLibraryImportLogic only for its user-facing strings. Each must contain "mif" in any
 * case. The generator and validator mocks get no recorded expectations, so being strict, they
 * would fail on any call made during this check.
 */
using System;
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
using NUnit.Framework;

namespace TargetLibrary.Data
{
    [TestFixture]
    public class TestMifLibraryImportLogic : MockTestClass
    {
        // --- Instance Fields ---

        private DefaultTargetGenerator _defaultTargetGeneratorMock;
        private IMifAndCxfTargetValidator _mifAndCxfTargetValidatorMock;
        private MifLibraryImportLogic _mifLibraryImportLogic;

        /// <summary>
        /// Initialize the object.
        /// </summary>
        protected override void SetupImpl()
        {
            _defaultTargetGeneratorMock = Mocks.CreateMock<DefaultTargetGenerator>();
            _mifAndCxfTargetValidatorMock = Mocks.CreateMock<IMifAndCxfTargetValidator>();

            // Takes the same illuminant/observer and density settings as the CxF import logic, but
            // no test here observes their effect.
            _mifLibraryImportLogic = new MifLibraryImportLogic(_defaultTargetGeneratorMock, _mifAndCxfTargetValidatorMock,
                EIllumObs.D50_2Degree, EDensityStatus.DensityA);
        }

        #region Methods

        [Test]
        public void Test_StringMethods()
        {
            Assert.IsTrue(_mifLibraryImportLogic.SupportedExtension.ToLower().Contains("mif"));
            Assert.IsTrue(_mifLibraryImportLogic.PromptMessage.ToLower().Contains("mif"));
            Assert.IsTrue(_mifLibraryImportLogic.PromptTitle.ToLower().Contains("mif"));
            Assert.IsTrue(_mifLibraryImportLogic.ProgressMessage.ToLower().Contains("mif"));
        }

        #endregion
    }
}
