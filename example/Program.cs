/*
 * Builds an in-memory drawing of three surfaces and four polylines, prints each id, and makes it
 * the active document. It then maps the name on every CommandMethod attribute in the assembly
 * holding Commands to its method, ignoring case. Each line of standard input names a command,
 * which runs on a fresh instance of its type; then every surface's recorded operations are listed.
 * Prompts inside a command read the same input, so their answers follow the command's line.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.Civil.ApplicationServices;
using Autodesk.Civil.DatabaseServices;

namespace AddContours.Example
{
    /// <summary>
    /// Does the host's part: opens a small drawing, registers the plug-in's commands and runs each
    /// command typed at "Command:", then shows what became of each surface.
    /// </summary>
    public class Program
    {
        public static void Main()
        {
            Database database = new Database();
            // Ids follow this order from 1: FG is 1, Existing Ground 2, Grid 3, the polylines 4 to
            // 6 and the 3D polyline 7.
            Entity[] entities = { new TinSurface { Name = "FG" }, new TinSurface { Name = "Existing Ground" }, new GridSurface { Name = "Grid" },
                new Polyline(), new Polyline(), new Polyline(), new Polyline3d() };
            foreach (Entity entity in entities)
            {
                Surface surface = entity as Surface;
                Console.WriteLine(database.Add(entity) + " " + entity.GetType().Name + (surface == null ? "" : " " + surface.Name));
            }
            // CivilApplication.ActiveDocument and the editor both read this document, so it must
            // be set before any command runs.
            Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument = new Document(database);

            // As the host does: the methods carrying CommandMethod on the plug-in's exported types.
            Dictionary<string, MethodInfo> commands = new Dictionary<string, MethodInfo>(StringComparer.OrdinalIgnoreCase);
            foreach (Type type in typeof(Commands).Assembly.GetExportedTypes())
            {
                foreach (MethodInfo method in type.GetMethods())
                {
                    CommandMethodAttribute command = method.GetCustomAttribute<CommandMethodAttribute>();
                    if (command != null)
                    {
                        // A repeated name keeps the last method found instead of throwing.
                        commands[command.GlobalName] = method;
                    }
                }
            }

            Console.Write("Command: ");
            // End of input stops the loop, even when a command's prompts used up the last line.
            for (string name = Console.ReadLine(); name != null; name = Console.ReadLine())
            {
                MethodInfo method;
                if (!commands.TryGetValue(name, out method))
                {
                    Console.WriteLine("Unknown command \"" + name + "\".");
                }
                else
                {
                    // The declaring type needs a parameterless constructor, and an exception from
                    // the command ends the program.
                    method.Invoke(Activator.CreateInstance(method.DeclaringType), null);
                    Console.WriteLine();
                    foreach (ObjectId surfaceId in CivilApplication.ActiveDocument.GetSurfaceIds())
                    {
                        Surface surface = (Surface)surfaceId.GetObject(OpenMode.ForRead);
                        TinSurface tin = surface as TinSurface;
                        Console.WriteLine(surface.Name + ": " + (tin == null || tin.History.Count == 0 ? "nothing done" : string.Join("; ", tin.History)));
                    }
                }
                Console.Write("Command: ");
            }
        }
    }
}
