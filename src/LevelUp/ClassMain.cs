/*
 * Builds per-level working views in the active Revit model and exports them to a temporary folder.
 * The constructor caches the levels sorted from highest to lowest elevation and the project base
 * point elevation. The helpers then create floor plans, reflected ceiling plans and section-boxed
 * 3D views for a level, each cropped to a picked box and named from the prefix and contractor
 * convention. Plans go out as DWG and 3D views as Navisworks NWC files. Names are checked only
 * against the view lists that UpdateViewNames loads, and floor and roof hiding needs the lists
 * that Init loads. SwitchToInternalCoordinate saves the active project location so that
 * RestoreProjectLocation can put it back.
 */
using System;
using System.IO;
using System.Linq;

using System.Windows.Forms;
using System.Collections.Generic;

using RestSharp;

using Talnelia.Licensing;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using View = Autodesk.Revit.DB.View;

namespace Talnelia.Revit.LevelUp
{
    public class ClassMain
    {
        /// <summary>
        /// Source of the active document for every call to GetDocument; the document is fetched
        /// again on each call rather than stored.
        /// </summary>
        private ExternalCommandData myCommandData;
        /// <summary>
        /// Export target: the user's temp path with "_LevelPlanViews" appended. Path.GetTempPath
        /// ends with a separator, so the folder sits directly inside the temp folder.
        /// </summary>
        private readonly string myModelFolder;
        /// <summary>
        /// Location saved by SwitchToInternalCoordinate. It stays null when the model was already
        /// at the internal origin, and RestoreProjectLocation then does nothing.
        /// </summary>
        private ProjectLocation m_pjtLocation;
        /// <summary>
        /// Deferred LINQ query over the document's levels, sorted by descending elevation. It is
        /// null when no document was available at construction.
        /// </summary>
        private IOrderedEnumerable<Level> myLevels = null;
        /// <summary>
        /// Loaded once by Init and searched by GetFloor. It stays null until Init runs.
        /// </summary>
        private List<Element> myFloors = null;
        private List<Element> myRoofs = null;
        /// <summary>
        /// Project base point elevation, read once in the constructor and subtracted from the 3D
        /// section box heights.
        /// </summary>
        private double basePointElevation = 0.0;

        /// <summary>
        /// First part of every generated view name; UpdateViewNamingConvention replaces it along
        /// with contractorType.
        /// </summary>
        private string prefix = "_U_";
        /// <summary>
        /// Inserted after the level name (and "_RCP" for ceilings) in generated view names; empty
        /// by default.
        /// </summary>
        private string contractorType = "";

        //List for storing View names - Will update when calling UpdateViewNames
        private List<View3D> views3D = new List<View3D>();
        /// <summary>
        /// Floor plan views checked by EnsureUniqueViewName for floor plan names; views created
        /// here are not added, so it is current only after UpdateViewNames.
        /// </summary>
        private List<ViewPlan> viewsFloor = new List<ViewPlan>();
        private List<ViewPlan> viewsCeiling = new List<ViewPlan>();

        //==========================================================================
        public ClassMain(ExternalCommandData commandData)
        {
            myCommandData = commandData;
            // Concatenation, not Path.Combine, so the result depends on GetTempPath returning a
            // trailing separator.
            myModelFolder = Path.GetTempPath() + "_LevelPlanViews";
            Document document1 = GetDocument();
            if (document1 != null)
            {
                // Sorting happens here so that GetNextLevel can treat the previous index as the
                // next higher level.
                myLevels = FindAndSortLevels(document1);

            }
            // Read once; a base point moved later is not reflected in 3D section boxes made by
            // this instance.
            basePointElevation = GetProjectBasePointElevation();
        }

        public string ModelFolder
        {
            get
            {
                return myModelFolder;
            }
        }

        private Document GetDocument()
        {
            return GetValidDocument(myCommandData);
        }

        //==========================================================================
        public static Document GetValidDocument(ExternalCommandData commandData)
        {
            return MyExtensions.GetActiveDocument(commandData);
        }

        /// <summary>
        /// Returns the first non-template floor plan in collector order, or null when the model has
        /// none.
        /// </summary>
        public ViewPlan GetFirstPlanView()
        {
            var ls = GetViews<ViewPlan>(false, ViewPlanTypeToRetrieve.Floor);
            foreach (var x in ls)
            {
                return x;
            }
            return null;
        }

        public ElementId ViewFamilyType(ViewFamily viewFamilyType)
        {
            Document document1 = GetDocument();
            if (document1 != null)
            {
                // Picks ViewFamilyType elements whose ViewFamily matches the request; the first
                // one in collector order is used.
                var viewFamilyTypeCollector = from type in (new FilteredElementCollector(document1).OfClass(typeof(ViewFamilyType)).Select(type => new { type = type as ViewFamilyType })
                                        .Where(type => type.type.ViewFamily == viewFamilyType)).Select(type => type.type) select type;
                if (viewFamilyTypeCollector != null && viewFamilyTypeCollector.Count() > 0)
                {
                    return viewFamilyTypeCollector.First().Id;
                }
            }
            // Returned when there is no document or no matching type; ViewPlan.Create and
            // View3D.CreateIsometric receive this value unchanged.
            return ElementId.InvalidElementId;
        }

        //==========================================================================
        public IOrderedEnumerable<Level> FindAndSortLevels(Document document1)
        {
            // The query is deferred: each Count, ElementAt or foreach on the result runs the
            // collector and sorts it again, so results follow the model at the time they are
            // enumerated.
            return from Level l in new FilteredElementCollector(document1).WherePasses(new ElementClassFilter(typeof(Level), false)) orderby l.Elevation descending select l;
        }

        //==========================================================================
        public IOrderedEnumerable<Level> GetAllLevels()
        {
            // Returns the cached query itself, so callers see levels as they stand when they
            // enumerate it.
            return myLevels;
        }

