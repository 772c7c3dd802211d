/*
 * Forwards Material create, update, delete, count, paging, lookup, code-existence and search calls
 * unchanged to a MaterialDao that each MaterialBus builds in its constructor and keeps for its
 * lifetime. No method adds validation or changes arguments or results, so return values and
 * exceptions are whatever MaterialDao produces.
 */
using System.Collections.Generic;
using BarcodeTracker.Dal;
using BarcodeTracker.Entities;

namespace BarcodeTracker.Bus
{
public class MaterialBus
{
  MaterialDao dao;
  public MaterialBus()
  {
    dao = new MaterialDao();
  }

       public int Insert( Material material)
    {
        return dao.Insert( material);
    }

      public int InsertReturnId( Material material)
    {
        return dao.InsertReturnId( material);
    }

    public int Update( Material material)
    {
        return dao.Update( material);
    }

    public int Delete( int id)
    {
        return dao.Delete( id);
    }
       public int GetCount()
    {
      return dao.GetCount();
    }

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
    public bool Exists(string code)
    {
      return dao.Exists(code);
    }

    public IEnumerable<Material> Search(string keyWord)
    {
      return dao.Search(keyWord);
    }
  }
}
