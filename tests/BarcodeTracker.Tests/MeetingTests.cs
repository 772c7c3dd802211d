using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using BarcodeTracker.Bus;
using BarcodeTracker.DbService;
using BarcodeTracker.Entities;
using BarcodeTracker.Helpers;
using ClosedXML.Excel;
using Xunit;

namespace BarcodeTracker.Tests
{
    /// <summary>
    /// The MySQL side on MariaDB, loaded from the shipped schema, reached through the dbhost row of
    /// the shipped SQLite database: connection settings, meetings, customers, check-in and export.
    /// </summary>
    public class MeetingTests
    {
        private readonly MeetingBus meetingBus = new MeetingBus();
        private readonly PharmaBus pharmaBus = new PharmaBus();

        public MeetingTests()
        {
            TestDb.FreshMySql();
        }

        private int AddMeeting(string name)
        {
            meetingBus.Insert(new Meeting { Name = name, Location = "Hà Nội", MeetingDate = new DateTime(2026, 12, 20), CreatedDt = DateTime.Now, UpdatedDt = null, MeetingId = 0 });
            return meetingBus.GetByName(name).MeetingId;
        }

        private Pharma AddPharma(int meetingId, string ordinalNo, string barCode, string name, bool isCheckedin = false)
        {
            Pharma pharma = new Pharma { MeetingId = meetingId, OrdinalNo = ordinalNo, MedRepCode = "TDV01", PharmaBarCode = barCode, PharmaCode = "NT" + ordinalNo, PharmaName = name, Province = "Hà Nội", MedRepName = "Nguyễn Văn An", IsCheckedin = isCheckedin, Note = "" };
            pharma.PharmaId = pharmaBus.InsertReturnId(pharma);
            return pharma;
        }

        [Fact]
        public void ConnectionSettings_SavedAsFrmMyDbConDoes_DecideWhetherMySqlOpens()
        {
            DbHostBus hostBus = new DbHostBus();
            DbHost host = hostBus.GetSingleOrDefault();
            Assert.Equal("localhost", host.Server);
            Assert.True(host.IsDefault);
            Assert.True(DbUtils.CheckMySqlCon());

            host.DbUserPass = "wrong";
            Assert.Equal(1, hostBus.Update(host));
            Assert.Equal("wrong", hostBus.GetSingleOrDefault().DbUserPass);
            Assert.False(DbUtils.CheckMySqlCon());
            Assert.StartsWith("Từ chối truy cập", GlobalParams.ErrorMessage);

            host.DbUserPass = "btpass";
            host.DbPort = "1";
            hostBus.Update(host);
            Assert.False(DbUtils.CheckMySqlCon());
            Assert.StartsWith("Không kết nối tới được máy chủ", GlobalParams.ErrorMessage);
        }

        [Fact]
        public void Meetings_AddEditDelete_AndDropdownMapsIdToName()
        {
            int id = AddMeeting("Hội nghị khách hàng 2026");
            int other = AddMeeting("Hội nghị miền Nam");

            // BtnEdit_Click carries the stored CreatedDt across.
            Meeting stored = meetingBus.GetSingleId(id);
            meetingBus.Update(new Meeting { MeetingId = id, Name = "Hội nghị tri ân", Location = "Đà Nẵng", MeetingDate = new DateTime(2026, 12, 27), CreatedDt = stored.CreatedDt, UpdatedDt = DateTime.Now });
            Meeting edited = meetingBus.GetSingleId(id);
            Assert.Equal("Đà Nẵng", edited.Location);
            Assert.Equal(new DateTime(2026, 12, 27), edited.MeetingDate);
            Assert.Equal(stored.CreatedDt, edited.CreatedDt);
            Assert.NotNull(edited.UpdatedDt);

            Assert.Equal(new Dictionary<int, string> { { other, "Hội nghị miền Nam" }, { id, "Hội nghị tri ân" } }, Dropdowns.Meetings());

            meetingBus.Delete(id);
            Assert.Equal(new[] { other }, meetingBus.GetAll().Select(m => m.MeetingId));
        }

        [Fact]
        public void Customers_AddEditDelete()
        {
            int meetingId = AddMeeting("Hội nghị khách hàng 2026");
            pharmaBus.Insert(new Pharma { MeetingId = meetingId, OrdinalNo = "1", MedRepCode = "TDV01", PharmaBarCode = "8930000000011", PharmaCode = "NT1", PharmaName = "Nhà thuốc Hồng Phúc", Province = "Hà Nội", MedRepName = "Nguyễn Văn An", IsCheckedin = false, Note = "" });
            Pharma added = pharmaBus.GetByMeeting(meetingId).Single();

            // BtnEdit_Click builds the whole row from the inputs.
            pharmaBus.Update(new Pharma { PharmaId = added.PharmaId, MeetingId = meetingId, OrdinalNo = "2", MedRepCode = "TDV02", PharmaBarCode = "8930000000028", PharmaCode = "NT2", PharmaName = "Nhà thuốc Minh Châu", Province = "Huế", MedRepName = "Trần Thị Bình", IsCheckedin = true, Note = "Đến sớm" });
            Pharma edited = pharmaBus.GetSingleId(added.PharmaId);
            Assert.Equal("2", edited.OrdinalNo);
            Assert.Equal("Nhà thuốc Minh Châu", edited.PharmaName);
            Assert.Equal("Huế", edited.Province);
            Assert.True(edited.IsCheckedin);
            Assert.Equal("Đến sớm", edited.Note);

            pharmaBus.Delete(added.PharmaId);
            Assert.Empty(pharmaBus.GetByMeeting(meetingId));
        }