        //==========================================================================
        public void Test2LevelsViewRange()
        {
            // Builds a throwaway plan between the two highest levels to check that a view range
            // can span them.
            Document document = GetDocument();
            if (document != null)
            {
                int count = 0;
                ElementId levelId1 = ElementId.InvalidElementId;
                ElementId levelId2 = ElementId.InvalidElementId;
                double previousLevelElevation = 0;
                foreach (Level level in myLevels)
                {
                    // True only on the first pass, because count is incremented after the
                    // comparison.
                    if (count++ == 0)
                    {
                        levelId1 = level.Id;
                        previousLevelElevation = level.Elevation;
                    }
                    else
                    {
                        // Because of the descending sort the first level is normally higher. For
                        // example, with elevations 12 and 0, levelId1 becomes the level at 0 and
                        // levelId2 the level at 12. With equal elevations the first level stays
                        // levelId1.
                        if (previousLevelElevation > level.Elevation)
                        {
                            levelId2 = levelId1;
                            levelId1 = level.Id;
                        }
                        else
                        {
                            levelId2 = level.Id;
                        }
                        // Only the two highest levels are considered. With one level levelId2
                        // stays InvalidElementId; with none, both do.
                        break;
                    }
                }
                TestLevels(document, levelId1, levelId2);
            }
        }

        //==========================================================================
        public double GetNextElevation(ElementId levelId1)
        {
            // Returns the elevation of the next level up. For the top level that is its own
            // elevation, and 0.0 when the id is not found.
            Level levelNext = GetNextLevel(levelId1);
            if (levelNext != null) return levelNext.Elevation;
            return 0.0;
        }

        public Level GetNextLevel(ElementId levelId1)
        {
            // Count and ElementAt both enumerate the deferred query again, so each lookup re-runs
            // the collector and sort.
            int levelsCount = myLevels.Count();
            Level level1;
            for (int index = levelsCount - 1; index >= 0; index--)
            {
                level1 = myLevels.ElementAt(index);
                if (level1.Id == levelId1)
                {
                    // Index 0 is the highest level, so index - 1 is the level directly above. For
                    // example, with elevations [20, 10, 0], the level at 0 gives the level at 10.
                    // The top level returns itself, which callers treat as having no distinct next
                    // level.
                    if (index > 0) return myLevels.ElementAt(index - 1);
                    return level1;
                }
            }
            return null;
        }

        //==========================================================================
        public Level GetLevelById(ElementId levelId1)
        {
            int levelsCount = myLevels.Count();
            Level level1;
            // Linear search over the sorted levels; null when no level has the id.
            for (int index = 0; index < levelsCount; index++)
            {
                level1 = myLevels.ElementAt(index);
                if (level1.Id == levelId1)
                {
                    return level1;
                }
            }
            return null;
        }

        //==========================================================================
        private void TestLevels(Document document, ElementId levelId1, ElementId levelId2)
        {
            // The view creation and range edits happen inside one transaction; the DWG export
            // below runs only after Commit.
            Transaction transaction = new Transaction(document);
            TransactionStatus transactionStatus = transaction.Start("Test ViewRange");
            if (transactionStatus == TransactionStatus.Started)
            {
                ViewPlan view2D = ViewPlan.Create(document, ViewFamilyType(ViewFamily.FloorPlan), levelId1);
                PlanViewRange viewRange = view2D.GetViewRange();
                // Top clip goes to the upper level, while bottom and view depth go to the lower
                // one. Zero offsets put every plane exactly on its level.
                viewRange.SetLevelId(PlanViewPlane.TopClipPlane, levelId2);
                viewRange.SetLevelId(PlanViewPlane.BottomClipPlane, levelId1);
                viewRange.SetLevelId(PlanViewPlane.ViewDepthPlane, levelId1);
                viewRange.SetOffset(PlanViewPlane.BottomClipPlane, 0);
                viewRange.SetOffset(PlanViewPlane.CutPlane, 0);
                viewRange.SetOffset(PlanViewPlane.TopClipPlane, 0);
                viewRange.SetOffset(PlanViewPlane.ViewDepthPlane, 0);
                view2D.SetViewRange(viewRange);

                transaction.Commit();

                // Exports the single test view using the first predefined DWG setup that
                // GetDWGExportOptions finds.
                document.Export(@"C:/_LevelPlanViews", "test", new List<ElementId> { view2D.Id },
            GetDWGExportOptions(document));
            }
        }

        public ViewPlan NewFloorPlanView(
            string levelName,
            ElementId levelId, ElementId topLevelId,
            double baseLevelElevation,
            double offset,
            ElementId viewFamilyTypeId,
            ElementId floorPlanViewTemplateId,
            PickedBox pickedBox)
        {
            Document document = GetDocument();
            ViewPlan view2D = null;

            // The name is worked out before the transaction from the cached viewsFloor list, so it
            // only avoids clashes with views known at the last UpdateViewNames.
            string viewName = EnsureUniqueViewName(levelName, viewsFloor);

            //Need to create a Transaction to modify the Revit model
            Transaction transaction = new Transaction(document);
            // Nothing is created when the transaction fails to start; the method then returns
            // null.
            TransactionStatus transactionStatus = transaction.Start("Start");

            if (transactionStatus == TransactionStatus.Started)
            {
                // create the basic floor plan view itself
                view2D = ViewPlan.Create(document, viewFamilyTypeId, levelId);

                // to create the floor plan view with a view range

                PlanViewRange viewRange = view2D.GetViewRange();

                // When a template is given it takes over, and the view range edits below are
                // skipped entirely.
                if (floorPlanViewTemplateId != null && floorPlanViewTemplateId != ElementId.InvalidElementId)
                    view2D.ViewTemplateId = floorPlanViewTemplateId;
                else
                {
                    // Bottom, cut and view depth are tied to the view's own level and the top clip
                    // to the level above.
                    viewRange.SetLevelId(PlanViewPlane.BottomClipPlane, PlanViewRange.Current);
                    viewRange.SetLevelId(PlanViewPlane.CutPlane, PlanViewRange.Current);
                    viewRange.SetLevelId(PlanViewPlane.TopClipPlane, PlanViewRange.LevelAbove);
                    viewRange.SetLevelId(PlanViewPlane.ViewDepthPlane, PlanViewRange.Current);
                    // With no distinct upper level (top level or no id), the cut plane goes at
                    // half the offset. For example, offset 10 gives a cut at 5 above the level;
                    // otherwise the full offset is used.
                    if (topLevelId == levelId || topLevelId == ElementId.InvalidElementId)
                    {
                        viewRange.SetOffset(PlanViewPlane.CutPlane, offset / 2.0);
                    }
                    else
                    {
                        viewRange.SetOffset(PlanViewPlane.CutPlane, offset);
                    }
                    viewRange.SetOffset(PlanViewPlane.BottomClipPlane, 0);
                    viewRange.SetOffset(PlanViewPlane.TopClipPlane, 0);
                    viewRange.SetOffset(PlanViewPlane.ViewDepthPlane, 0);

                    try
                    {
                        // If Revit rejects the assembled range, the message is shown and the view
                        // keeps the range it was created with; the transaction carries on.
                        view2D.SetViewRange(viewRange);
                    }
                    catch (System.Exception ex)
                    {
                        MessageBox.Show(viewName + " restored to default view range due to an error: " + ex.Message, "LevelUp");
                    }
                }

                // set the crop region shape of the floor plan view
                try
                {
                    // A crop failure is only reported; the view is still named and committed
                    // without the picked crop.
                    SetCropRegionShape(ref view2D, pickedBox);
                }
                catch (Exception ex)
                {
                    TaskDialog.Show("LevelUp", ex.Message);
                }

                // The name is set inside the same transaction, after the view is created. A clash
                // with an existing view name throws here; the transaction is rolled back and the
                // exception passes on.
                try
                {
                    view2D.ViewName = viewName;
                }
                catch
                {
                    transaction.RollBack();
                    throw;
                }

                // Clears the view's phase filter so elements of all phases are shown; the success
                // flag is ignored.
                ResetPhaseFilter(ref view2D);

                transaction.Commit();
            }

            // Null only when the transaction did not start; a naming clash leaves this method
            // through the rethrown exception instead.
            return view2D;
        }

