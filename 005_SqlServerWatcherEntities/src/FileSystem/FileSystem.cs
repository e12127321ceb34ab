/*
 * Passes file calls straight to System.IO so the seeder can use another IFileSystem.
 */
using System.IO;
namespace SqlServerWatcherEntities.FileSystem
{
	public class FileSystem : IFileSystem
	{
		public Stream CreateFileStream(string path, FileMode mode)
		{
			return new FileStream(path, mode);
		}
		public bool FileExists(string path)
		{
			return File.Exists(path);
		}
	}
}
