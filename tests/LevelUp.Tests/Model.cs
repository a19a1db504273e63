using System;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace LevelUp.Tests
{
    /// <summary>
    /// Opens the test models as Revit would hand them to a command, and reaches the forms' own
    /// handlers as a click would.
    /// </summary>
    internal static class Model
    {
        public static string Path(string name)
            => System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Models", name);

        public static ExternalCommandData Open(string name)
        {
            UIApplication application = new UIApplication(new Autodesk.Revit.ApplicationServices.Application());
            application.OpenAndActivateDocument(Path(name));
            return new ExternalCommandData(application);
        }

        /// <summary>The document's element of that class and name.</summary>
        public static T Named<T>(Document document, string name) where T : Element
            => new FilteredElementCollector(document).OfClass(typeof(T)).Cast<T>().Single(e => e.Name == name);

        public static object Call(object target, string method, params object[] args)
        {
            try
            {
                return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(target, args);
            }
            catch (TargetInvocationException ex)
            {
                throw ex.InnerException;
            }
        }

        /// <summary>
        /// Answers the next dialog of type T once it shows, as its user would.
        /// </summary>
        public static IDisposable WhenShown<T>(Action<T> answer, Func<T, bool> which = null) where T : Form
        {
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && (which == null || which(f)));
                if (form != null)
                {
                    timer.Dispose();
                    answer(form);
                }
            };
            timer.Start();
            return timer;
        }

        /// <summary>
        /// Stores what the grid stores when the user picks the item shown as text: the item's
        /// ValueMember, or the item itself without one (Mono's grid keeps the text instead).
        /// </summary>
        public static void Pick(DataGridViewComboBoxCell cell, string text)
        {
            object item = cell.Items.Cast<object>().Single(i => i.ToString() == text);
            cell.Value = cell.ValueMember == "" ? item : System.ComponentModel.TypeDescriptor.GetProperties(item)[cell.ValueMember].GetValue(item);
        }

        /// <summary>
        /// Chooses the file in the next file dialog, as its user would.
        /// </summary>
        public static void WhenFileDialogShown(string fileName)
        {
            WhenShown<Form>(dialog =>
            {
                dialog.Controls.OfType<ComboBox>().Single(box => box.Text == "").Text = fileName;
                dialog.Controls.OfType<Button>().Single(button => button.Text == "Open").PerformClick();
            }, form => form.GetType().DeclaringType == typeof(CommonDialog));
        }

        public static T Field<T>(object target, string name)
            => (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
    }
}