        private void SetCropRegionShape(ref ViewPlan view2D, PickedBox pickedBox)
        {
            // With no picked box the view keeps its default, inactive crop.
            if (pickedBox == null) return;

            // The crop box is switched on before the shape is tested, so it stays active even when
            // the loop below is rejected.
            view2D.CropBoxActive = true;
            ViewCropRegionShapeManager cropRegionManager = view2D.GetCropRegionShapeManager();

            List<Autodesk.Revit.DB.Curve> listOfLines = new List<Autodesk.Revit.DB.Curve>();
            // Corners at Z = 0 taken from the picked box. They are joined in the order
            // (minX,minY), (minX,maxY), (maxX,maxY), (maxX,minY) and back, forming one closed
            // rectangle.
            XYZ point1 = new XYZ(pickedBox.Min.X, pickedBox.Min.Y, 0);
            XYZ point2 = new XYZ(pickedBox.Min.X, pickedBox.Max.Y, 0);
            XYZ point3 = new XYZ(pickedBox.Max.X, pickedBox.Max.Y, 0);
            XYZ point4 = new XYZ(pickedBox.Max.X, pickedBox.Min.Y, 0);

            // A box with zero width or height makes Line.CreateBound throw for a too-short curve;
            // the calling methods catch and display that.
            listOfLines.Add(Line.CreateBound(point1, point2));
            listOfLines.Add(Line.CreateBound(point2, point3));
            listOfLines.Add(Line.CreateBound(point3, point4));
            listOfLines.Add(Line.CreateBound(point4, point1));

            CurveLoop pLoop = Autodesk.Revit.DB.CurveLoop.Create(listOfLines);
            bool validShape = cropRegionManager.IsCropRegionShapeValid(pLoop);
            // An invalid loop is skipped silently, leaving the default crop region.
            if (validShape)
            {
                cropRegionManager.SetCropShape(pLoop);
            }
        }

        //==========================================================================
        public ViewPlan NewCeilingView(
            string levelName,
            ElementId levelId, ElementId topLevelId,
            double baseLevelElevation,
            double maxZ,
            double offset,
            ElementId viewFamilyTypeId,
            ElementId ceilingPlanViewTemplateId,
            PickedBox pickedBox)
        {
            Document document = GetDocument();

            string errMsg = "";
            ViewPlan view2D = null;

            // Ceiling names get "_RCP" and are checked against viewsCeiling, so they never clash
            // with floor plan names for the same level.
            string viewName = EnsureUniqueViewName(levelName, viewsCeiling, true);

            //Need to create a Transaction to modify the Revit model
            Transaction transaction = new Transaction(document);
            TransactionStatus transactionStatus = transaction.Start("Start");

            if (transactionStatus == TransactionStatus.Started)
            {
                // create the basic ceiling plan view itself
                view2D = ViewPlan.Create(document, viewFamilyTypeId, levelId);

                // to create the ceiling plan view with a view range
                PlanViewRange viewRange = view2D.GetViewRange();

                if (ceilingPlanViewTemplateId != null && ceilingPlanViewTemplateId != ElementId.InvalidElementId)
                    view2D.ViewTemplateId = ceilingPlanViewTemplateId;
                else
                {
                    viewRange.SetLevelId(PlanViewPlane.BottomClipPlane, PlanViewRange.Current);
                    viewRange.SetLevelId(PlanViewPlane.CutPlane, PlanViewRange.Current);
                    // With no distinct upper level, the top clip and view depth are unlimited;
                    // otherwise both stop at the level above.
                    if (topLevelId == levelId || topLevelId == ElementId.InvalidElementId)
                    {
                        viewRange.SetLevelId(PlanViewPlane.TopClipPlane, PlanViewRange.Unlimited);
                        viewRange.SetLevelId(PlanViewPlane.ViewDepthPlane, PlanViewRange.Unlimited);
                    }
                    else
                    {
                        viewRange.SetLevelId(PlanViewPlane.TopClipPlane, PlanViewRange.LevelAbove);
                        viewRange.SetLevelId(PlanViewPlane.ViewDepthPlane, PlanViewRange.LevelAbove);
                    }
                    // Top and depth sit exactly on their planes. Bottom and cut are both raised
                    // 7.5 internal units (feet) above the view's level, so the view looks up from
                    // that height.
                    viewRange.SetOffset(PlanViewPlane.TopClipPlane, 0);
                    viewRange.SetOffset(PlanViewPlane.ViewDepthPlane, 0);
                    viewRange.SetOffset(PlanViewPlane.BottomClipPlane, 7.5); //from Floor to this Ceiling view
                    viewRange.SetOffset(PlanViewPlane.CutPlane, 7.5); //from Floor to this Ceiling view
                    try
                    {
                        view2D.SetViewRange(viewRange);
                    }
                    catch (System.Exception ex)
                    {
                        // The error text is kept only for this message; the view keeps its default
                        // range and creation continues.
                        errMsg = ex.Message;
                        MessageBox.Show(viewName + " restored to default view range due to an error: " + errMsg, "LevelUp");
                    }
                }

                // set the crop region shape of the ceiling plan view
                try
                {
                    SetCropRegionShape(ref view2D, pickedBox);
                }
                catch (Exception ex)
                {
                    TaskDialog.Show("LevelUp", ex.Message);
                }

                try
                {
                    // A duplicate name throws here. The rollback discards the new view, and the
                    // exception goes on to the caller.
                    view2D.ViewName = viewName;
                }
                catch
                {
                    transaction.RollBack();
                    throw;
                }
                ResetPhaseFilter(ref view2D);

                transaction.Commit();
            }
            return view2D;
        }

