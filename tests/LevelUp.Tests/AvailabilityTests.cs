/*
 * Checks that Availability offers the command only while a document is active: a new UIApplication
 * has no ActiveUIDocument, so the answer is false until OpenAndActivateDocument loads a model,
 * after which it is true.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Talnelia.Revit.LevelUp;
using Xunit;

namespace LevelUp.Tests
{
    public class AvailabilityTests
    {
        [Fact]
        public void CommandIsOfferedOnlyWhileADocumentIsOpen()
        {
            UIApplication application = new UIApplication(new Autodesk.Revit.ApplicationServices.Application());
            Availability availability = new Availability();

            Assert.False(availability.IsCommandAvailable(application, new CategorySet()));
            application.OpenAndActivateDocument(Model.Path("three-levels.txt"));
            Assert.True(availability.IsCommandAvailable(application, new CategorySet()));
        }
    }
}
