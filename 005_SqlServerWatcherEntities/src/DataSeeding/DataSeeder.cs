/*
 * Reads a list of session log records from an XML file and queues each one through the data access
 * layer. It can also write any object to an XML file. XmlSerializer does both directions over
 * streams opened through IFileSystem, so tests can swap in another file source.
 */
using SqlServerWatcherEntities.DataAccess;
using SqlServerWatcherEntities.FileSystem;
using SqlServerWatcherEntities.Model;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
namespace SqlServerWatcherEntities.DataSeeding
{
	public class DataSeeder
	{
		private readonly IDataAccess dataAccess;
		private readonly IFileSystem fileSystem;
		public DataSeeder(IDataAccess dataAccess, IFileSystem fileSystem)
		{
			this.dataAccess = dataAccess;
			this.fileSystem = fileSystem;
		}
		public bool AddDummyEntriesToDatabase(string filePath)
		{
			var listExecSessionLog = DezerializeEntities<List<ExecSessionLog>>(filePath);
			foreach (var execSessionLog in listExecSessionLog)
				dataAccess.Insert(execSessionLog);
			// Returns true whenever the loop completes; a missing file or malformed XML surfaces
			// as an exception instead.
			return true;
		}
		public void SerializeEnties<TModel>(TModel obj, string filePath)
		{
			var xmlSerializer = new XmlSerializer(typeof(TModel));
			// FileMode.Create overwrites an existing file or creates a new one.
			using (Stream stream = fileSystem.CreateFileStream(filePath, FileMode.Create)) {
				xmlSerializer.Serialize(stream, obj);
			}
		}
		public TModel DezerializeEntities<TModel>(string filePath)where TModel : class
		{
			var xmlSerializer = new XmlSerializer(typeof(TModel));
			// FileMode.Open requires the file to exist, otherwise opening throws
			// FileNotFoundException.
			using (Stream stream = fileSystem.CreateFileStream(filePath, FileMode.Open)) {
				return xmlSerializer.Deserialize(stream) as TModel;
			}
		}
	}
}
