/*
 * Prompts the user for a filtered selection and returns the picked objects' ids as a collection.
 * Both methods follow the same pattern: build a DXF type filter, run one selection prompt, then
 * walk the result inside a read-only transaction and keep each object that opens as an Entity.
 * They differ only in the filter and prompt text, one asking for lightweight polylines and the
 * other for old-style polylines carrying the 3D flag.
 */
using System;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Colors;

using CivilSurface = Autodesk.Civil.DatabaseServices.Surface;
using AcAp = Autodesk.AutoCAD.ApplicationServices.Application;

namespace AddContours
{
    class Selection
    {
        /// <summary>
        /// Returns ids of the picked 3D polylines; when the prompt is cancelled or nothing matches,
        /// the result is an empty collection rather than null.
        /// </summary>
        public static ObjectIdCollection Sset3dPolyline()
        {
            Autodesk.AutoCAD.ApplicationServices.Document doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;
            SelectionSet selectionSet = null;
            ObjectIdCollection objIds = null;

            // The old-style POLYLINE type also covers 2D polylines and meshes, so the group 70
            // flag bit 8, closed or not, narrows the pick to 3D polylines; the pairs combine with AND.
            TypedValue[] filterlist = new TypedValue[3] { new TypedValue((int)DxfCode.Start, "POLYLINE"),
                                                                      new TypedValue((int)DxfCode.Operator, "&"),
                                                                      new TypedValue((int)DxfCode.Int16, 8)};
            SelectionFilter filter = new SelectionFilter(filterlist);
            PromptSelectionOptions opts = new PromptSelectionOptions();
            opts.MessageForAdding = "Select 3dPolylines:";
            // The same object picked twice is not added to the selection set a second time.
            opts.AllowDuplicates = false;

            PromptSelectionResult resSelect = ed.GetSelection(opts, filter);
            // Any status other than OK, such as a cancel, leaves selectionSet null so the loop
            // below is skipped.
            if (resSelect.Status == PromptStatus.OK)
            {
                selectionSet = resSelect.Value;
            }

            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                // Created before the null check so callers get a collection, possibly empty, on
                // every path.
                objIds = new ObjectIdCollection();
                if (selectionSet != null)
                {
                    foreach (SelectedObject sObject in selectionSet)
                    {
                        if (sObject != null)
                        {
                            // Each id is opened only to confirm it is an Entity, and the
                            // transaction is never committed, which is fine because nothing is
                            // modified.
                            Entity ent = tr.GetObject(sObject.ObjectId, OpenMode.ForRead) as Entity;
                            if (ent != null)
                            {
                                objIds.Add(ent.ObjectId);
                            }
                        }
                    }
                }
            }

            return objIds;
        }

        /// <summary>
        /// Same flow as Sset3dPolyline, but the filter keeps only LWPOLYLINE entities, the
        /// lightweight 2D polylines the command passes to the surface as contours; an empty
        /// collection comes back on cancel.
        /// </summary>
        public static ObjectIdCollection Sset2dPolyline()
        {
            Autodesk.AutoCAD.ApplicationServices.Document doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;
            SelectionSet selectionSet = null;
            ObjectIdCollection objIds = null;

            // A single type pair needs no operator; old-style 2D polylines of type POLYLINE are
            // not picked by this filter.
            TypedValue[] filterlist = new TypedValue[1] { new TypedValue((int)DxfCode.Start, "LWPOLYLINE") };
            SelectionFilter filter = new SelectionFilter(filterlist);
            PromptSelectionOptions opts = new PromptSelectionOptions();
            opts.MessageForAdding = "Select LwPolylines:";
            opts.AllowDuplicates = false;

            PromptSelectionResult resSelect = ed.GetSelection(opts, filter);
            if (resSelect.Status == PromptStatus.OK)
            {
                selectionSet = resSelect.Value;
            }

            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                objIds = new ObjectIdCollection();
                if (selectionSet != null)
                {
                    foreach (SelectedObject sObject in selectionSet)
                    {
                        if (sObject != null)
                        {
                            // The as-cast drops anything that does not open as an Entity instead
                            // of throwing.
                            Entity ent = tr.GetObject(sObject.ObjectId, OpenMode.ForRead) as Entity;
                            if (ent != null)
                            {
                                objIds.Add(ent.ObjectId);
                            }
                        }
                    }
                }
            }

            return objIds;
        }
    }
}
