/*
 * Three thin service classes sit between the forms and data access. Each one builds its own DAO in
 * its constructor and passes every call to it unchanged, returning the DAO's result as it is. The
 * material and printed-copy classes handle insert, update, delete, counting, paging and lookups.
 * The printed-copy view class serves the read-only report queries that the report forms bind to
 * grids. None of the methods adds validation, caching or error handling, so any exception thrown
 * by a DAO reaches the caller directly.
 */
using BarcodeTracker.Entities;
using BarcodeTracker.LiteDal;
using System;
using System.Collections.Generic;
using System.Data;

namespace BarcodeTracker.LiteBus
{
    public class MaterialLiteBus
    {
        /// <summary>
        /// Created once for each bus instance and used by every method below.
        /// </summary>
        private MaterialLiteDao dao;

        public MaterialLiteBus() 
        {
            dao = new MaterialLiteDao();
        }

        /// <summary>
        /// The returned int comes straight from the DAO, which decides what it means.
        /// </summary>
        public int Insert(Material material)
        {
            return dao.Insert(material);
        }

        public int InsertReturnId(Material material)
        {
            return dao.InsertReturnId(material);
        }

        public int Update(Material material)
        {
            return dao.Update(material);
        }

        public int Delete(int id)
        {
            return dao.Delete(id);
        }

        public int GetCount()
        {
            return dao.GetCount();
        }

        /// <summary>
        /// startIndex and rowCount pass through as given; any bounds checks or offset arithmetic
        /// belong to the DAO.
        /// </summary>
        public IEnumerable<Material> GetPaged(int startIndex, int rowCount)
        {
            return dao.GetPaged(startIndex, rowCount);
        }

        public IEnumerable<Material> GetAll()
        {
            return dao.GetAll();
        }

        public Material GetSingleId(int id)
        {
            return dao.GetSingleId(id);
        }

        /// <summary>
        /// Looks up by code rather than by id; the bus adds no logic of its own to the answer.
        /// </summary>
        public bool Exists(string code)
        {
            return dao.Exists(code);
        }

        /// <summary>
        /// The keyword goes to the DAO untouched, with no trimming or empty-string check here.
        /// </summary>
        public IEnumerable<Material> Search(string keyWord)
        {
            return dao.Search(keyWord);
        }
    }

    public class PrintedCopyLiteBus
    {
        /// <summary>
        /// A separate DAO instance owned by this bus, created in the constructor.
        /// </summary>
        private PrintedCopyLiteDao dao;

        public PrintedCopyLiteBus() 
        {
            dao = new PrintedCopyLiteDao();
        }

        public int Insert(PrintedCopy copy)
        {
            return dao.Insert(copy);
        }

        public int InsertReturnId(PrintedCopy copy)
        {
            return dao.InsertReturnId(copy);
        }

        public int Update(PrintedCopy copy)
        {
            return dao.Update(copy);
        }

        public int Delete(int id)
        {
            return dao.Delete(id);
        }

        public int GetCount()
        {
            return dao.GetCount();
        }

        /// <summary>
        /// Paging arguments are forwarded unchanged, exactly as in the material bus.
        /// </summary>
        public IEnumerable<PrintedCopy> GetPaged(int startIndex, int rowCount)
        {
            return dao.GetPaged(startIndex, rowCount);
        }

        public IEnumerable<PrintedCopy> GetAll()
        {
            return dao.GetAll();
        }

        public PrintedCopy GetSingleId(int id)
        {
            return dao.GetSingleId(id);
        }

        /// <summary>
        /// Returns the DAO's highest-id result with nothing added around it.
        /// </summary>
        public int GetMaxId()
        {
            return dao.GetMaxId();
        }
    }

    public class PrintedCopyViewLiteBus
    {
        /// <summary>
        /// Every report method on this DAO opens and disposes its own connection, so calls through
        /// this bus share no open database state.
        /// </summary>
        private PrintedCopyViewLiteDao dao;

        public PrintedCopyViewLiteBus()
        {
            dao = new PrintedCopyViewLiteDao();
        }

        public IEnumerable<ViewModels.PrintedCopyView> GetAll()
        {
            return dao.GetAll();
        }

        /// <summary>
        /// Returns typed rows. The grouped reports below return DataTable objects whose columns
        /// come from each query's SELECT list.
        /// </summary>
        public IEnumerable<ViewModels.PrintedCopyView> DetailsFilter(DateTime fromDate, DateTime toDate)
        {
            return dao.DetailsFilter(fromDate,toDate);
        }

        public DataTable GetByUser()
        {
            return dao.GetByUser();
        }

        public DataTable UserFilters(DateTime fromDate, DateTime toDate)
        {
            return dao.UserFilters(fromDate,toDate);
        }

        public DataTable GetByMaterials()
        {
            return dao.GetByMaterials();
        }

        public DataTable MaterialsFilter(DateTime fromDate, DateTime toDate)
        {
            return dao.MaterialsFilter(fromDate,toDate);
        }

        /// <summary>
        /// Each Rep method covers all records, and its matching Filter method adds an inclusive
        /// CreatedDt range; both pass their arguments through unchanged.
        /// </summary>
        public DataTable RepByDate() 
        {
            return dao.RepByDate();
        }

        public DataTable DateFilter(DateTime fromDate, DateTime toDate)
        {
            return dao.DateFilter(fromDate,toDate);
        }

        public DataTable RepByWeek()
        {
            return dao.RepByWeek();
        }

        public DataTable WeekFilter(DateTime fromDate, DateTime toDate)
        {
            return dao.WeekFilter(fromDate,toDate);
        }

        public DataTable RepByMonth()
        {
            return dao.RepByMonth();
        }

        public DataTable MonthFilter(DateTime fromDate, DateTime toDate)
        {
            return dao.MonthFilter(fromDate,toDate);
        }
    }
}
