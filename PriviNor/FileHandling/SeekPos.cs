/*
 * Seek origin codes, numbered 0 to 2 as plain ints.
 */
namespace PriviNor.FileHandling
{
	public enum SeekPos : int
	{
		FILESEEK_SET = 0,
		FILESEEK_POS = 1,
		FILESEEK_END = 2
	}
}
