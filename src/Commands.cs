/*
 * Defines the xx command, which lists the drawing's TIN surfaces, asks for one by name, lets the
 * user pick lightweight polylines and adds them to that surface as contour data. Surface names and
 * the surface object come from Surface, and the polylines come from Selection. The lookup and the
 * edit run inside one transaction opened here. After the contours are added, the surface's flat
 * areas are minimized and it is rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Text;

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
    public class Commands
    {
        [CommandMethod("xx")]
        public void Start()
        {
            Autodesk.AutoCAD.ApplicationServices.Document doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            Editor ed = doc.Editor;

            List<string> surfaces = Surface.GetSurfacenames();

            string surfacename = "";
            // Builds the choice list shown in the prompt; names ["EG","FG"] give "[EG/FG/]", and
            // an empty list gives "[]".
            string text = "[";
            foreach(string name in surfaces)
            {
                text = text + name + "/";
            }
            text = text + "]";
            PromptStringOptions pOption = new PromptStringOptions("Type a Surfacename; \n" + text);
            pOption.AllowSpaces = true;
            PromptResult res = ed.GetString(pOption);
            surfacename = res.StringResult;
            // Cancelling or escaping ends the command before any transaction is opened.
            if (res.Status != PromptStatus.OK) return;


            using (Transaction tr = doc.TransactionManager.StartTransaction())
            {
                // This yields null when no TIN surface has the typed name exactly, and the case
                // must match; the command then says so and ends.
                TinSurface surface = Surface.GetSurfaceObject(surfacename);
                if (surface == null)
                {
                    ed.WriteMessage("Surface " + surfacename + " not found!");
                    return;
                }
                ObjectIdCollection polylines = Selection.Sset2dPolyline();
                SurfaceMinimizeFlatAreaOptions flatareaOptions = new SurfaceMinimizeFlatAreaOptions(true, true, true, true);

                // If any of the three calls throws, the later ones are skipped and only the
                // message is shown, but the transaction is still committed below.
                try
                {
                    surface.ContoursDefinition.AddContours(polylines, 1.0, 100.0, 15.0, 4.444);
                    surface.MinimizeFlatAreas(flatareaOptions);
                    surface.Rebuild();
                }
                catch (System.Exception ex) { ed.WriteMessage("Contours not added: " + ex.Message); }
                tr.Commit();
            }
        }
    }
}
