/*
 * Registers the add-in with Revit at startup. It records the assembly's path, creates the ribbon
 * tab and panel if they are missing, and adds a split button with three command buttons, each with
 * its own contextual help and the same availability class. The split button and the three help
 * objects are kept in static fields, so each command can point the button's help at its own topic
 * when run. A failure during startup is reported in one dialog and makes OnStartup return Failed.
 * Static helpers also give registry access through a lazily created wrapper and format exception
 * text.
 */
using System;
using System.Reflection;
using System.IO;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;
using System.Runtime.CompilerServices;
using System.Windows.Media.Imaging;
using System.Windows.Interop;
using System.Windows;

namespace Talnelia.Revit.LevelUp
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    [Journaling(JournalingMode.UsingCommandData)]
    public class TheApp : IExternalApplication
    {
        /// <summary>
        /// Help targets for the three commands, each wrapped in a ContextualHelp of type Url when
        /// the ribbon is built.
        /// </summary>
        public const string CreateViewHelpVideo = "http://bit.ly/1IvGnnA";
        public const string UploadAndMergeInGlueHelpVideo = "http://bit.ly/1XCCqEn";
        public const string ExportToNavisWorksHelpVideo = "http://bit.ly/1TgdTnr";

        /// <summary>
        /// Set while the ribbon is built and read by the command classes, which switch its help to
        /// their own topic.
        /// </summary>
        internal static SplitButton _splitButton;
        internal static ContextualHelp _CreateViewHelp;
        internal static ContextualHelp _UploadAndMergeInGlueHelp;
        internal static ContextualHelp _ExportToNavisWorksHelp;

        private static Utility.ModifyRegistry.ModifyRegistry m_MyRegistry;

        /// <summary>
        /// Panel name used to look up an existing panel on the tab; users see PanelTitle instead.
        /// </summary>
        private const string Bim360PanelName = "TALNELIAUsGaDruidHillRevitBim360+";
        private const string PanelTitle = "TALNELIA LevelUp";
        private const string TabTitle = "TALNELIA";
        /// <summary>
        /// Filled with the executing assembly's path in OnStartup and given to every
        /// PushButtonData, so Revit can load the command classes from this file.
        /// </summary>
        private string TheAssembly = "";

        public TheApp() { }

        public Autodesk.Revit.UI.Result OnStartup(Autodesk.Revit.UI.UIControlledApplication application)
        {
            try
            {
                Assembly execAssembly = Assembly.GetExecutingAssembly();
                TheAssembly = execAssembly.Location;
                FindOrCreateTalneliaPanel(application);
            }
            catch (Exception ex)
            {
                // Collects the outer message and inner exception text so everything appears in a
                // single dialog.
                var messages = new List<string>
                {
                    ProductProperties.MfgName + " LevelUp Startup Failed",
                    "Exception: " + ex.Message,
                    "Inner Exception: " + ex.InnerException?.ToString()
                };
                // A type load failure keeps its causes in LoaderExceptions, so each one is added
                // on its own line.
                if (ex is ReflectionTypeLoadException typeLoadException)
                {
                    foreach (var e in typeLoadException.LoaderExceptions)
                    {
                        messages.Add("Inner Loader Exception: " + e.ToString());
                    }
                }
                Autodesk.Revit.UI.TaskDialog.Show(ProductProperties.MfgName + " LevelUp Startup Failed", String.Join(Environment.NewLine, messages));
                return Result.Failed;
            }

            m_MyRegistry = new Utility.ModifyRegistry.ModifyRegistry();

            return Result.Succeeded;
        }

        /// <summary>
        /// Created on first use, so ReadRegistry and WriteRegistry still work when OnStartup
        /// returned before creating the wrapper.
        /// </summary>
        static Utility.ModifyRegistry.ModifyRegistry MyRegistry
        {
            get
            {
                if (m_MyRegistry == null)
                {
                    m_MyRegistry = new Utility.ModifyRegistry.ModifyRegistry();
                }

                return m_MyRegistry;
            }
        }

        public static string ReadRegistry(string keyName, string defaultValue = "")
        {
            // Forwards to the wrapper's Read with defaultValue, which is an empty string when
            // omitted.
            return MyRegistry.Read(keyName, defaultValue);
        }

        public static bool WriteRegistry(string keyName, object value1)
        {
            return MyRegistry.Write(keyName, value1);
        }

        private void Init1()
        {
            var messages = new List<string> { ProductProperties.MfgName + " LevelUp Startup Succeeded" };
        }

        private void FindOrCreateTalneliaPanel(UIControlledApplication application)
        {
            CreateNewRibbonPanelAndButtons(application);
        }

        private RibbonPanel GetRibbonPanel(UIControlledApplication application, string panelName)
        {
            // Returns the first panel whose Name equals panelName, compared case-sensitively, or
            // null if none matches.
            var panels = application.GetRibbonPanels(TabTitle);
            foreach (RibbonPanel panel in panels)
            {
                // The GetRibbonPanels will return all panels, even if they are for a different tab
                // There is not a method to list panels for a given tab
                // So we are going to compare the name
                if (panel.Name.Equals(panelName))
                {
                    return panel;
                }
            }
            return null;
        }

        private void CreateNewRibbonPanelAndButtons(UIControlledApplication application)
        {
            // try to create the tab
            try
            {
                // GetRibbonPanels throws when the tab is missing, so the catch block creates it;
                // when the tab exists the call just succeeds and its result is ignored.
                application.GetRibbonPanels(TabTitle);
            }
            catch
            {
                application.CreateRibbonTab(TabTitle);
            }

            // Reuses a panel with the same name if one is already on the tab, so the buttons go
            // into it rather than into a duplicate panel.
            RibbonPanel ribbonPanel = GetRibbonPanel(application, Bim360PanelName);

            if (ribbonPanel is null)
            {
                ribbonPanel = application.CreateRibbonPanel(TabTitle, Bim360PanelName);

                // name of panel is not editable in API
                // so in order to give it a nice title, we need to change the Title property
                ribbonPanel.Title = PanelTitle;
            }

            //create splitButton
            SplitButtonData splitButtonData = new SplitButtonData(name: "BIM360 Functions", text: "BIM360 Functions");
            SplitButton splitButton = ribbonPanel.AddItem(splitButtonData) as SplitButton;
            // With synchronization on, the split button's face shows the last button the user ran.
            splitButton.IsSynchronizedWithCurrentItem = true;

            // The help objects must exist before the button data below is built, because each
            // Get...Button call attaches one of them.
            _CreateViewHelp = new ContextualHelp(ContextualHelpType.Url, CreateViewHelpVideo);
            _UploadAndMergeInGlueHelp = new ContextualHelp(ContextualHelpType.Url, UploadAndMergeInGlueHelpVideo);
            _ExportToNavisWorksHelp = new ContextualHelp(ContextualHelpType.Url, ExportToNavisWorksHelpVideo);

            PushButton createViewButton = splitButton.AddPushButton(GetCreateViewButton());
            splitButton.AddPushButton(GetGlueButton());
            splitButton.AddPushButton(GetNavisWorksExportButton());
            splitButton.CurrentButton = createViewButton;
            splitButton.SetContextualHelp(_CreateViewHelp);

            // Stored for the commands, which reset its help when they run.
            _splitButton = splitButton;
        }

        private PushButtonData GetCreateViewButton()
        {
            PushButtonData buttonData = new PushButtonData(name: "CreateView",
                                            text: "Create Views",
                                            assemblyName: TheAssembly,
                                            className: "Talnelia.Revit.LevelUp.CreateViewCommand");

            buttonData.LargeImage = GetEmbeddedImage("Talnelia.Revit.LevelUp.img.Glue.prod.tiff");
            // Revit asks Availability whether to enable the button; it is enabled only while a UI
            // document is active.
            buttonData.AvailabilityClassName = "Talnelia.Revit.LevelUp.Availability";
            buttonData.ToolTip = "This tool creates a (live) Revit floor plan view that fits the full floor WITHIN your Revit model. This is key to improving the speed and reliability of your Revit environment.";
            buttonData.SetContextualHelp(_CreateViewHelp);

            return buttonData;
        }

        private PushButtonData GetGlueButton()
        {
            PushButtonData buttonData = new PushButtonData(name: "Glue",
                                            text: "GLUE",
                                            assemblyName: TheAssembly,
                                            className: "Talnelia.Revit.LevelUp.GlueCommand");

            buttonData.LargeImage = GetEmbeddedImage("Talnelia.Revit.LevelUp.img.Glue.prod.tiff");
            buttonData.AvailabilityClassName = "Talnelia.Revit.LevelUp.Availability";
            buttonData.ToolTip = "This tool refreshes the Reference Links in your Revit model, allowing you to look for, update, and view interferences in real-time with all team members' work included.";
            buttonData.SetContextualHelp(_UploadAndMergeInGlueHelp);

            return buttonData;
        }

        private PushButtonData GetNavisWorksExportButton()
        {
            PushButtonData buttonData = new PushButtonData(name: "Navis",
                                            text: "NavisWorks Export",
                                            assemblyName: TheAssembly,
                                            className: "Talnelia.Revit.LevelUp.NwcExportCommand");

            buttonData.LargeImage = GetEmbeddedImage("Talnelia.Revit.LevelUp.img.Navis-ExportButton.prod.tiff");
            buttonData.AvailabilityClassName = "Talnelia.Revit.LevelUp.Availability";
            buttonData.ToolTip = "This tool upoads your Revit Open 3d files for use within Navisworks and TC2.";
            buttonData.SetContextualHelp(_ExportToNavisWorksHelp);

            return buttonData;
        }

        private BitmapSource GetEmbeddedImage(String name)
        {
            Stream s = GetEmbeddedStream(name);
            return BitmapFrame.Create(s);
        }

        public static Stream GetEmbeddedStream(string resName)
        {
            try
            {
                var assembly = Assembly.GetExecutingAssembly();
                // Resource names join namespace, folders and file with dots, as in the image names
                // above; a name that doesn't match yields null.
                var resStr = assembly.GetManifestResourceStream(resName);
                if (null == resStr)
                {
                    // A missing resource shows its name in a dialog and null is still returned;
                    // any exception also returns null.
                    TaskDialog.Show(ProductProperties.MfgName + " LevelUp", resName);
                }
                return resStr;
            }
            catch
            {
                return null;
            }
        }

        public Autodesk.Revit.UI.Result OnShutdown(Autodesk.Revit.UI.UIControlledApplication application)
        {
            // Shutdown does no cleanup and reports success.
            return Autodesk.Revit.UI.Result.Succeeded;
        }

        internal static string GetExceptionMessages(string title, Exception exception)
        {
            // Builds five lines joined with newlines: the title padded to 25 characters with
            // dashes, the message, the stack trace and two empty entries. A null exception gives
            // empty message and trace lines. For example, the title "Startup" (7 characters) gets
            // 18 dashes. The two empty entries leave the text ending with the stack trace followed
            // by two newlines.
            return new List<string>
            {
                title.PadRight(25, '-'),
                exception?.Message ?? "",
                exception?.StackTrace ?? "",
                "",
                ""
            }
            .Aggregate((x, y) => x + Environment.NewLine + y);
        }
    }
}
