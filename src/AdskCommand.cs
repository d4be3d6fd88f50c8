/*
 * Revit command that shows one dialog per selected element with its name and category. It then
 * lists every door family instance in the active document and shows one dialog per door with its
 * parameters.
 */
using System;
using System.Linq;
using System.Text;
using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace DalnoVan
{
  [Transaction(TransactionMode.Automatic)]
  [Regeneration(RegenerationOption.Automatic)]
  public class AdskCommand : IExternalCommand
  {
    public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
    {
      UIApplication uiapp = commandData.Application;
      UIDocument uiDoc = uiapp.ActiveUIDocument;
      Selection sel = uiDoc.Selection;

      // Each dialog is modal, so the user closes one before the next element is shown.
      foreach (Element e in sel.Elements)
      {
        string msg = string.Format("Name: {0}\nCategory: {1}", e.Name, e.Category.Name);
        TaskDialog.Show("Element information", msg);
      }

      Document document = uiDoc.Document;
      FilteredElementCollector fec = new FilteredElementCollector(document);
      // Both filters narrow the same collector, so only door family instances remain.
      fec.OfClass(typeof(FamilyInstance));
      fec.OfCategory(BuiltInCategory.OST_Doors);

      foreach (FamilyInstance fi in fec)
      {
        var sb = new StringBuilder();
        sb.AppendFormat("Name: {0}", fi.Name);
        foreach (Autodesk.Revit.DB.Parameter param in fi.Parameters)
        {
          sb.AppendFormat("\nParameter {0} - Value: ", param.Definition.Name);
          // Only string and double values are printed; integer, element-id and other storage types
          // fall to the default placeholder.
          switch (param.StorageType)
          {
            case StorageType.String:
              sb.Append(param.AsString());
              break;
            case StorageType.Double:
              sb.Append(param.AsDouble().ToString());
              break;
            default:
              sb.Append("ToDo: Homework");
              break;
          }
        }
        TaskDialog.Show("Door info", sb.ToString());
      }

      return Result.Succeeded;
    }
  }
}
