// A stand-in for the Revit host: the API members the add-in calls, and a Main that plays the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Autodesk.Revit.Attributes
{
  public enum TransactionMode { Automatic }
  public enum RegenerationOption { Automatic }
  public class TransactionAttribute : Attribute { public TransactionAttribute(TransactionMode mode) { } }
  public class RegenerationAttribute : Attribute { public RegenerationAttribute(RegenerationOption option) { } }
}

namespace Autodesk.Revit.UI
{
  public enum Result { Succeeded }
  public interface IExternalApplication
  {
    Result OnStartup(UIControlledApplication application);
    Result OnShutdown(UIControlledApplication application);
  }
  public interface IExternalCommand { Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements); }
  public class UIControlledApplication { }
  public class ExternalCommandData { public UIApplication Application; }
  public class UIApplication { public UIDocument ActiveUIDocument; }
  public class UIDocument { public Document Document; public Selection.Selection Selection; }
  public static class TaskDialog
  {
    /// <summary>
    /// Writes the title and text to the console and returns at once, unlike Revit's
    /// TaskDialog.Show, which opens a modal dialog; the tests read the command's report from this
    /// output.
    /// </summary>
    public static void Show(string title, string text) { Console.WriteLine(title + "\n" + text); }
  }
}

namespace Autodesk.Revit.UI.Selection
{
  public class Selection { public ElementSet Elements; }
}

namespace Autodesk.Revit.DB
{
  public enum BuiltInCategory { OST_Doors, OST_Furniture }
  public enum StorageType { None, Integer, Double, String }
  public class ElementSet : List<Element> { }
  public class Category { public string Name; }
  public class Definition { public string Name; }
  public class Element { public string Name; public Category Category; public List<Parameter> Parameters = new List<Parameter>(); }
  public class FamilyInstance : Element { }
  public class Document { public List<Element> Elements = new List<Element>(); public ElementSet Selected = new ElementSet(); }

  public class Parameter
  {
    public Definition Definition = new Definition();
    public StorageType StorageType;
    public string Value;
    public string AsString() { return Value; }
    public double AsDouble() { return double.Parse(Value, CultureInfo.InvariantCulture); }
    public string AsValueString() { return StorageType == StorageType.String || StorageType == StorageType.None ? null : Value; }
  }

  public class FilteredElementCollector : IEnumerable<Element>
  {
    IEnumerable<Element> elements;
    public FilteredElementCollector(Document document) { elements = document.Elements; }
    public FilteredElementCollector OfClass(Type type)
    {
      elements = elements.Where(type.IsInstanceOfType);
      return this;
    }
    public FilteredElementCollector OfCategory(BuiltInCategory category)
    {
      // Matches by putting OST_ in front of the category's name, unlike Revit, which filters on
      // the built-in category's id; a model category named Doors matches OST_Doors, and an element
      // with no category never matches.
      elements = elements.Where(e => e.Category != null && "OST_" + e.Category.Name == category.ToString());
      return this;
    }
    public IEnumerator<Element> GetEnumerator() { return elements.GetEnumerator(); }
    IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
  }
}

namespace Autodesk.Revit
{
  public static class Host
  {
    // Revit.exe MANIFEST MODEL; a model line is [*]Class|Category|Name|param=value|..., * selects it.
    public static void Main(string[] args)
    {
      var document = new Document();
      foreach (string line in File.ReadAllLines(args[1]))
      {
        string[] fields = line.TrimStart('*').Split('|');
        Element element = fields[0] == "FamilyInstance" ? new FamilyInstance() : new Element();
        element.Category = fields[1] == "" ? null : new Category { Name = fields[1] };
        element.Name = fields[2];
        foreach (string[] pair in fields.Skip(3).Select(f => f.Split(new[] { '=' }, 2)))
        {
          var parameter = new Parameter { Value = pair[1] };
          parameter.Definition.Name = pair[0];
          parameter.StorageType = pair[1] == "" ? StorageType.None
            : int.TryParse(pair[1], out _) ? StorageType.Integer
            : double.TryParse(pair[1], NumberStyles.Float, CultureInfo.InvariantCulture, out _) ? StorageType.Double
            : StorageType.String;
          element.Parameters.Add(parameter);
        }
        document.Elements.Add(element);
        if (line.StartsWith("*")) document.Selected.Add(element);
      }
      var uiDocument = new UIDocument { Document = document, Selection = new UI.Selection.Selection { Elements = document.Selected } };
      var data = new ExternalCommandData { Application = new UIApplication { ActiveUIDocument = uiDocument } };
      var application = new UIControlledApplication();
      var started = new List<IExternalApplication>();
      string folder = Path.GetDirectoryName(Path.GetFullPath(args[0]));
      foreach (XElement entry in XDocument.Load(args[0]).Root.Elements("AddIn"))
      {
        string name = (string)entry.Element("FullClassName");
        object addIn = Assembly.LoadFrom(Path.Combine(folder, (string)entry.Element("Assembly"))).CreateInstance(name);
        string message = null;
        Result result;
        if ((string)entry.Attribute("Type") == "Application")
        {
          started.Add((IExternalApplication)addIn);
          result = ((IExternalApplication)addIn).OnStartup(application);
        }
        else result = ((IExternalCommand)addIn).Execute(data, ref message, new ElementSet());
        Console.WriteLine(name + ": " + result);
      }
      foreach (IExternalApplication addIn in started)
        Console.WriteLine(addIn.GetType().FullName + ": " + addIn.OnShutdown(application));
    }
  }
}
