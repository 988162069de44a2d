// Stand-in for the CAD host's API: editor prompts, written to standard output and answered from
// standard input. The real API runs only inside the host.
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.AutoCAD.EditorInput
{
    public enum PromptStatus
    {
        OK,
        Cancel,
        Error
    }

    /// <summary>
    /// The command line of one drawing.
    /// </summary>
    public class Editor
    {
        private readonly Database database;

        internal Editor(Database database)
        {
            this.database = database;
        }

        public void WriteMessage(string message)
        {
            Console.Write(message);
        }

        /// <summary>
        /// Reads one line; end of input cancels, and without AllowSpaces the answer ends at a space.
        /// </summary>
        public PromptResult GetString(PromptStringOptions options)
        {
            Console.WriteLine(options.Message);
            string line = Console.ReadLine();
            if (line == null)
            {
                return new PromptResult { Status = PromptStatus.Cancel };
            }
            return new PromptResult { Status = PromptStatus.OK, StringResult = options.AllowSpaces ? line : line.Split(' ')[0] };
        }

        /// <summary>
        /// Reads one line of object ids and keeps each entity that passes every pair of the filter
        /// (bitwise for the flag after an operator); end of input cancels, and an empty pick is an error.
        /// </summary>
        public PromptSelectionResult GetSelection(PromptSelectionOptions options, SelectionFilter filter)
        {
            Console.WriteLine(options.MessageForAdding);
            string line = Console.ReadLine();
            if (line == null)
            {
                return new PromptSelectionResult { Status = PromptStatus.Cancel };
            }
            SelectionSet selectionSet = new SelectionSet();
            bool bitwise = Array.Exists(filter.Values, pair => pair.TypeCode == (int)DxfCode.Operator);
            foreach (string word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            {
                int number;
                Entity entity = int.TryParse(word, out number) && number >= 1 && number <= database.Objects.Count
                    ? database.Objects[number - 1] as Entity : null;
                if (entity != null && Array.TrueForAll(filter.Values, pair => Passes(entity, pair, bitwise))
                    && (options.AllowDuplicates || !selectionSet.Exists(picked => picked.ObjectId.Equals(entity.ObjectId))))
                {
                    selectionSet.Add(new SelectedObject { ObjectId = entity.ObjectId });
                }
            }
            if (selectionSet.Count == 0)
            {
                return new PromptSelectionResult { Status = PromptStatus.Error };
            }
            return new PromptSelectionResult { Status = PromptStatus.OK, Value = selectionSet };
        }

        private static bool Passes(Entity entity, TypedValue pair, bool bitwise)
        {
            if (pair.TypeCode == (int)DxfCode.Start)
            {
                return entity.DxfName == (string)pair.Value;
            }
            if (pair.TypeCode == (int)DxfCode.Operator)
            {
                return true;
            }
            short flags = Convert.ToInt16(pair.Value);
            return bitwise ? (entity.Flags & flags) != 0 : entity.Flags == flags;
        }
    }

    public class PromptStringOptions
    {
        public PromptStringOptions(string message)
        {
            Message = message;
        }

        public string Message { get; }

        public bool AllowSpaces { get; set; }
    }

    public class PromptResult
    {
        public PromptStatus Status { get; internal set; }

        public string StringResult { get; internal set; }
    }

    public class PromptSelectionOptions
    {
        public string MessageForAdding { get; set; }

        public bool AllowDuplicates { get; set; }
    }

    public class PromptSelectionResult
    {
        public PromptStatus Status { get; internal set; }

        public SelectionSet Value { get; internal set; }
    }

    public class SelectionFilter
    {
        public SelectionFilter(TypedValue[] values)
        {
            Values = values;
        }

        internal TypedValue[] Values { get; }
    }

    public class SelectionSet : List<SelectedObject>
    {
    }

    public class SelectedObject
    {
        public ObjectId ObjectId { get; internal set; }
    }
}
