/*
 * Open modes for FileHandling.OpenFile; CreateFile passes FILEMODE_WRITE.
 */
namespace PriviNor.FileHandling
{
	public enum FileMode : int
	{
		FILEMODE_READ = 0,
		FILEMODE_WRITE = 1,
		FILEMODE_APPEND = 2,
		FILEMODE_READ_UPDATE = 3,
		FILEMODE_WRITE_UPDATE = 4,
		FILEMODE_APPEND_UPDATE = 5
	}
}
