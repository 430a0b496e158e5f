/*
 * Attribute flags, each a distinct bit, so several combine with bitwise OR.
 */
namespace PriviNor.FileHandling
{
	public enum FileAttributes : int
	{
		FILEATTRIBUTES_READDONLY = 1,
		FILEATTRIBUTES_HIDDEN = 2,
		FILEATTRIBUTES_SYSTEM = 4,
		FILEATTRIBUTES_VOLUME = 8,
		FILEATTRIBUTES_DIRECTORY = 16,
		FILEATTRIBUTES_ARCHIVE = 32
	}
}
