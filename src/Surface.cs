/*
 * Finds the drawing's TIN surfaces through the Civil document's surface id list, either to list
 * their names or to fetch one by name. Both methods walk the same id list and skip ids that are
 * not TIN surfaces, so other surface kinds never show up or match.
 */
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Colors;
using Autodesk.Civil.DatabaseServices;

using CivilSurface = Autodesk.Civil.DatabaseServices.Surface;
using AcAp = Autodesk.AutoCAD.ApplicationServices.Application;

namespace AddContours
{
    class Surface
    {
        /// <summary>
        /// Returns the TIN surface names sorted with the default string comparison; with no
        /// surfaces a message is written and an empty list returned.
        /// </summary>
        public static List<string> GetSurfacenames()
        {
            Autodesk.AutoCAD.ApplicationServices.Document doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            Autodesk.Civil.ApplicationServices.CivilDocument civildoc = Autodesk.Civil.ApplicationServices.CivilApplication.ActiveDocument;
            Editor ed = doc.Editor;
            ObjectIdCollection surfaceIds = civildoc.GetSurfaceIds();
            List<string> surfaces = new List<string>();
            if (surfaceIds.Count == 0)
                ed.WriteMessage("No surfaces found in Drawing!");
            else
            {
                using (Transaction tr = doc.TransactionManager.StartTransaction())
                {
                    foreach (ObjectId surfaceId in surfaceIds)
                    {
                        // GetObject on the id opens through the top transaction; the as-cast gives
                        // null for non-TIN surfaces, which are skipped.
                        TinSurface surface = surfaceId.GetObject(OpenMode.ForRead) as TinSurface;
                        if (surface != null)
                            surfaces.Add(surface.Name);
                    }
                    surfaces.Sort();

                    tr.Commit();
                }
            }
            return surfaces;
        }

        public static TinSurface GetSurfaceObject(string Surfacename)
        {
            Autodesk.AutoCAD.ApplicationServices.Document doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            Autodesk.Civil.ApplicationServices.CivilDocument civildoc = Autodesk.Civil.ApplicationServices.CivilApplication.ActiveDocument;
            Editor ed = doc.Editor;
            ObjectIdCollection surfaceIds = civildoc.GetSurfaceIds();
            // The message is only informational; the loop over the empty list then falls through
            // to return null.
            if (surfaceIds.Count == 0)
                ed.WriteMessage("No surfaces found in Drawing!");
            using (Transaction tr = doc.TransactionManager.StartTransaction())
            {
                foreach (ObjectId surfaceId in surfaceIds)
                {
                    TinSurface surface = surfaceId.GetObject(OpenMode.ForRead) as TinSurface;
                    // The first matching id wins, so if two TIN surfaces share a name the later
                    // one is never returned.
                    if (surface != null && surface.Name == Surfacename)
                    {
                       // Committed open for write, so it stays open in the caller's transaction.
                       surface.UpgradeOpen();
                       tr.Commit();
                       return surface;
                    }
                }
                tr.Commit();
            }

            // Reached when no TIN surface matches, including an empty id list; the caller checks
            // for null.
            return null;
        }
    }
}
