/*
 * Checks that data_agent writes each change to its file: a new instance on the same path sees
 * additions, an edited PIN and a removal.
 */
using System.IO;
using RenreTix.DB;
using Xunit;

namespace RenreTix.Tests
{
    public class RecordStoreTests
    {
        [Fact]
        public void AgentStoreWritesThroughAndReloads()
        {
            var file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            var db = new data_agent(file);
            db.Add(new Agent("081234567890", "", "", "DEV", "KEY"));
            db.Add(new Agent("081300000000", "1", "K2", "D2", "K"));
            db[0].Pin = "123456";
            // Setting the element back through the indexer makes the store write the changed PIN
            // before the reload.
            db[0] = db[0];

            var again = new data_agent(file);
            Assert.Equal(2, again.Count);
            Assert.Equal("123456", again[0].Pin);
            Assert.Equal("KEY", again[0].Keys);

            // A removal also reaches the file, as the third instance shows.
            again.RemoveAt(0);
            var last = new data_agent(file);
            Assert.Equal(1, last.Count);
            Assert.Equal("081300000000", last[0].NoHP);
            File.Delete(file);
        }
    }
}
