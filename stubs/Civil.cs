// Stand-in for the civil host's API: documents and surfaces. A TIN surface records what is done to
// it instead of triangulating. The real API runs only inside the host.
using System.Collections.Generic;
using System.Globalization;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.Civil.DatabaseServices;

namespace Autodesk.Civil.ApplicationServices
{
    public static class CivilApplication
    {
        public static CivilDocument ActiveDocument => new CivilDocument { Database = AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Database };
    }

    public class CivilDocument
    {
        internal Database Database;

        /// <summary>
        /// The ids of every surface in the drawing, TIN or not, in the order they were added.
        /// </summary>
        public ObjectIdCollection GetSurfaceIds()
        {
            ObjectIdCollection surfaceIds = new ObjectIdCollection();
            foreach (DBObject value in Database.Objects)
            {
                if (value is Surface)
                {
                    surfaceIds.Add(value.ObjectId);
                }
            }
            return surfaceIds;
        }
    }
}

namespace Autodesk.Civil.DatabaseServices
{
    public abstract class Surface : Entity
    {
        public string Name { get; set; }
    }

    /// <summary>
    /// A surface that is not TIN.
    /// </summary>
    public class GridSurface : Surface
    {
    }

    /// <summary>
    /// A TIN surface; History lists, in order, each operation done to it.
    /// </summary>
    public class TinSurface : Surface
    {
        public TinSurface()
        {
            ContoursDefinition = new SurfaceDefinitionContours { Surface = this };
        }

        public SurfaceDefinitionContours ContoursDefinition { get; }

        public List<string> History { get; } = new List<string>();

        public void MinimizeFlatAreas(SurfaceMinimizeFlatAreaOptions options)
        {
            AssertWriteEnabled();
            History.Add("MinimizeFlatAreas " + options.Text);
        }

        public void Rebuild()
        {
            AssertWriteEnabled();
            History.Add("Rebuild");
        }
    }

    public class SurfaceDefinitionContours
    {
        internal TinSurface Surface;

        public SurfaceOperationAddContour AddContours(ObjectIdCollection contours, double first, double second, double third, double fourth)
        {
            Surface.AssertWriteEnabled();
            Surface.History.Add(string.Format(CultureInfo.InvariantCulture, "AddContours {0}: {1}, {2}, {3}, {4}", string.Join(" ", contours), first, second, third, fourth));
            return new SurfaceOperationAddContour();
        }
    }

    public class SurfaceOperationAddContour
    {
    }

    public class SurfaceMinimizeFlatAreaOptions
    {
        internal readonly string Text;

        public SurfaceMinimizeFlatAreaOptions(bool first, bool second, bool third, bool fourth)
        {
            Text = string.Join(" ", first, second, third, fourth);
        }
    }
}
