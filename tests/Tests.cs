/*
 * Runs the stubbed Revit host once, in the static constructor, over the add-in manifest and a
 * sample model, capturing console text into Output and the text of every message box into Boxes;
 * each fact then checks a slice of those two captures. The timer has to start before Main, because
 * each message box blocks the host until the tick handler closes it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

public class Tests
{
  static readonly string Output;
  static readonly List<string> Boxes = new List<string>();

  // Runs the host once over the manifest and the sample model, reading and closing each message box.
  static Tests()
  {
    // Polls every 50 ms; a WinForms timer ticks on the UI thread, so it still fires while a modal
    // box runs its own message loop.
    var timer = new Timer { Interval = 50 };
    timer.Tick += (sender, e) =>
    {
      // ToList copies the open forms first, because closing a form removes it from OpenForms while
      // the loop runs.
      foreach (Form box in Application.OpenForms.Cast<Form>().ToList())
      {
        Boxes.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
        box.Close();
      }
    };
    timer.Start();
    var writer = new StringWriter();
    Console.SetOut(writer);
    string folder = AppDomain.CurrentDomain.BaseDirectory;
    Autodesk.Revit.Host.Main(new[] { Path.Combine(folder, "DalnoVan.addin"), Path.Combine(folder, "../../../../stubs/Revit/model.txt") });
    timer.Stop();
    // Carriage returns are dropped so the expected strings can use bare newlines on any platform.
    Output = writer.ToString().Replace("\r", "");
  }

  [Fact]
  public void ApplicationStartsAndShutsDown()
  {
    Assert.StartsWith("DalnoVan.AdskApplication: Succeeded\n", Output);
    // The host reports shutdowns only after every manifest entry has run, so the application's
    // line comes last.
    Assert.EndsWith("DalnoVan.AdskCommands: Succeeded\nDalnoVan.AdskApplication: Succeeded\n", Output);
  }

  [Fact]
  public void AdskCommandShowsEachSelectedElement()
  {
    Assert.Contains("Element information\nName: Wall 1\nCategory: Walls\nElement information\nName: Door A\nCategory: Doors\n"
      + "Element information\nName: Desk\nCategory: Furniture\nDoor info", Output);
  }

  [Fact]
  public void AdskCommandReportsOnlyDoorInstances()
  {
    Assert.Contains("Door info\nName: Door A\nParameter Mark - Value: D1\nParameter Width - Value: 0.9\n"
      + "Parameter Level - Value: ToDo: Homework\nParameter Comments - Value: ToDo: Homework\n"
      + "Door info\nName: Door B\nParameter Mark - Value: D2\nParameter Width - Value: 1.2\nDalnoVan.AdskCommand: Succeeded\n", Output);
  }

  [Fact]
  public void AdskCommandsShowsEachSelectedElement()
  {
    Assert.Equal(new[] { "Nome: Wall 1\nCategoria: Walls", "Nome: Door A\nCategoria: Doors", "Nome: Desk\nCategoria: Furniture" }, Boxes.Take(3));
  }

  [Fact]
  public void AdskCommandsReportsOnlyFurnitureInstances()
  {
    Assert.Equal(new[] { "Nome: Desk\nParametro: Mark - Valor: F1\nParametro: Height - Valor: 0.75\n"
      + "Parametro: Count - Valor: 2\nParametro: Comments - Valor: Para casa", "Nome: Chair\nParametro: Count - Valor: 4" }, Boxes.Skip(3));
  }
}
