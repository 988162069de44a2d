using System;
using System.IO;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.Civil.DatabaseServices;
using Xunit;

namespace AddContours.Tests
{
    /// <summary>
    /// Runs the command and the selections on a drawing laid out here, answering their prompts
    /// through standard input; one class, since all share standard input, output and the active document.
    /// </summary>
    public class CommandsTests
    {
        private readonly TinSurface fg = new TinSurface { Name = "FG" };
        private readonly TinSurface eg = new TinSurface { Name = "EG" };

        /// <summary>
        /// Lays out a drawing of the given objects, numbered from 1, and makes it the active document.
        /// </summary>
        private static void OpenDrawing(params DBObject[] objects)
        {
            Database database = new Database();
            foreach (DBObject value in objects)
            {
                database.Add(value);
            }
            Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument = new Document(database);
        }

        /// <summary>
        /// Ids 1 to 6: TIN surfaces FG and EG, a grid surface, two LWPOLYLINEs and a 3D polyline.
        /// </summary>
        private void OpenDrawing()
        {
            OpenDrawing(fg, eg, new GridSurface { Name = "Grid" }, new Polyline(), new Polyline(), new Polyline3d());
        }

        private static string Run(string input, Action action)
        {
            StringWriter output = new StringWriter();
            Console.SetIn(new StringReader(input));
            Console.SetOut(output);
            action();
            return output.ToString();
        }

        [Fact]
        public void AddsPickedLwPolylinesToTypedSurfaceThenMinimizesAndRebuilds()
        {
            OpenDrawing();

            string output = Run("EG\n4 5 6 4\n", () => new Commands().Start());

            Assert.Contains("[EG/FG/]", output);
            Assert.Equal(new[] { "AddContours 4 5: 1, 100, 15, 4.444", "MinimizeFlatAreas True True True True", "Rebuild" }, eg.History);
            Assert.Empty(fg.History);
        }

        [Theory]
        [InlineData("", "")]
        [InlineData("eg\n4 5\n", "Surface eg not found!")]
        public void CancelledOrUnknownNameChangesNoSurface(string input, string message)
        {
            OpenDrawing();

            Assert.Contains(message, Run(input, () => new Commands().Start()));

            Assert.Empty(eg.History);
            Assert.Empty(fg.History);
        }

        [Fact]
        public void DrawingWithoutSurfacesSaysSo()
        {
            OpenDrawing(new Polyline());

            string output = Run("EG\n1\n", () => new Commands().Start());

            Assert.Contains("No surfaces found in Drawing!", output);
        }

        [Fact]
        public void SelectionsKeepOnlyTheirPolylineTypeAndNeverReturnNull()
        {
            OpenDrawing();
            ObjectIdCollection picked3d = null;
            ObjectIdCollection picked2d = null;

            Run("4 6 3 6\n\n", () =>
            {
                picked3d = Selection.Sset3dPolyline();
                picked2d = Selection.Sset2dPolyline();
            });

            Assert.Equal("6", Assert.Single(picked3d).ToString());
            Assert.Empty(picked2d);
        }
    }
}
