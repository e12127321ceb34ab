/*
 * File access contract for opening streams and checking whether paths exist.
 */
using System.IO;
namespace SqlServerWatcherEntities.FileSystem
{
	public interface IFileSystem
	{
		Stream CreateFileStream(string path, FileMode mode);
		bool FileExists(string path);
	}
}