        private bool ResetPhaseFilter(ref ViewPlan view2D)
        {
            // An InvalidElementId phase filter means no phase filter. Set returns false when it
            // cannot be applied, and every caller ignores that result.
            return view2D.get_Parameter(BuiltInParameter.VIEW_PHASE_FILTER).Set(ElementId.InvalidElementId);
        }

        //==========================================================================
        public void DoExport(View view2D, View view3D, string exportOptionName2D,
            out string view2dModel, out string view3dModel, out ExportUnit view2dUnit)
        {
            // The plan export runs first; it creates the model folder that the default Navisworks
            // export below also writes to.
            Document document = GetDocument();

            // Both outputs are the file names written, not full paths; they are empty when the
            // view is of the wrong type.
            view2dModel = ExportView2D(document, view2D, exportOptionName2D, out view2dUnit);
            view3dModel = ExportView3D(document, view3D, null);
        }


        //==========================================================================
        private string ExportView2D(Document document, View view2D, string exportOptionName2D, out ExportUnit exportUnit2D)
        {
            // Defaults returned when the view is not a ViewPlan or there is no document: Default
            // unit and an empty name.
            exportUnit2D = ExportUnit.Default;
            DWGExportOptions dwgExportOptions = null;
            string viewName = "";
            if (view2D is ViewPlan)
            {
                if (document != null)
                {
                    if (exportOptionName2D != null && exportOptionName2D.Length > 0)
                    {
                        // A named predefined setup supplies layers and units; without a name a
                        // fresh default DWGExportOptions is used.
                        dwgExportOptions = DWGExportOptions.GetPredefinedOptions(document, exportOptionName2D);
                    }
                    else
                    {
                        dwgExportOptions = new DWGExportOptions();
                    }

                    // Export uses internal rather than shared coordinates, whatever the predefined
                    // setup says.
                    dwgExportOptions.SharedCoords = false;

                    DirectoryInfo targetDirectoryInfo = new DirectoryInfo(myModelFolder);
                    // The folder is created on demand; Navisworks export in ExportView3D does not
                    // create it.
                    if (!targetDirectoryInfo.Exists)
                    {
                        targetDirectoryInfo.Create();
                    }

                    // The name passed to Export already carries ".dwg" and is returned as is.
                    viewName = GetModelViewName(view2D.ViewName);

                    document.Export(myModelFolder,
                        viewName,
                        new List<ElementId> { view2D.Id },
                        dwgExportOptions);

                    // Read after export, so the caller learns the unit taken from the predefined
                    // setup or the default options.
                    exportUnit2D = dwgExportOptions.TargetUnit;
                }
            }
            return viewName;
        }

        /// <summary>
        /// Returns the target unit's enum name, or an empty string when there are no options.
        /// </summary>
        private string GetExportUnits(DWGExportOptions exportOptions)
        {
            if (exportOptions == null)
            {
                return "";
            }
            return exportOptions.TargetUnit.ToString();
        }

        /// <summary>
        /// Convenience overload that resolves the active document itself; a null or empty folder
        /// means myModelFolder.
        /// </summary>
        public string ExportView3D(View3D view3D, string targetFolder)
        {
            Document document = GetDocument();
            return ExportView3D(document, view3D, targetFolder);
        }

        public string ExportView3D(Document document, View view3D, string targetFolder = null)
        {
            string viewName = "";
            if (document != null && view3D is View3D)
            {
                NavisworksExportOptions navisworksExportOptions = new NavisworksExportOptions();
                // Scope View with ViewId limits the NWC to what this one 3D view shows, including
                // its section box and hidden elements.
                navisworksExportOptions.ExportScope = NavisworksExportScope.View;
                navisworksExportOptions.ViewId = view3D.Id;

                // Both null and empty fall back to the model folder used by the DWG export.
                if (targetFolder == null || targetFolder.Length == 0)
                {
                    targetFolder = myModelFolder;
                }

                viewName = GetNavisworksExportedFileName(view3D.ViewName);

                document.Export(targetFolder, viewName, navisworksExportOptions);
            }
            // Empty when the document is null or the view is not a View3D.
            return viewName;
        }

        //==========================================================================
        public void RestoreProjectLocation()
        {
            // Null means either nothing was switched or the model was already at the internal
            // origin.
            if (m_pjtLocation == null) return;
            Document document = GetDocument();
            // Setting ActiveProjectLocation changes the model, so it needs its own transaction.
            Transaction t = new Transaction(document, "Transaction Name");
            if (t.Start() == TransactionStatus.Started)
            {
                document.ActiveProjectLocation = m_pjtLocation;
                t.Commit();
            }
        }

        //==========================================================================
        public void SwitchToInternalCoordinate()
        {
            // Keeps the previous location so RestoreProjectLocation can undo the switch.
            m_pjtLocation = UseInternalCoordinate();
        }

        public ProjectLocation UseInternalCoordinate()
        {
            Document document = GetDocument();

            // get current location details

            Instance pjtPosition = document.ActiveProjectLocation;
            // The total transform of the active location shows how far it is placed from the
            // internal origin.
            Transform pjtTransform = pjtPosition.GetTotalTransform();

            // check if the current location is project base or internal origin

            if (IsIdentity(pjtTransform))
            {
                return null; // already use project base point (or site origin already)
            }
            else
            {
                // store project base location
                ProjectLocation pjtLocation = document.ActiveProjectLocation;

                // get collection of project locations
                ProjectLocationSet pjtLocations = document.ProjectLocations;

                // loop through project locations and switch to new project location that has identity transform

                foreach (ProjectLocation loc in pjtLocations)
                {
                    Instance rootTrans = loc;
                    Transform rootTransform = rootTrans.GetTotalTransform();
                    // The first location with a zero origin becomes active. If none qualifies,
                    // nothing changes, but the saved location is still returned.
                    if (IsIdentity(rootTransform))
                    {
                        Transaction t = new Transaction(document, "Transaction Name");
                        if (t.Start() == TransactionStatus.Started)
                        {
                            document.ActiveProjectLocation = loc;
                            t.Commit();
                        }
                        break;
                    }
                }

                // return stored project location
                return pjtLocation;
            }
        }

