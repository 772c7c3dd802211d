using System;
using System.Data;
using System.Linq;
using BarcodeTracker.Bus;
using BarcodeTracker.Entities;
using BarcodeTracker.LiteBus;
using Xunit;

namespace BarcodeTracker.Tests
{
    /// <summary>
    /// The six report windows' queries over copies printed by two users of two materials, on days
    /// in different weeks and months.
    /// </summary>
    public class ReportTests
    {
        private static readonly DateTime From = new DateTime(2026, 1, 6, 11, 0, 0);
        private static readonly DateTime To = new DateTime(2026, 2, 10, 9, 0, 0);
        private readonly PrintedCopyViewLiteBus bus;

        public ReportTests()
        {
            TestDb.FreshLite();
            new SoftUserBus().Insert(new SoftUser { UserName = "lan", UserPass = "-", Role = "user" });
            MaterialLiteBus materialBus = new MaterialLiteBus();
            int a = materialBus.InsertReturnId(new Material { MaterialCode = "A", MaterialName = "Băng gạc", CreatedBy = 1, CreatedDt = DateTime.Now });
            int b = materialBus.InsertReturnId(new Material { MaterialCode = "B", MaterialName = "Ống tiêm", CreatedBy = 1, CreatedDt = DateTime.Now });
            PrintedCopyLiteBus copyBus = new PrintedCopyLiteBus();
            copyBus.Insert(new PrintedCopy { MaterialId = a, NoOfCopies = 3, BadCopies = 1, CreatedBy = 1, CreatedDt = new DateTime(2026, 1, 5, 10, 0, 0) });
            copyBus.Insert(new PrintedCopy { MaterialId = a, NoOfCopies = 6, BadCopies = 0, CreatedBy = 1, CreatedDt = From });
            copyBus.Insert(new PrintedCopy { MaterialId = a, NoOfCopies = 9, BadCopies = 2, CreatedBy = 2, CreatedDt = To });
            copyBus.Insert(new PrintedCopy { MaterialId = b, NoOfCopies = 12, BadCopies = 0, CreatedBy = 2, CreatedDt = new DateTime(2026, 2, 10, 15, 0, 0) });
            copyBus.Insert(new PrintedCopy { MaterialId = b, NoOfCopies = 15, BadCopies = 3, CreatedBy = 1, CreatedDt = new DateTime(2026, 3, 16, 8, 0, 0) });
            bus = new PrintedCopyViewLiteBus();
        }

        /// <summary>
        /// Each row as its cells joined by "|", in the table's order.
        /// </summary>
        private static string[] Rows(DataTable table)
        {
            return table.Rows.Cast<DataRow>().Select(r => string.Join("|", r.ItemArray)).ToArray();
        }

        [Fact]
        public void Details_ListsEveryCopyNewestFirst_FilterKeepsInclusiveRange()
        {
            Assert.Equal(new[] { "B|admin|15", "B|lan|12", "A|lan|9", "A|admin|6", "A|admin|3" },
                bus.GetAll().Select(v => v.MaterialCode + "|" + v.UserName + "|" + v.NoOfCopies));
            Assert.Equal(new[] { "A|lan|9", "A|admin|6" },
                bus.DetailsFilter(From, To).Select(v => v.MaterialCode + "|" + v.UserName + "|" + v.NoOfCopies));
        }

        [Fact]
        public void ByUser_TotalsEachUserAndMaterial()
        {
            Assert.Equal(new[] { "admin|A|Băng gạc|9|1", "admin|B|Ống tiêm|15|3", "lan|A|Băng gạc|9|2", "lan|B|Ống tiêm|12|0" },
                Rows(bus.GetByUser()));
            Assert.Equal(new[] { "admin|A|Băng gạc|6|0", "lan|A|Băng gạc|9|2" }, Rows(bus.UserFilters(From, To)));
        }

        [Fact]
        public void ByProduct_TotalsEachMaterial()
        {
            Assert.Equal(new[] { "A|Băng gạc|18|3", "B|Ống tiêm|27|3" }, Rows(bus.GetByMaterials()));
            Assert.Equal(new[] { "A|Băng gạc|15|2" }, Rows(bus.MaterialsFilter(From, To)));
        }

        [Fact]
        public void ByDate_TotalsEachDayAndMaterial_LatestDayFirst()
        {
            Assert.Equal(new[] { "2026-03-16|B|Ống tiêm|15|3", "2026-02-10|A|Băng gạc|9|2", "2026-02-10|B|Ống tiêm|12|0", "2026-01-06|A|Băng gạc|6|0", "2026-01-05|A|Băng gạc|3|1" },
                Rows(bus.RepByDate()));
            Assert.Equal(new[] { "2026-02-10|A|Băng gạc|9|2", "2026-01-06|A|Băng gạc|6|0" }, Rows(bus.DateFilter(From, To)));
        }

        [Fact]
        public void ByWeek_TotalsEachMondayWeekAndMaterial()
        {
            Assert.Equal(new[] { "11|B|Ống tiêm|15|3", "06|A|Băng gạc|9|2", "06|B|Ống tiêm|12|0", "01|A|Băng gạc|9|1" },
                Rows(bus.RepByWeek()));
            Assert.Equal(new[] { "06|A|Băng gạc|9|2", "01|A|Băng gạc|6|0" }, Rows(bus.WeekFilter(From, To)));
        }

        [Fact]
        public void ByMonth_TotalsEachMonthAndMaterial()
        {
            Assert.Equal(new[] { "03|B|Ống tiêm|15|3", "02|A|Băng gạc|9|2", "02|B|Ống tiêm|12|0", "01|A|Băng gạc|9|1" },
                Rows(bus.RepByMonth()));
            Assert.Equal(new[] { "02|A|Băng gạc|9|2", "01|A|Băng gạc|6|0" }, Rows(bus.MonthFilter(From, To)));
        }
    }
}
