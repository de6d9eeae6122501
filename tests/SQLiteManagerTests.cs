/*
 * Runs one SQLiteManager through a full cycle of get, update, insert, update and delete on a fresh
 * database, checking the count or row that each call returns.
 */
using FlashLightApp.Helpers;
using Xunit;

namespace FlashLightApp.Tests
{
    public class SQLiteManagerTests : PhoneTest
    {
        [Fact]
        public void CallsKeepTheirContractsOnTheSettingsRow()
        {
            var manager = new SQLiteManager();

            Assert.Null(manager.Get(1));
            // Updating a row that does not exist returns zero and does not fail.
            Assert.Equal(0, manager.Update(new Setting { Id = 1 }));
            // The Id is left unset, yet GetAll then shows the new row with Id 1.
            Assert.Equal(1, manager.Insert(new Setting { selectedTool = 2, Repeater = true, repeatVal = 7 }));
            Assert.Equal(1, Assert.Single(manager.GetAll()).Id);
            Assert.Equal(1, manager.Update(new Setting { Id = 1, selectedTool = 1 }));
            Assert.Equal(1, manager.Get(1).selectedTool);
            Assert.Equal(1, manager.Delete(1));
            Assert.Empty(manager.GetAll());
            manager.Dispose();
        }
    }
}
