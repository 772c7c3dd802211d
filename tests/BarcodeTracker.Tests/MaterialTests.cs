using System;
using System.Linq;
using BarcodeTracker.Entities;
using BarcodeTracker.LiteBus;
using BarcodeTracker.LiteDal;
using BarcodeTracker.Bus;
using Xunit;

namespace BarcodeTracker.Tests
{
    /// <summary>
    /// Materials, label printing, clearing data and provinces over the local SQLite database, as
    /// FrmMaterial, FrmCodePrint, MainWindow and FrmCustomers call them.
    /// </summary>
    public class MaterialTests
    {
        private readonly MaterialLiteBus bus;

        public MaterialTests()
        {
            TestDb.FreshLite();
            bus = new MaterialLiteBus();
        }

        private Material Add(string code, string name)
        {
            bus.Insert(new Material { MaterialCode = code, MaterialName = name, Unit = "Hộp", IsDeleted = false, CreatedBy = 1, CreatedDt = new DateTime(2026, 3, 2, 9, 30, 0) });
            return bus.GetAll().Single(m => m.MaterialCode == code);
        }

        [Fact]
        public void Materials_AddFindEditDelete()
        {
            Material added = Add("VT001", "Băng gạc");
            Assert.True(bus.Exists("VT001"));
            Assert.False(bus.Exists("VT002"));

            // Edit as BtnEdit_Click does: creation fields come from the stored record.
            Material previous = bus.GetSingleId(added.MaterialId);
            bus.Update(new Material { MaterialId = previous.MaterialId, MaterialCode = "VT001", MaterialName = "Băng gạc y tế", Unit = "Cuộn", IsDeleted = false, CreatedBy = previous.CreatedBy, CreatedDt = previous.CreatedDt, UpdatedBy = 2, UpdatedDt = new DateTime(2026, 3, 5) });
            Material edited = bus.GetSingleId(added.MaterialId);
            Assert.Equal("Băng gạc y tế", edited.MaterialName);
            Assert.Equal(1, edited.CreatedBy);
            Assert.Equal(new DateTime(2026, 3, 2, 9, 30, 0), edited.CreatedDt);
            Assert.Equal(2, edited.UpdatedBy);

            // Delete as BtnDelete_Click does: the record stays, flagged.
            Material toDelete = bus.GetSingleId(added.MaterialId);
            toDelete.IsDeleted = true;
            bus.Update(toDelete);
            Assert.Empty(bus.GetAll());
            Assert.Empty(bus.Search("VT"));
            Assert.False(bus.Exists("VT001"));
            Assert.True(bus.GetSingleId(added.MaterialId).IsDeleted);
        }

        [Fact]
        public void Search_MatchesPartOfCodeOrName()
        {
            Add("VT001", "Băng gạc");
            Add("TB002", "Ống tiêm");
            Assert.Equal(new[] { "TB002" }, bus.Search("B00").Select(m => m.MaterialCode));
            Assert.Equal(new[] { "TB002" }, bus.Search("tiêm").Select(m => m.MaterialCode));
            Assert.Equal(2, bus.Search("0").Count());
        }

        [Fact]
        public void Printing_RecordsThreeLabelsACopy_ThenSpoiledCountOnNewestRecord()
        {
            Material material = Add("VT001", "Băng gạc");
            PrintedCopyLiteBus copyBus = new PrintedCopyLiteBus();
            copyBus.InsertReturnId(new PrintedCopy { MaterialId = material.MaterialId, NoOfCopies = 1 * 3, CreatedBy = 1, CreatedDt = DateTime.Now });
            int lastId = copyBus.InsertReturnId(new PrintedCopy { MaterialId = material.MaterialId, NoOfCopies = 4 * 3, CreatedBy = 1, CreatedDt = DateTime.Now });

            // BtnSaveBadStamp_Click
            int maxId = copyBus.GetMaxId();
            Assert.Equal(lastId, maxId);
            PrintedCopy printed = copyBus.GetSingleId(maxId);
            printed.BadCopies = 2;
            printed.UpdatedBy = 1;
            printed.UpdatedDt = DateTime.Now;
            copyBus.Update(printed);

            PrintedCopy stored = copyBus.GetSingleId(lastId);
            Assert.Equal(12, stored.NoOfCopies);
            Assert.Equal(2, stored.BadCopies);
            Assert.Equal(0, copyBus.GetAll().Single(c => c.PrintId != lastId).BadCopies);
        }

        [Fact]
        public void CleanLiteData_EmptiesMaterialsAndPrintedCopies()
        {
            Material material = Add("VT001", "Băng gạc");
            new PrintedCopyLiteBus().Insert(new PrintedCopy { MaterialId = material.MaterialId, NoOfCopies = 3, CreatedBy = 1, CreatedDt = DateTime.Now });

            new DbMan().CleanLiteData();

            Assert.Equal(0, bus.GetCount());
            Assert.Equal(0, new PrintedCopyLiteBus().GetCount());
            Assert.True(new SoftUserBus().IsExists("admin"));
        }

        [Fact]
        public void Provinces_GetAllAndSearch()
        {
            ProvinceBus provinceBus = new ProvinceBus();
            Assert.Equal(34, provinceBus.GetAll().Count());
            Assert.Equal(new[] { "Hà Nội", "Hà Tĩnh" }, provinceBus.Search("Hà ").Select(p => p.ProvinceName));
            Assert.Empty(provinceBus.Search("Paris"));
        }
    }
}