        /// <summary>
        /// A transform counts as identity when its origin is exactly (0,0,0). Rotation is not
        /// checked, so a location only rotated about the origin also qualifies. A null transform
        /// returns false.
        /// </summary>
        private bool IsIdentity(Transform trans)
        {
            bool IsIdentityVar = false;
            if (trans != null)
            {
                if (trans.Origin.X == 0 && trans.Origin.Y == 0 && trans.Origin.Z == 0)
                {
                    IsIdentityVar = true;
                }
            }
            return IsIdentityVar;
        }

        //==========================================================================
        private string GetModelViewName(String viewName)
        {
            return viewName + ".dwg";
        }

        private string GetNavisworksExportedFileName(string viewName)
        {
            return viewName + ".nwc";
        }
        //==========================================================================

        public void UpdateViewNames()
        {
            // Only non-template views are loaded. These lists are the sole source for the
            // uniqueness checks, so this must run after views are created elsewhere and before new
            // names are generated.
            views3D = GetViews<View3D>(false);
            viewsFloor = GetViews<ViewPlan>(false, ViewPlanTypeToRetrieve.Floor);
            viewsCeiling = GetViews<ViewPlan>(false, ViewPlanTypeToRetrieve.Ceiling);
        }

        /// <summary>
        /// Affects only names generated afterwards; existing views are not renamed.
        /// </summary>
        public void UpdateViewNamingConvention(string prefix, string contractorType)
        {
            this.prefix = prefix;
            this.contractorType = contractorType;
        }

        /// <summary>
        /// These three return the name the matching New... method would use with the same cached
        /// lists, which lets callers preview it.
        /// </summary>
        public string GetLevelView3DName(string levelName)
        {
            return EnsureUniqueViewName(levelName, views3D);
        }

        public string GetLevelCeilingViewName(string levelName)
        {
            return EnsureUniqueViewName(levelName, viewsCeiling, true);
        }

        public string GetLevelFloorPlanViewName(string levelName)
        {
            return EnsureUniqueViewName(levelName, viewsFloor);
        }

        // <T> ViewPlan as type here 
        // could have (x) suffix
        private string EnsureUniqueViewName<T>(string levelName, List<T> views, bool isCeilingView = false)
        {
            // The suffix is 2 for plan types and 3 when T is View3D. For example, "_U_" with level
            // "L1" and no contractor type gives "_U_L1_2" for a floor plan, "_U_L1_RCP_2" for a
            // ceiling plan and "_U_L1_3" for a 3D view.
            int viewTypeNum = 2;
            Type type1 = typeof(T);

            if (type1.Name.Contains("View3D"))
            {
                viewTypeNum = 3;
            }

            string viewName = string.Format("{0}{1}{2}{3}_{4}", prefix, levelName, isCeilingView ? "_RCP" : "", contractorType, viewTypeNum);

            // -1 means no cached view starts with this base name.
            int viewNameIndex = GetMaxViewNameIndex<T>(viewName, views);
            if (viewNameIndex == -1)
            {
                return viewName;
            }

            // The next free number follows the highest found. If "_U_L1_2" exists, its index is 0
            // and the result is "_U_L1_2 (1)". If "_U_L1_2 (3)" exists, the result is "_U_L1_2
            // (4)".
            return String.Format("{0} ({1})", viewName, viewNameIndex + 1);

        }

        /// <summary>
        /// Scans every cached view whose name begins with the base name. A match without a
        /// bracketed number counts as 0, and any other name that merely starts with the base, such
        /// as "_U_L1_20", also counts.
        /// </summary>
        private int GetMaxViewNameIndex<T>(string viewNamePrefix, List<T> views)
        {
            int viewNameIndex = -1;
            int numberIndex = 0;
            foreach (var x in views)
            {
                var v = x as View;
                // Entries that are not View instances are skipped, so lists of any T are accepted.
                if (v == null) continue;
                string name = v.ViewName;
                if (name.StartsWith(viewNamePrefix))
                {
                    numberIndex = GetNumber(name.Substring(viewNamePrefix.Length));
                    if (numberIndex > viewNameIndex) viewNameIndex = numberIndex;
                }
            }
            return viewNameIndex;
        }

        private int GetNumber(string s)
        {
            // Reads the digits between the first "(" and the first ")". " (12)" gives 12, while
            // "()", no brackets or non-numeric text give 0.
            int a = s.IndexOf('(');
            int b = s.IndexOf(')');
            if (a >= 0 && b > a + 1)
            {
                int x = 0;
                if (int.TryParse(s.Substring(a + 1, b - a - 1), out x)) return x;
            }
            return 0;
        }

        private bool WithDupicatedName(string viewName)
        {
            // Compares against the cached floor plan names only.
            return viewsFloor.FindIndex(c => c.Name == viewName) >= 0;
        }

        private DWGExportOptions GetDWGExportOptions(Document document)
        {
            // The first predefined export setup in the model is used; with none, the user is told
            // and null is returned.
            IList<string> predefExportOptNames = BaseExportOptions.GetPredefinedSetupNames(document);
            if (predefExportOptNames != null && predefExportOptNames.Count() > 0)
            {
                return DWGExportOptions.GetPredefinedOptions(document, predefExportOptNames[0]);
            }
            TaskDialog.Show("LevelUp", "Cannot retrieve default export dwg options from currect Revit model. Setup export option first!");
            return null;
        }

        /// <summary>
        /// Names a caller can pass as exportOptionName2D to DoExport.
        /// </summary>
        public IList<string> GetPredefinedExportOptions()
        {
            Document document = GetDocument();
            return BaseExportOptions.GetPredefinedSetupNames(document);
        }

        //==========================================================================
        private bool CheckElevationDif(double el1, double el2)
        {
            // True only when el1 exceeds el2 by more than 5.0. For example, 10.1 against 5 gives
            // true, and 10 against 5 gives false.
            return el1 > el2 + 5.0;
        }

