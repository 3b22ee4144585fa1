/*
 * Builds XmlLibraryImportLogic over strict Rhino mocks of the serializer, support model and target
 * import logic, and checks only its four user-facing strings.
 */
using ATSIICore.Data;
using ATSIICore.Targets;
using NUnit.Framework;
using Rhino.Mocks;
using TargetLibrary.Data;
using AlraLio.Utility.Rhino;

namespace TargetLibrary.Data
{
    [TestFixture]
    public class TestXmlLibraryImportLogic : MockTestClass
    {
        private ITargetSerializer<Target[]> _targetSerializerMock;
        private ILibraryImportSupportModel _libraryImportSupportModelMock;
        private TargetImportLogic _targetImportLogicMock;
        private XmlLibraryImportLogic _xmlLibraryImportLogic;

        protected override void SetupImpl()
        {
            _targetSerializerMock = Mocks.CreateMock<ITargetSerializer<Target[]>>();
            _libraryImportSupportModelMock = Mocks.CreateMock<ILibraryImportSupportModel>();
            _targetImportLogicMock = Mocks.CreateMock<TargetImportLogic>();
             
            _xmlLibraryImportLogic = new XmlLibraryImportLogic(_targetSerializerMock, _libraryImportSupportModelMock, _targetImportLogicMock);
        }

        [Test]
        public void Test_StringMethods()
        {
            // Matching is on lowercased fragments, so casing and wording around "ttl" and "target
            // library" may change, but texts that lose those words fail.
            Assert.IsTrue(_xmlLibraryImportLogic.SupportedExtension.ToLower().Contains("ttl"));
            Assert.IsTrue(_xmlLibraryImportLogic.PromptMessage.ToLower().Contains("target library"));
            Assert.IsTrue(_xmlLibraryImportLogic.PromptTitle.ToLower().Contains("target library"));
            Assert.IsTrue(_xmlLibraryImportLogic.ProgressMessage.ToLower().Contains("target library"));
        }
    }
}
