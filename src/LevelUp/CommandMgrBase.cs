/*
 * Gives every command class one shared license client through the protected License property,
 * created the first time it is asked for.
 */
namespace Talnelia.Revit.LevelUp
{
    using Talnelia.Licensing.Client;
    using System;

    public class CommandMgrBase
    {
        private static ILicenseClient s_License;
        private static string s_Path = @"MfgNameErp\LevelUp";
        protected static ILicenseClient License
        {
            get
            {
                try
                {
                    if (s_License == null)
                    {
                        // Created once and cached in the static field for all commands; if
                        // creation throws, null is returned and the field stays null, so the next
                        // access tries again.
                        s_License = Talnelia.Licensing.Startup.CreateLicenseClient(s_Path, ProductProperties.ShortName, 2);
                    }
                    return s_License;
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }
    }
}
