/*
 * Reports element information from the active Revit document in message boxes. It first shows the
 * name and category of each selected element. It then collects furniture family instances and
 * shows one box per instance listing its name and every parameter with its value.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace DalnoVan
{
    public class AdskCommands : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            UIApplication rvtApp = commandData.Application;
            Document doc = rvtApp.ActiveUIDocument.Document;
            Selection sel = rvtApp.ActiveUIDocument.Selection;

            // Each selected element gets its own modal box, so the user dismisses them one by one
            // before the furniture listing starts.
            ElementSet elemSet = sel.Elements;

            foreach (Element elem in elemSet)
            {
                string s = string.Format("Nome: {0}\nCategoria: {1}", elem.Name, elem.Category.Name);

                System.Windows.Forms.MessageBox.Show(s);
            }

            // Crar Filtro das categorias

            FilteredElementCollector fil = new FilteredElementCollector(doc);
            // Both filters narrow the same collector in place, so iteration yields only family
            // instances in the furniture category.
            fil.OfClass(typeof(FamilyInstance));
            fil.OfCategory(BuiltInCategory.OST_Furniture);


            System.Collections.IEnumerator elemIterator = fil.GetEnumerator();

            while (elemIterator.MoveNext())
            {
                Element elem = elemIterator.Current as Element;

                StringBuilder sb = new StringBuilder();

                sb.AppendFormat("Nome: {0}", elem.Name);

                foreach (Autodesk.Revit.DB.Parameter p in elem.Parameters)
                {
                    sb.AppendFormat("\nParametro: {0} - Valor: ", p.Definition.Name);

                    // The formatted value string comes first; when it is null, string-stored
                    // parameters fall back to their raw text, and other storage types print the
                    // fixed placeholder.
                    if(p.AsValueString()!=null)
                        sb.Append(p.AsValueString());
                    else
                    switch(p.StorageType)
                    {
                        case StorageType.String:
                            sb.Append(p.AsString());
                            break;
                        default:
                            sb.Append("Para casa");
                            break;
                    }

                                    }

                MessageBox.Show(sb.ToString());
            }


            // The command reports success no matter what was shown.
            return Result.Succeeded;
        }

    }

}
