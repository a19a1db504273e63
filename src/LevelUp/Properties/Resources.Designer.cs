namespace Talnelia.Revit.LevelUp.Properties
{
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Globalization;

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [DebuggerNonUserCode()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources
    {

        private static global::System.Resources.ResourceManager resourceMan;

        private static System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((resourceMan == null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Talnelia.Revit.LevelUp.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }
        public static System.Drawing.Bitmap TalneliaBanner
        {
            get
            {
                object obj = ResourceManager.GetObject("TalneliaBanner", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static System.Drawing.Bitmap busy
        {
            get
            {
                object obj = ResourceManager.GetObject("busy", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static string vl0002
        {
            get
            {
                return ResourceManager.GetString("vl0002", resourceCulture);
            }
        }
        public static string vl0003
        {
            get
            {
                return ResourceManager.GetString("vl0003", resourceCulture);
            }
        }
        public static string vl0004
        {
            get
            {
                return ResourceManager.GetString("vl0004", resourceCulture);
            }
        }
        public static string vl0005
        {
            get
            {
                return ResourceManager.GetString("vl0005", resourceCulture);
            }
        }
        public static string vl0006
        {
            get
            {
                return ResourceManager.GetString("vl0006", resourceCulture);
            }
        }
        public static string vl0007
        {
            get
            {
                return ResourceManager.GetString("vl0007", resourceCulture);
            }
        }
    }
}
