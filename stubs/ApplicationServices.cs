// Stand-in for the CAD host's API: commands and documents, and the empty geometry and colour
// namespaces. The real API runs only inside the host.
using System;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;

namespace Autodesk.AutoCAD.Runtime
{
    /// <summary>
    /// Marks a public method as a command that the host registers under the given name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class CommandMethodAttribute : Attribute
    {
        public CommandMethodAttribute(string globalName)
        {
            GlobalName = globalName;
        }

        public string GlobalName { get; }
    }
}

namespace Autodesk.AutoCAD.ApplicationServices
{
    /// <summary>
    /// An open drawing with the editor that prompts on it.
    /// </summary>
    public class Document
    {
        public Document(Database database)
        {
            Database = database;
            Editor = new Editor(database);
        }

        public Database Database { get; }

        public Editor Editor { get; }

        public TransactionManager TransactionManager => Database.TransactionManager;
    }

    /// <summary>
    /// The open documents; whoever stands in for the host sets the active one.
    /// </summary>
    public class DocumentCollection
    {
        public Document MdiActiveDocument { get; set; }
    }

    /// <summary>
    /// The host application; the plug-in only names it.
    /// </summary>
    public static class Application
    {
    }
}

namespace Autodesk.AutoCAD.ApplicationServices.Core
{
    /// <summary>
    /// The host application's document manager.
    /// </summary>
    public static class Application
    {
        public static DocumentCollection DocumentManager { get; } = new DocumentCollection();
    }
}

namespace Autodesk.AutoCAD.Geometry
{
    /// <summary>
    /// Unused by the plug-in; it only imports the namespace.
    /// </summary>
    public struct Point3d
    {
    }
}

namespace Autodesk.AutoCAD.Colors
{
    /// <summary>
    /// Unused by the plug-in; it only imports the namespace.
    /// </summary>
    public class Color
    {
    }
}
