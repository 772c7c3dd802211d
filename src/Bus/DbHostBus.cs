using BarcodeTracker.DbService;
using BarcodeTracker.Entities;

namespace BarcodeTracker.Bus
{
public class DbHostBus
{
  private DbHostDao hostBus;
  public DbHostBus()
  {
    hostBus = new DbHostDao();
  }
  public int Update(DbHost host)
  {
    return hostBus.Update(host);
  }
  public DbHost GetSingleOrDefault()
  {
    return hostBus.GetSingleOrDefault();
  }
}
}