        public View3D NewView3DLevelBased(
            string levelName,
            PickedBox pickBox,
            double bottomElevation, double topElevation, ref double maxZ,
            ElementId viewTemplateId,
            ElementId levelId, ElementId levelNextId)
        {
            View3D view3D = null;
            Document document = GetDocument();
            if (document == null)
            {
                return null;
            }

            // Checked against views3D, so UpdateViewNames must have run for the uniqueness check
            // to see existing 3D views.
            string viewName = EnsureUniqueViewName(levelName, views3D);

            Transaction transaction = new Transaction(document);
            TransactionStatus transactionStatus = transaction.Start("Start Transaction");
            // Everything below runs in one transaction, so any failure, a duplicate name included,
            // rolls the whole view back and returns null.
            if (transactionStatus == TransactionStatus.Started)
            {
                try
                {
                    // Uses the first three-dimensional ViewFamilyType found by ViewFamilyType.
                    view3D = View3D.CreateIsometric(document,
                                ViewFamilyType(ViewFamily.ThreeDimensional));

                    if (view3D != null)
                    {
                        // Eye at (10,10,10), up along +Z and forward along +Y; up and forward are
                        // perpendicular as the constructor requires.
                        ViewOrientation3D viewOrientation = new ViewOrientation3D(
                            new XYZ(10.0, 10.0, 10.0),
                            new XYZ(0, 0, 1.0),
                            new XYZ(0, 1.0, 0));

                        // Starts from the view's own section box when it has one, so only the
                        // limits set below change.
                        BoundingBoxXYZ boundingBox1 = view3D.GetSectionBox();
                        if (boundingBox1 == null)
                        {
                            boundingBox1 = new BoundingBoxXYZ();
                        }

                        // Replaces X and Y with the picked box and keeps the existing Z values
                        // until they are overwritten next.
                        SetBoundingBoxLimit(ref boundingBox1, pickBox);

                        // Heights are moved relative to the project base point. For example,
                        // bottom 110 and top 120 with a base point elevation of 100 give a box
                        // from Z 10 to Z 20.
                        bottomElevation -= basePointElevation;
                        topElevation -= basePointElevation;

                        // Bound index 0 is the minimum corner and 1 the maximum; X and Y come from
                        // the box already limited to the picked area.
                        boundingBox1.set_Bounds(0, new XYZ(boundingBox1.Min.X, boundingBox1.Min.Y,
                            bottomElevation));
                        boundingBox1.set_Bounds(1, new XYZ(boundingBox1.Max.X, boundingBox1.Max.Y,
                            topElevation));

                        view3D.SetSectionBox(boundingBox1);
                        view3D.SetOrientation(viewOrientation);

                        // Needs Init to have run. Otherwise myFloors is null, the search throws,
                        // and the catch below discards the view.
                        HideFloorAndRoof(view3D, levelId, levelNextId);

                        view3D.ViewName = viewName;

                        // The template is applied after naming and section box setup, inside the
                        // same transaction.
                        if (viewTemplateId != null && viewTemplateId != ElementId.InvalidElementId)
                            view3D.ViewTemplateId = viewTemplateId;

                        transaction.Commit();

                    }
                }
                catch (System.Exception)
                {
                    // Rolls back the whole creation on any exception and reports failure through a
                    // null result.
                    transaction.RollBack();
                    view3D = null;
                }
            }

            return view3D;
        }

        private double GetProjectBasePointElevation()
        {
            Document document = GetDocument();
            // Collects project base point elements; when several are found, the last one's
            // elevation parameter wins.
            ElementCategoryFilter filter = new ElementCategoryFilter(BuiltInCategory.OST_ProjectBasePoint);
            FilteredElementCollector fec = new FilteredElementCollector(document);
            IList<Element> elements = fec.WherePasses(filter).ToElements();
            double elevationBase = 0.0;
            foreach (Element element in elements)
            {
                elevationBase = element.get_Parameter(BuiltInParameter.BASEPOINT_ELEVATION_PARAM).AsDouble();
            }
            // 0.0 when the model has no project base point element.
            return elevationBase;
        }

        public void Init()
        {
            // Each list is loaded only once per instance, so floors or roofs added later are not
            // seen by HideFloorAndRoof.
            if (myFloors == null)
            {
                Document document = GetDocument();
                var collector = (new FilteredElementCollector(document).OfClass(typeof(Floor)));
                myFloors = collector.ToList();
            }

            if (myRoofs == null)
            {
                Document document = GetDocument();
                var collector = (new FilteredElementCollector(document).OfClass(typeof(RoofBase)));
                myRoofs = collector.ToList();
            }
        }

