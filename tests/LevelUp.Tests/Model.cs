using System;
using System.IO;
using System.Reflection;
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

        public static T Field<T>(object target, string name)
            => (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
    }
}
