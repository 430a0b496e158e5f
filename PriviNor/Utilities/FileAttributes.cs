/*
 * Unsigned twin of FileHandling.FileAttributes: the same six flag bits, 0x1 to 0x20.
 */
namespace PriviNor.Utilities
{
	public enum FileAttributes : uint
	{
		FILEATTRIBUTES_READDONLY = 0x1u,
		FILEATTRIBUTES_HIDDEN = 0x2u,
		FILEATTRIBUTES_SYSTEM = 0x4u,
		FILEATTRIBUTES_VOLUME = 0x8u,
		FILEATTRIBUTES_DIRECTORY = 0x10u,
		FILEATTRIBUTES_ARCHIVE = 0x20u
	}
}
