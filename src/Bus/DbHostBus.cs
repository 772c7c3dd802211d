/*
 * Passes DbHost updates and the single-or-default lookup straight to a DbHostDao created with each
 * instance.
 */
using BarcodeTracker.DbService;
using BarcodeTracker.Entities;

namespace BarcodeTracker.Bus
{
public class DbHostBus
{
  private DbHostDao hostDao;
  public DbHostBus()
  {
    hostDao = new DbHostDao();
  }
  public int Update(DbHost host)
  {
    return hostDao.Update(host);
  }
  public DbHost GetSingleOrDefault()
  {
    return hostDao.GetSingleOrDefault();
  }
}
}
