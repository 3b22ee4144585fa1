/*
 * Tests MifAndCxfTargetValidator.ValidateAndStoreMifOrCxfTargets with strict mocks. For each
 * target in list order it reads TargetColor.ColorName and asks the support model whether that name
 * is invalid. An invalid name ends the call with an ApplicationException. The first-invalid test
 * records nothing for the second target, so checking must stop at the first bad name. The
 * second-invalid test records no storing for the valid first target, so every name is checked
 * before any target is stored. When all names are valid, each target gets the library name set and
 * is then stored.
 */
using System;
using System.Collections.Generic;
using Rhino.Mocks;
using AlraLio.ColorEnumerations;
using AlraLio.Utility.Rhino;
using ATSIICore;
using ATSIICore.Data;
using ATSIICore.Targets;
using NUnit.Framework;

namespace TargetLibrary.Data
{
    [TestFixture]
    public class TestMifAndCxfTargetValidator : MockTestClass
    {
        // --- Instance Fields ---

        private ILibraryImportSupportModel _libraryImportSupportModelMock;
        /// <summary>
        /// Used only to set the library name on each target before it is stored.
        /// </summary>
        private TargetImportLogic _targetImportLogicMock;
        private MifAndCxfTargetValidator _mifAndCxfTargetValidator;

        private TargetInk _targetInkMock1;
        private TargetInk _targetInkMock2;

        /// <summary>
        /// Provide the ColorName values that the validator reads through each ink's TargetColor
        /// property.
        /// </summary>
        private TargetColor _targetColorMock1;
        private TargetColor _targetColorMock2;

        /// <summary>
        /// Initialize the object.
        /// </summary>
        protected override void SetupImpl()
        {
            _libraryImportSupportModelMock = Mocks.CreateMock<ILibraryImportSupportModel>();
            _targetImportLogicMock = Mocks.CreateMock<TargetImportLogic>();
            _mifAndCxfTargetValidator = new MifAndCxfTargetValidator(_libraryImportSupportModelMock, _targetImportLogicMock);

            _targetInkMock1 = Mocks.CreateMock<TargetInk>();
            _targetInkMock2 = Mocks.CreateMock<TargetInk>();

            _targetColorMock1 = Mocks.CreateMock<TargetColor>();
            _targetColorMock2 = Mocks.CreateMock<TargetColor>();
        }

        #region Methods

        [Test]
        [ExpectedException(typeof(System.ApplicationException))]
        public void Test_ValidateAndStoreMifOrCxfTargets_FirstInvalidColor()
        {
            Expect.Call(_targetInkMock1.TargetColor).Return(_targetColorMock1);
            Expect.Call(_targetColorMock1.ColorName).Return("My First Color");
            // Returning true makes this first target invalid; any call on the second ink would be
            // unexpected.
            Expect.Call(_libraryImportSupportModelMock.IsInvalidColorName("My First Color")).Return(true);

            ReplayAndVerify(() =>
                {
                    var targets = new List<Target>();
                    targets.Add(_targetInkMock1);
                    targets.Add(_targetInkMock2);
                    _mifAndCxfTargetValidator.ValidateAndStoreMifOrCxfTargets("My Library", targets);
                });
        }

        [Test]
        [ExpectedException(typeof(System.ApplicationException))]
        public void Test_ValidateAndStoreMifOrCxfTargets_SecondInvalidColor()
        {
            Expect.Call(_targetInkMock1.TargetColor).Return(_targetColorMock1);
            Expect.Call(_targetColorMock1.ColorName).Return("My First Color");
            // The first name passes here, but the test still expects no SetLibraryNameOnTarget or
            // StoreTarget call for it.
            Expect.Call(_libraryImportSupportModelMock.IsInvalidColorName("My First Color")).Return(false);
            Expect.Call(_targetInkMock2.TargetColor).Return(_targetColorMock2);
            Expect.Call(_targetColorMock2.ColorName).Return("My Second Color");
            Expect.Call(_libraryImportSupportModelMock.IsInvalidColorName("My Second Color")).Return(true);

            ReplayAndVerify(() =>
                {
                    var targets = new List<Target>();
                    targets.Add(_targetInkMock1);
                    targets.Add(_targetInkMock2);
                    _mifAndCxfTargetValidator.ValidateAndStoreMifOrCxfTargets("My Library", targets);
                });
        }

        [Test]
        public void Test_ValidateAndStoreMifOrCxfTargets()
        {
            Expect.Call(_targetInkMock1.TargetColor).Return(_targetColorMock1);
            Expect.Call(_targetColorMock1.ColorName).Return("My First Color");
            Expect.Call(_libraryImportSupportModelMock.IsInvalidColorName("My First Color")).Return(false);
            Expect.Call(_targetInkMock2.TargetColor).Return(_targetColorMock2);
            Expect.Call(_targetColorMock2.ColorName).Return("My Second Color");
            Expect.Call(_libraryImportSupportModelMock.IsInvalidColorName("My Second Color")).Return(false);
            // Void calls are recorded by invoking them in record mode: for each target, the
            // library name is set and then the target is stored.
            _targetImportLogicMock.SetLibraryNameOnTarget(_targetInkMock1, "My Library");
            _libraryImportSupportModelMock.StoreTarget(_targetInkMock1);
            _targetImportLogicMock.SetLibraryNameOnTarget(_targetInkMock2, "My Library");
            _libraryImportSupportModelMock.StoreTarget(_targetInkMock2);

            ReplayAndVerify(() =>
                {
                    var targets = new List<Target>();
                    targets.Add(_targetInkMock1);
                    targets.Add(_targetInkMock2);
                    _mifAndCxfTargetValidator.ValidateAndStoreMifOrCxfTargets("My Library", targets);
                });
        }

        #endregion
    }
}
