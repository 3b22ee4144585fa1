/*
 * Imports a file, using the given determiner to settle the library name.
 */
namespace TargetLibrary.Data
{
    public interface ITargetLibraryImporter
    {
        void ImportFile(string fileName, IValidLibraryNameDeterminer validLibraryNameDeterminer);
    }
}
