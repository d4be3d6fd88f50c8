using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using Autodesk.Revit;

namespace DalnoVan
{
    /// <summary>
    /// Revit external command: shows each selected element, then one message box per furniture
    /// family instance with its parameters.
    /// </summary>
    public class AdskCommands : IExternalCommand
    {
        public IExternalCommand.Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            Autodesk.Revit.Application rvtApp = commandData.Application;
            Document doc = rvtApp.ActiveDocument;
            Selection sel = doc.Selection;

            ElementSet elemSet = sel.Elements;

            foreach (Element elem in elemSet)
            {
                // Throws if a selected element has no category, since Category is used without a
                // null check.
                string s = string.Format("Nome: {0}\nCategoria: {1}", elem.Name, elem.Category.Name);

                System.Windows.Forms.MessageBox.Show(s);
            }

            // Crar Filtro das categorias

            Autodesk.Revit.TypeFilter typeFilter = commandData.Application.Create
                .Filter.NewTypeFilter(typeof(Autodesk.Revit.Elements.FamilyInstance));
            Autodesk.Revit.CategoryFilter catFilter = commandData.Application.Create.Filter
                .NewCategoryFilter(Autodesk.Revit.BuiltInCategory.OST_Furniture);

            // Both filters must match, so only family instances in the furniture category are
            // returned.
            Autodesk.Revit.Filter fil = commandData.Application.Create.Filter
                .NewLogicAndFilter(typeFilter, catFilter);

            Autodesk.Revit.ElementIterator elemIterator = doc.get_Elements(fil);

            while (elemIterator.MoveNext())
            {
                // The cast yields null for a non-Element item, and elem.Name would then throw.
                Element elem = elemIterator.Current as Element;

                StringBuilder sb = new StringBuilder();

                sb.AppendFormat("Nome: {0}", elem.Name);

                foreach (Autodesk.Revit.Parameter p in elem.Parameters)
                {
                    sb.AppendFormat("\nParametro: {0} - Valor: ", p.Definition.Name);

                    // Prefer the formatted value string; when it is null, fall back by storage
                    // type.
                    if(p.AsValueString()!=null)
                        sb.Append(p.AsValueString());
                    else
                    switch(p.StorageType)
                    {
                        case Autodesk.Revit.Parameters.StorageType.String:
                            sb.Append(p.AsString());
                            break;
                        // Only string parameters are printed raw; other storage types get a fixed
                        // placeholder.
                        default:
                            sb.Append("Para casa");
                            break;
                    }

                                    }

                MessageBox.Show(sb.ToString());
            }


            // Always reports success, even when nothing was selected or found.
            return IExternalCommand.Result.Succeeded;
        }

    }

}