        private Floor GetFloor(ElementId levelId)
        {
            // Returns the first floor hosted on the level; other floors on the same level are not
            // returned.
            foreach (var floor1 in myFloors)
            {
                if (floor1 is Floor)
                {
                    if (((Floor)floor1).LevelId == levelId)
                    {
                        return (Floor)floor1;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Same first-match search over roofs, by the roof's level.
        /// </summary>
        private RoofBase GetRoofBase(ElementId levelId)
        {
            foreach (var roof1 in myRoofs)
            {
                if (roof1 is RoofBase)
                {
                    if (((RoofBase)roof1).LevelId == levelId)
                    {
                        return (RoofBase)roof1;
                    }
                }
            }
            return null;
        }

        private void HideFloorAndRoof(View3D view3D, ElementId levelId, ElementId levelNextId)
        {
            // Equal ids mean GetNextLevel returned the top level itself, so there is no level
            // above to clear.
            if (levelId != levelNextId)
            {
                ICollection<ElementId> elems = new List<ElementId>();
                Floor floor1 = GetFloor(levelNextId);
                if (floor1 != null)
                {
                    elems.Add(floor1.Id);
                    // Hides the floor on the level above so the 3D view is not capped by it.
                    view3D.HideElements(elems);
                }

                RoofBase roofBase1 = GetRoofBase(levelNextId);
                if (roofBase1 != null)
                {
                    // The same list is reused, so the second call passes the floor id, if found,
                    // together with the roof id.
                    elems.Add(roofBase1.Id);
                    view3D.HideElements(elems);
                }
            }
        }

        /// <summary>
        /// Hides elements whose bounding boxes lie fully inside the outline and can be hidden in
        /// this view; changing the view needs an open transaction.
        /// </summary>
        private void HideAllExcept(View3D view3D, XYZ minPoint, XYZ maxPoint)
        {
            Outline outline = new Outline(minPoint, maxPoint);
            BoundingBoxIsInsideFilter filter = new BoundingBoxIsInsideFilter(outline);
            FilteredElementCollector collector = new FilteredElementCollector(MyExtensions.GetActiveDocument(myCommandData));
            ICollection<ElementId> elementIdsToHide = GetHideable(view3D, collector.WherePasses(filter).ToElements());
            view3D.HideElements(elementIdsToHide);
        }

        private ICollection<ElementId> GetHideable(View3D view3D, IList<Element> elems)
        {
            ICollection<ElementId> hideables = new List<ElementId>();
            foreach (var elem in elems)
            {
                // CanBeHidden filters out elements Revit will not hide in this view, which
                // HideElements would otherwise reject.
                if (elem.CanBeHidden(view3D))
                {
                    hideables.Add(elem.Id);
                }
            }
            return hideables;
        }

        /// <summary>
        /// Tries "hatch-view-filter-name", then "hatch-view-filter-name1", "…2" and so on. For
        /// example, when the base name and "…1" are taken, the result is "hatch-view-filter-name2".
        /// </summary>
        private string GetFilterName(Document document, int version1 = 0)
        {
            string viewName = "hatch-view-filter-name" + GetStringFromNumber(version1);
            if (FilterElement.IsNameUnique(document, viewName)) return viewName;
            return GetFilterName(document, version1 += 1);
        }

        /// <summary>
        /// 0 and negatives give an empty suffix, so the first candidate has no number.
        /// </summary>
        private string GetStringFromNumber(int value)
        {
            if (value <= 0) return "";
            return value.ToString();
        }

        public void GraphicOverride(List<View> views)
        {
            // Every non-type element in the model goes into the filter, so the override reaches
            // all model elements in each view.
            FilteredElementCollector collector = new FilteredElementCollector(GetDocument());
            ICollection<ElementId> elementIdsToHide = collector.WhereElementIsNotElementType().ToElementIds();

            Document document = GetDocument();
            Transaction transaction = new Transaction(document);
            if (transaction.Start("hatch-view-filter-override-transaction") == TransactionStatus.Started)
            {
                // The override only turns off projection and cut fill patterns; colours and
                // visibility stay as they are.
                OverrideGraphicSettings overrideGraphicSettings1 = new OverrideGraphicSettings();
                overrideGraphicSettings1.SetProjectionFillPatternVisible(false);
                overrideGraphicSettings1.SetCutFillPatternVisible(false);
                // A new uniquely named selection filter is created on every call.
                SelectionFilterElement selectionFilterElement1 = SelectionFilterElement.Create(document,
                    GetFilterName(document));
                selectionFilterElement1.SetElementIds(elementIdsToHide);
                ElementId selectionFilterElementId = selectionFilterElement1.Id;
                // Null entries are skipped; every other view receives the same filter and override
                // in this single transaction.
                foreach (View view in views)
                {
                    if (view != null)
                    {
                        view.SetFilterOverrides(selectionFilterElementId, overrideGraphicSettings1);
                    }
                }
                transaction.Commit();
            }
        }

        public void GetSelectionFilterElements()
        {
            Document document = GetDocument();
            UIDocument uidoc = new UIDocument(document);
            // Finds only the unnumbered filter name. First throws when no such filter exists.
            SelectionFilterElement selectionFilterElement1 = (from SelectionFilterElement elem in
                                    new FilteredElementCollector(document).OfClass(typeof(SelectionFilterElement))
                                    where elem.Name == "hatch-view-filter-name"
                                    select elem).First();

            ICollection<ElementId> ids = selectionFilterElement1.GetElementIds();
        }

        /// <summary>
        /// Section box of the 3D view chosen by GetView3D, or null when there is none.
        /// </summary>
        private BoundingBoxXYZ GetSectionBox(Document document)
        {
            View3D view3D = GetView3D(document);
            if (view3D != null)
            {
                return view3D.GetSectionBox();
            }
            return null;
        }

        private void SetBoundingBoxLimit(ref BoundingBoxXYZ boundingBox, PickedBox pickBox)
        {
            // Only X and Y are replaced with the picked box limits from
            // MyExtensions.PickedBoxMinMax; Z is kept. Nothing changes when either argument is
            // null.
            if (pickBox != null && boundingBox != null)
            {
                UV minUV = null, maxUV = null;
                MyExtensions.PickedBoxMinMax(pickBox, ref minUV, ref maxUV);
                boundingBox.Min = new XYZ(minUV.U, minUV.V, boundingBox.Min.Z);
                boundingBox.Max = new XYZ(maxUV.U, maxUV.V, boundingBox.Max.Z);
            }
        }

        /// <summary>
        /// One category filter per entry, for combining in a LogicalOrFilter.
        /// </summary>
        private IList<ElementFilter> GetCategoryElementFilters(BuiltInCategory[] builtInCategories)
        {
            IList<ElementFilter> elementFilters = new List<ElementFilter>();
            foreach (var categoryName in builtInCategories)
            {
                elementFilters.Add(new ElementCategoryFilter(categoryName));
            }
            return elementFilters;
        }

        public void GetWithGeometry(Document myDocument, View3D view3d,
            ref VolatileUV minUVInView3D, ref VolatileUV maxUVInView3D)
        {
            //Site and context categories excluded from the extents
            BuiltInCategory[] builtInCategories = new BuiltInCategory[]{ BuiltInCategory.OST_Site, BuiltInCategory.OST_Roads,
                    BuiltInCategory.OST_Parking, BuiltInCategory.OST_Planting, BuiltInCategory.OST_Entourage,
                BuiltInCategory.OST_MassForm, BuiltInCategory.OST_Mass, BuiltInCategory.OST_Topography,
                BuiltInCategory.OST_TopographySurface, BuiltInCategory.OST_TopographyContours, BuiltInCategory.OST_PointClouds
            };
            // The OR filter matches any site or context category, and those ids are then excluded
            // from the second collector.
            LogicalOrFilter logicalOrFilter = new LogicalOrFilter(GetCategoryElementFilters(builtInCategories));
            FilteredElementCollector collector1 = new FilteredElementCollector(myDocument, view3d.Id);
            ICollection<ElementId> elementIds = collector1.WherePasses(logicalOrFilter).ToElementIds();
            FilteredElementCollector collector2 = new FilteredElementCollector(myDocument, view3d.Id);

            // Both collectors are scoped to the 3D view, so only elements visible there count.
            IList<Element> elements = collector2.Excluding(elementIds).WhereElementIsNotElementType().ToElements();

            VolatileUV minUV = new VolatileUV(0.0, 0.0);
            VolatileUV maxUV = new VolatileUV(0.0, 0.0);
            // False until the first element within limits sets both outputs; later elements only
            // widen them. If none qualifies, the outputs are left unchanged.
            bool first = false;
            foreach (var element in elements)
            {
                if (!GetGeometryAsUV(element, view3d, ref minUV, ref maxUV)) continue;

                // The whole element is dropped when its box reaches 200 or more from the origin on
                // either axis; it is not clipped. For example, boxes (0,0)-(10,5) and
                // (-3,2)-(8,20) give min (-3,0) and max (10,20).
                if (minUV.U > -200.0 && minUV.V > -200.0 && maxUV.U < 200.0 && maxUV.V < 200.0) //Test 200ft x 200ft
                {
                    if (first)
                    {
                        CheckMinUV(ref minUVInView3D, minUV);
                        CheckMaxUV(ref maxUVInView3D, maxUV);
                    }
                    else
                    {
                        minUVInView3D.U = minUV.U;
                        minUVInView3D.V = minUV.V;

                        maxUVInView3D.U = maxUV.U;
                        maxUVInView3D.V = maxUV.V;

                        first = true;
                    }
                }
            }
        }

        /// <summary>
        /// Moves each coordinate of the running minimum down independently when the new box is
        /// lower.
        /// </summary>
        private void CheckMinUV(ref VolatileUV currentMinUVInView3D, VolatileUV minUV)
        {
            if (currentMinUVInView3D.U > minUV.U)
            {
                currentMinUVInView3D.U = minUV.U;
            }

            if (currentMinUVInView3D.V > minUV.V)
            {
                currentMinUVInView3D.V = minUV.V;
            }
        }

        /// <summary>
        /// Moves each coordinate of the running maximum up independently when the new box is
        /// higher.
        /// </summary>
        private void CheckMaxUV(ref VolatileUV currentMaxUVInView3D, VolatileUV maxUV)
        {
            if (currentMaxUVInView3D.U < maxUV.U)
            {
                currentMaxUVInView3D.U = maxUV.U;
            }

            if (currentMaxUVInView3D.V < maxUV.V)
            {
                currentMaxUVInView3D.V = maxUV.V;
            }
        }

        /// <summary>
        /// Writes the view-specific bounding box's X and Y into the reused objects. It returns
        /// false, leaving them unchanged, when the element has no box in this view.
        /// </summary>
        private bool GetGeometryAsUV(Element element1, View3D view3d, ref VolatileUV minUV, ref VolatileUV maxUV)
        {
            BoundingBoxXYZ boundingBoxXYZ = element1.get_BoundingBox(view3d);
            if (boundingBoxXYZ != null)
            {
                minUV.U = boundingBoxXYZ.Min.X;
                minUV.V = boundingBoxXYZ.Min.Y;

                maxUV.U = boundingBoxXYZ.Max.X;
                maxUV.V = boundingBoxXYZ.Max.Y;
                return true;
            }
            return false;
        }

        private void ResetGraphicOverride()
        {
            Document document = GetDocument();
            OverrideGraphicSettings overrideGraphicSettings = new OverrideGraphicSettings();
            document.ActiveView.SetElementOverrides(ElementId.InvalidElementId, overrideGraphicSettings);
        }

        private BoundingBoxUV GetViewOutline(Document document)
        {
            View3D view3DPlan = document.ActiveView as View3D;
            View3D view3D = GetView3D(document);
            BoundingBoxXYZ boundingBox1 = view3D.GetSectionBox();
            if (view3D != null)
            {
                // Returns the outline of the 3D view that GetView3D selects.
                return view3D.Outline;
            }
            return null;
        }

        private View3D GetView3D(Document document)
        {
            // Prefers a view named "Default 3D View"; without one, it falls back to the first
            // non-template 3D view, or null when there are none.
            var views3D = GetViews<View3D>(document, false);
            View3D view3D = null;
            foreach (var v3D in views3D)
            {
                if (v3D.Name == "Default 3D View")
                {
                    view3D = v3D;
                }
            }
            if (view3D == null && views3D != null && views3D.Count > 0)
            {
                return views3D[0];
            }
            return view3D;
        }

        public List<T> GetViewTemplates<T>(Document doc, bool isCeilingView = false)
        {
            // Templates are filtered by ceiling or floor plan type through
            // ClassUtility.MatchViewPlanType.
            if (isCeilingView) return this.GetViews<T>(doc, true, ViewPlanTypeToRetrieve.Ceiling);
            return this.GetViews<T>(doc, true, ViewPlanTypeToRetrieve.Floor);
        }

        public List<T> GetViewTemplates<T>(bool isCeilingView = false)
        {
            Document document = GetDocument();
            return GetViewTemplates<T>(document, isCeilingView);
        }

        public List<T> GetViews<T>(bool isTemplate = false, ViewPlanTypeToRetrieve viewPlanTypeToRetrieve = ViewPlanTypeToRetrieve.Both)
        {
            Document document = GetDocument();
            return GetViews<T>(document, isTemplate, viewPlanTypeToRetrieve);
        }

        public List<T> GetViews<T>(Document doc, bool isTemplate = false, ViewPlanTypeToRetrieve viewPlanTypeToRetrieve = ViewPlanTypeToRetrieve.Both)
        {
            // Null only for a missing document; no matches give an empty list.
            if (doc == null) return null;

            List<T> views = new List<T>();
            var viewsCollector = (new FilteredElementCollector(doc).OfClass(typeof(T)));
            View view1;
            T view;
            object obj1;

            foreach (var m in viewsCollector)
            {
                if (m != null)
                {
                    view1 = m as View;
                    // The template flag must equal isTemplate, so one call returns either
                    // templates or ordinary views, never both.
                    if (view1 != null && ((isTemplate && view1.IsTemplate) || (!isTemplate && !view1.IsTemplate)))
                    {
                        if (ClassUtility.MatchViewPlanType(view1.ViewType, viewPlanTypeToRetrieve))
                        {
                            // T has no constraint, so the cast goes through object; it succeeds
                            // because the collector was limited to class T.
                            obj1 = view1;
                            view = (T)obj1;
                            views.Add(view);
                        }
                    }
                }
            }
            return views;
        }

        internal void Export(Document document, View3D view3D1)
        {
            IExportContext exporter1 = null;
            // Runs a CustomExporter over the 3D view with geometric objects excluded, set to stop
            // on the first error.
            CustomExporter customExporter1 = new CustomExporter(document, exporter1);
            customExporter1.IncludeGeometricObjects = false;
            customExporter1.ShouldStopOnError = true;
            customExporter1.Export(view3D1);
        }
    }//END OF CLASS
} //END OF NAMESPACE
