/*
 * Revit add-in entry point whose startup and shutdown hooks do no work and only report success
 * back to Revit.
 */
using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;

namespace DalnoVan
{
  [Transaction(TransactionMode.Automatic)]
  [Regeneration(RegenerationOption.Automatic)]
  class AdskApplication : IExternalApplication
  {
    public Result OnStartup(UIControlledApplication application)
    {
      return Result.Succeeded;
    }

    public Result OnShutdown(UIControlledApplication application)
    {
      return Result.Succeeded;
    }
  }
}
