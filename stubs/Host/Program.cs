// Stand-in for Revit as the host of the add-in (not Autodesk's code): reads the add-in manifest,
// starts its application, opens a model file and runs one command as a ribbon click would.
using System;
using System.IO;
using System.Reflection;
using System.Xml.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace RevitHost
{
    public static class Program
    {
        /// <summary>
        /// Arguments: the model file, the command's class and its availability class.
        /// </summary>
        [STAThread]
        public static int Main(string[] args)
        {
            if (args.Length != 3)
            {
                Console.Error.WriteLine("usage: RevitHost <model file> <command class> <availability class>");
                return 2;
            }

            string folder = AppDomain.CurrentDomain.BaseDirectory;
            XElement addIn = XDocument.Load(Path.Combine(folder, "LevelUp.addin")).Root.Element("AddIn");
            Assembly assembly = Assembly.LoadFrom(Path.Combine(folder, addIn.Element("Assembly").Value));

            UIControlledApplication controlled = new UIControlledApplication();
            IExternalApplication application = (IExternalApplication)assembly.CreateInstance(addIn.Element("FullClassName").Value);
            Run("OnStartup", () => application.OnStartup(controlled));

            UIApplication uiApplication = new UIApplication(new Autodesk.Revit.ApplicationServices.Application());
            uiApplication.OpenAndActivateDocument(args[0]);

            IExternalCommandAvailability availability = (IExternalCommandAvailability)assembly.CreateInstance(args[2]);
            // Revit passes the categories of the current selection to IsCommandAvailable, but this
            // host always passes an empty set. It also ignores the message that a failing command
            // returns, which Revit shows to the user.
            bool available = availability.IsCommandAvailable(uiApplication, new CategorySet());
            Console.WriteLine(args[2] + ": " + (available ? "available" : "not available"));
            if (available)
            {
                IExternalCommand command = (IExternalCommand)assembly.CreateInstance(args[1]);
                string message = "";
                Run(args[1], () => command.Execute(new ExternalCommandData(uiApplication), ref message, new ElementSet()));
            }

            Run("OnShutdown", () => application.OnShutdown(controlled));
            return 0;
        }

        private static void Run(string what, Func<Result> call)
        {
            try
            {
                Console.WriteLine(what + ": " + call());
            }
            catch (Exception ex)
            {
                Console.WriteLine(what + " threw " + ex.GetType().Name + ": " + ex.Message);
            }
        }
    }
}
