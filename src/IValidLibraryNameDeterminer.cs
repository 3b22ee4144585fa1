/*
 * Turns a proposed library name into the one to actually use.
 */
namespace TargetLibrary
{
    public interface IValidLibraryNameDeterminer
    {
        string GetValidLibraryName(string targetLibraryName);
    }
}
