/*
 * Checks DataSeeder against the XML seed file copied beside the test assembly. The first test
 * hands the seeder a data access that only records inserts, then checks the count, order and
 * fields of what it received. The second test reads the file, writes the entries to a temporary
 * file and reads them back, comparing them property by property. Both tests use the real
 * FileSystem, so the file at SeedFile must exist.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SqlServerWatcherEntities.DataAccess;
using SqlServerWatcherEntities.DataSeeding;
using SqlServerWatcherEntities.FileSystem;
using Xunit;

namespace Tests
{
    using SqlServerWatcherEntities.Model;

    public class DataSeederTests
    {
        private static readonly string SeedFile = Path.Combine(AppContext.BaseDirectory, "DataSeeding", "DataToBeInserted.xml");

        /// <summary>
        /// Keeps what is inserted; the seeder calls nothing else.
        /// </summary>
        private class RecordingDataAccess : IDataAccess
        {
            /// <summary>
            /// Entities in the order Insert received them; the test casts each one to
            /// ExecSessionLog, so inserting any other type makes the cast throw.
            /// </summary>
            public readonly List<object> Inserted = new List<object>();

            /// <summary>
            /// Every member except Insert throws, so the test fails if seeding starts reading from
            /// the store.
            /// </summary>
            public IQueryable<TModel> GetQuery<TModel>() where TModel : class
            {
                throw new NotSupportedException();
            }

            public IList<TModel> FindAll<TModel>() where TModel : class
            {
                throw new NotSupportedException();
            }

            public TModel Find<TModel>(object keyValues) where TModel : class
            {
                throw new NotSupportedException();
            }

            public void Insert<TModel>(TModel entity) where TModel : class
            {
                Inserted.Add(entity);
            }
        }

        [Fact]
        public void SeedingInsertsEveryEntryOfTheShippedFile()
        {
            var dataAccess = new RecordingDataAccess();

            Assert.True(new DataSeeder(dataAccess, new FileSystem()).AddDummyEntriesToDatabase(SeedFile));

            var inserted = dataAccess.Inserted.Cast<ExecSessionLog>().ToList();
            Assert.Equal(3, inserted.Count);
            Assert.Equal(new int?[] { 53, 61, 74 }, inserted.Select(s => s.SessionId));
            // Index 1 is the entry with SessionId 61, which names session 53 as its blocker. Its
            // unset LastWrite and ObjectName must come back as null rather than as default values.
            var blocked = inserted[1];
            Assert.Equal(new Guid("3f2504e0-4f89-11d3-9a0c-0305e82c3301"), blocked.SessionLogSetId);
            Assert.Equal(53, blocked.BlockingSessionId);
            Assert.Equal(12800, blocked.WaitTime);
            Assert.Null(blocked.LastWrite);
            Assert.Null(blocked.ObjectName);
            Assert.Equal("SQLPROD01", blocked.ServerName);
        }

        [Fact]
        public void SerializedEntriesComeBackTheSame()
        {
            var seeder = new DataSeeder(new RecordingDataAccess(), new FileSystem());
            var entries = seeder.DezerializeEntities<List<ExecSessionLog>>(SeedFile);
            // A fresh GUID name keeps this file from clashing with any file already in the temp
            // folder.
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");

            seeder.SerializeEnties(entries, file);
            var read = seeder.DezerializeEntities<List<ExecSessionLog>>(file);
            File.Delete(file);

            Assert.Equal(entries.Count, read.Count);
            // Reflection covers every public property, so a property added to ExecSessionLog is
            // checked without changing the test.
            for (var i = 0; i < entries.Count; i++)
                foreach (var property in typeof(ExecSessionLog).GetProperties())
                    Assert.Equal(property.GetValue(entries[i]), property.GetValue(read[i]));
        }
    }
}
