// The example host: it does the workstation's part, so that the library's pages open. It connects
// the data link stand-in, registers this assembly as an add-in and the four side pads, stores one
// page configuration, and opens a workbench view in a docking document and a popup page window.
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using AlarmCenter.DataCenter;
using AlarmCenter.GWWpfCustomControlLibrary;
using AvalonDock;
using ICSharpCode.Core;
using ICSharpCode.SharpDevelop.Gui;
using Microsoft.Data.Sqlite;

namespace GWExample
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application app = new Application();

            DataCenter.Connect("Data Source=:memory:");
            using (SqliteCommand command = DataCenter.db_proxy.Connection.CreateCommand())
            {
                command.CommandText = "CREATE TABLE GWAddinModule (ClassName TEXT, HelpPath TEXT);" +
                    "CREATE TABLE GWEquipPages (Pages TEXT, HelpPath TEXT);" +
                    "INSERT INTO GWAddinModule (ClassName, HelpPath) VALUES ($className, $helpPath);";
                command.Parameters.AddWithValue("$className", typeof(ExamplePage).FullName);
                command.Parameters.AddWithValue("$helpPath", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ExampleHelp.txt"));
                command.ExecuteNonQuery();
            }

            AddInTree.AddIns.Add(new AddIn(typeof(Program).Assembly));
            foreach (string pad in new string[] { "AlarmCenter.NavigationPad.NavigationPad", "RealTimeEventPad.RealTimeEventPad",
                "AlarmCenter.EquipListPad.EquipListPad", "AlarmCenter.InformationPad.InformationPad" })
            {
                WorkbenchSingleton.Workbench.PadContentCollection.Add(new PadDescriptor(pad));
            }

            DataCenter.AddPageConfigParms("ExamplePage", "E:1", typeof(ExamplePage).FullName, "Example page", "GWExample");

            // Two equipment, so the view shows looping sliding tabs; the blank title falls back
            // to the page header.
            GWPageViewContent view = new GWPageViewContent("E:1", "AlarmCenter.EquipControl.ExampleEquip(Pump room/Pump 1:1/Pump 2:2)", "");
            Window main = new Window { Title = view.TitleName, Width = 800, Height = 600 };
            main.Content = new DocumentContent { Content = view.Control };
            main.Closed += (sender, e) => view.Dispose();
            main.Show();

            // The page jumps to the alarm point after the name: viewbox height 900, at 400,300.
            new GWPageWindow("ExamplePage(2D@900,400,300)").Show();
            app.Run(main);
        }
    }

    /// <summary>
    /// A page of the kind a host's add-in holds: a bar, a pie and a fan driven by expressions.
    /// </summary>
    public class ExamplePage : GWPageContentControl
    {
        public ExamplePage()
        {
            HeaderText = "Example page";
            IsViewboxEnabled = true;
            ShowNavigationPad = true;
            ShowEquipListPad = false;

            BarChart bar = new BarChart { Width = 40, Height = 200, Orientation = Orientation.Vertical,
                NormalBrush = Brushes.SeaGreen, AlarmBrush = Brushes.Red, ValueExpression = "45 + 20", AlarmExpression = "45 + 20 > 60" };
            PieChart3D pie = new PieChart3D { Width = 300, Height = 300, PercentAExpression = "0.35" };
            GWRotationImage fan = new GWRotationImage { Width = 120, Height = 120, IsRotatingExpression = "1 = 1", RotationSpeedExpression = "0.5",
                Source = new DrawingImage(new GeometryDrawing(Brushes.SteelBlue, null, Geometry.Parse("M50,0 L60,40 100,50 60,60 50,100 40,60 0,50 40,40 Z"))) };

            Canvas canvas = new Canvas { Width = 800, Height = 600 };
            AddAt(canvas, bar, 60, 80);
            AddAt(canvas, pie, 160, 60);
            AddAt(canvas, fan, 520, 120);
            Content = canvas;
        }

        static void AddAt(Canvas canvas, UIElement element, double left, double top)
        {
            Canvas.SetLeft(element, left);
            Canvas.SetTop(element, top);
            canvas.Children.Add(element);
        }
    }
}

namespace AlarmCenter.EquipControl
{
    /// <summary>
    /// An equipment template of the kind a host's add-in holds: a bar of a value of its equipment.
    /// </summary>
    public class ExampleEquip : GWWSDControl
    {
        public ExampleEquip()
        {
            Width = 240;
            Height = 120;
            Content = new BarChart { Height = 24, NormalBrush = Brushes.SeaGreen, ValueExpression = "%EquipNo% * 30" };
        }
    }
}
