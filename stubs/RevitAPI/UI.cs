// Stand-in for the Revit API (not Autodesk's code): the UI side that the LevelUp add-in calls:
// command data, the active document and its selection, task dialogs and the ribbon.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    public enum Result { Failed = -1, Succeeded = 0, Cancelled = 1 }

    public interface IExternalCommand
    {
        Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements);
    }

    public interface IExternalApplication
    {
        Result OnStartup(UIControlledApplication application);
        Result OnShutdown(UIControlledApplication application);
    }

    public interface IExternalCommandAvailability
    {
        bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories);
    }

    public class ExternalCommandData
    {
        public ExternalCommandData(UIApplication application) { Application = application; }

        public UIApplication Application { get; }
    }

    public class UIApplication
    {
        public UIApplication(Autodesk.Revit.ApplicationServices.Application application) { Application = application; }

        public Autodesk.Revit.ApplicationServices.Application Application { get; }
        public UIDocument ActiveUIDocument { get; private set; }

        public UIDocument OpenAndActivateDocument(string fileName)
        {
            ActiveUIDocument = new UIDocument(Application.OpenDocumentFile(fileName));
            return ActiveUIDocument;
        }
    }

    public class UIDocument
    {
        public UIDocument(Document document)
        {
            Document = document;
            Selection = new Autodesk.Revit.UI.Selection.Selection(document);
        }

        public Document Document { get; }
        public Autodesk.Revit.UI.Selection.Selection Selection { get; }

        public View ActiveView
        {
            get { return Document.ActiveView; }
            set { Document.ActiveView = value; }
        }
    }

    public enum TaskDialogResult { None, Ok, Cancel, Retry, Yes, No, Close }

    [Flags]
    public enum TaskDialogCommonButtons { None = 0, Ok = 1, Yes = 2, No = 4, Cancel = 8, Retry = 16, Close = 32 }

    public static class TaskDialog
    {
        /// <summary>Set by a test to answer in place of the user; the message box is then not shown.</summary>
        public static Func<string, string, TaskDialogResult> Answer;

        public static TaskDialogResult Show(string title, string mainInstruction)
            => Show(title, mainInstruction, TaskDialogCommonButtons.Close);

        public static TaskDialogResult Show(string title, string mainInstruction, TaskDialogCommonButtons buttons)
        {
            if (Answer != null) return Answer(title, mainInstruction);
            bool cancel = buttons.HasFlag(TaskDialogCommonButtons.Cancel);
            System.Windows.Forms.DialogResult result = System.Windows.Forms.MessageBox.Show(mainInstruction, title,
                cancel ? System.Windows.Forms.MessageBoxButtons.OKCancel : System.Windows.Forms.MessageBoxButtons.OK);
            if (result == System.Windows.Forms.DialogResult.Cancel) return TaskDialogResult.Cancel;
            // Only OK or OK/Cancel is ever shown here, so a request for Yes, No or Retry still
            // answers Ok or Close; Revit shows each requested button and returns the one clicked.
            return buttons.HasFlag(TaskDialogCommonButtons.Ok) ? TaskDialogResult.Ok : TaskDialogResult.Close;
        }
    }

    public class UIControlledApplication
    {
        private readonly Dictionary<string, List<RibbonPanel>> _tabs = new Dictionary<string, List<RibbonPanel>>();

        public void CreateRibbonTab(string tabName)
        {
            if (_tabs.ContainsKey(tabName))
                throw new Autodesk.Revit.Exceptions.ArgumentException("The tab " + tabName + " already exists.");
            _tabs[tabName] = new List<RibbonPanel>();
        }

        public List<RibbonPanel> GetRibbonPanels(string tabName)
        {
            if (!_tabs.ContainsKey(tabName))
                throw new Autodesk.Revit.Exceptions.ArgumentException("There is no tab named " + tabName + ".");
            return _tabs[tabName].ToList();
        }

        public RibbonPanel CreateRibbonPanel(string tabName, string panelName)
        {
            RibbonPanel panel = new RibbonPanel(panelName);
            GetRibbonPanels(tabName);
            _tabs[tabName].Add(panel);
            return panel;
        }
    }

    public class RibbonPanel
    {
        internal RibbonPanel(string name) { Name = name; Title = name; }

        public string Name { get; }
        public string Title { get; set; }
        public RibbonItem AddItem(RibbonItemData itemData)
            => itemData is SplitButtonData ? new SplitButton() : (RibbonItem)new PushButton();
    }

    public enum ContextualHelpType { Url, ChmFile, ContextId, HelpFile }

    public class ContextualHelp
    {
        public ContextualHelp(ContextualHelpType helpType, string helpPath) { }
    }

    public abstract class RibbonItemData
    {
        public string ToolTip { get; set; }

        public void SetContextualHelp(ContextualHelp help) { }
    }

    public class SplitButtonData : RibbonItemData
    {
        public SplitButtonData(string name, string text) { }
    }

    public class PushButtonData : RibbonItemData
    {
        // Kept as object so that this type loads where WPF is missing.
        private object _largeImage;

        /// <summary>
        /// All four arguments are ignored here, unlike Revit, which keeps them as the button's
        /// name, text, assembly and class to run.
        /// </summary>
        public PushButtonData(string name, string text, string assemblyName, string className) { }

        public string AvailabilityClassName { get; set; }

        public System.Windows.Media.ImageSource LargeImage
        {
            get { return (System.Windows.Media.ImageSource)_largeImage; }
            set { _largeImage = value; }
        }
    }

    public abstract class RibbonItem
    {
        public void SetContextualHelp(ContextualHelp help) { }
    }

    public class PushButton : RibbonItem
    {
        internal PushButton() { }
    }

    public class SplitButton : RibbonItem
    {
        internal SplitButton() { }

        public bool IsSynchronizedWithCurrentItem { get; set; }
        public PushButton CurrentButton { get; set; }

        public PushButton AddPushButton(PushButtonData buttonData) => new PushButton();
    }
}

namespace Autodesk.Revit.UI.Selection
{
    public enum PickBoxStyle { Crossing, Enclosing, Directional }

    public class PickedBox
    {
        public PickedBox(XYZ min, XYZ max) { Min = min; Max = max; }

        public XYZ Min { get; }
        public XYZ Max { get; }
    }

    public class Selection
    {
        private readonly Document _document;

        internal Selection(Document document) { _document = document; }

        /// <summary>The model's box; a model with none is as a user who pressed Esc.</summary>
        public PickedBox PickBox(PickBoxStyle style, string statusPrompt)
        {
            if (_document.pickedBox == null)
                throw new Autodesk.Revit.Exceptions.OperationCanceledException("The user aborted the pick operation.");
            return _document.pickedBox;
        }
    }
}