        [Fact]
        public void CheckIn_ScanMovesPharmacyToCheckedIn_OnlyWithinItsMeeting()
        {
            int meetingId = AddMeeting("Hội nghị khách hàng 2026");
            int otherMeeting = AddMeeting("Hội nghị miền Nam");
            Pharma pharma = AddPharma(meetingId, "1", "8930000000011", "Nhà thuốc Hồng Phúc");
            AddPharma(meetingId, "2", "8930000000028", "Nhà thuốc Minh Châu");
            AddPharma(otherMeeting, "1", "8930000000035", "Nhà thuốc An Khang");

            Pharma scanned = pharmaBus.GetByBarcode(meetingId, "8930000000011");
            Assert.Equal(pharma.PharmaId, scanned.PharmaId);
            pharmaBus.UpdateChecking(true, scanned.PharmaId);
            Assert.Equal(new[] { pharma.PharmaId }, pharmaBus.GetByCheckin(meetingId, true).Select(p => p.PharmaId));
            Assert.Equal(new[] { "8930000000028" }, pharmaBus.GetByCheckin(meetingId, false).Select(p => p.PharmaBarCode));

            Assert.Equal(0, pharmaBus.GetByBarcode(meetingId, "8930000000035").PharmaId);

            pharmaBus.UpdateNote("Mang theo 2 khách", scanned.PharmaId);
            Pharma noted = pharmaBus.GetSingleId(scanned.PharmaId);
            Assert.Equal("Mang theo 2 khách", noted.Note);
            Assert.True(noted.IsCheckedin);
        }

        [Fact]
        public void SearchCheckedIn_MatchesOrdinalExactly_BarcodeOrNameByPart_CheckedInOnly()
        {
            int meetingId = AddMeeting("Hội nghị khách hàng 2026");
            AddPharma(meetingId, "1", "8930000000011", "Nhà thuốc Hồng Phúc", true);
            AddPharma(meetingId, "12", "8930000000028", "Nhà thuốc Minh Châu", true);
            AddPharma(meetingId, "3", "8930000000035", "Nhà thuốc Hồng Nhung", false);

            Assert.Equal(new[] { "1" }, pharmaBus.SearchCheckedIn(meetingId, "1").Select(p => p.OrdinalNo));
            Assert.Equal(new[] { "12" }, pharmaBus.SearchCheckedIn(meetingId, "0028").Select(p => p.OrdinalNo));
            Assert.Equal(new[] { "1" }, pharmaBus.SearchCheckedIn(meetingId, "Hồng").Select(p => p.OrdinalNo));
            Assert.Empty(pharmaBus.SearchCheckedIn(meetingId, "Nhung"));
        }

        [Fact]
        public void Export_WritesVietnameseHeadersAndOneRowAPharmacy()
        {
            int meetingId = AddMeeting("Hội nghị khách hàng 2026");
            AddPharma(meetingId, "1", "8930000000011", "Nhà thuốc Hồng Phúc", true);
            AddPharma(meetingId, "2", "8930000000028", "Nhà thuốc Minh Châu", false);
            AddPharma(meetingId, "3", "8930000000035", "Nhà thuốc An Khang", false);
            string[] headers = { "STT", "Mã TDV", "Barcode NT", "Mã NT", "Tên NT", "Tỉnh", "Tên TDV", "Trạng thái", "Ghi chú" };

            foreach ((DataTable table, string[] names) in new[]
            {
                (pharmaBus.GetTableByMeeting(meetingId), new[] { "Nhà thuốc Hồng Phúc", "Nhà thuốc Minh Châu", "Nhà thuốc An Khang" }),
                (pharmaBus.GetCheckedInTableByMeeting(meetingId), new[] { "Nhà thuốc Hồng Phúc" }),
                (pharmaBus.GetUnCheckedInTableByMeeting(meetingId), new[] { "Nhà thuốc Minh Châu", "Nhà thuốc An Khang" }),
            })
            {
                string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsx");
                using (XLWorkbook wb = new XLWorkbook())
                {
                    wb.AddWorksheet(table, "Sheet1");
                    wb.SaveAs(file);
                }

                using (XLWorkbook read = new XLWorkbook(file))
                {
                    IXLWorksheet sheet = read.Worksheet("Sheet1");
                    Assert.Equal(headers, sheet.Row(1).Cells(1, 9).Select(c => c.GetString()));
                    Assert.Equal(names, sheet.RowsUsed().Skip(1).Select(r => r.Cell(5).GetString()));
                }
                File.Delete(file);
            }
        }

        [Fact]
        public void MySqlMaterialAndPrintedCopy_ReadBackThroughJoinedView()
        {
            MaterialBus materialBus = new MaterialBus();
            int materialId = materialBus.InsertReturnId(new Material { MaterialCode = "VT001", MaterialName = "Băng gạc", Unit = "Hộp", CreatedBy = 1, CreatedDt = new DateTime(2026, 3, 2) });
            Assert.True(materialBus.Exists("VT001"));
            PrintedCopyBus copyBus = new PrintedCopyBus();
            int printId = copyBus.InsertReturnId(new PrintedCopy { MaterialId = materialId, NoOfCopies = 6, CreatedBy = 1, CreatedDt = new DateTime(2026, 3, 3) });
            Assert.Equal(printId, copyBus.GetMaxId());

            var view = new PrintedCopyViewBus().GetAll().Single();
            Assert.Equal(printId, view.PrintId);
            Assert.Equal("VT001", view.MaterialCode);
            Assert.Equal("Băng gạc", view.MaterialName);
            Assert.Equal(6, view.NoOfCopies);
            Assert.Equal(new DateTime(2026, 3, 3), view.CreatedDt);
        }
    }
}
