// Stand-in for the CAD host's API: an in-memory drawing, its objects and plain transactions.
// The real API runs only inside the host.
using System;
using System.Collections.Generic;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public enum OpenMode
    {
        ForRead,
        ForWrite
    }

    /// <summary>
    /// Selection filter group codes: the entity's type name and its flag (group 70).
    /// </summary>
    public enum DxfCode
    {
        Start = 0,
        Int16 = 70,
        Operator = -4
    }

    /// <summary>
    /// Names an object by the number its drawing gave it, counted from 1.
    /// </summary>
    public struct ObjectId
    {
        internal readonly DBObject target;
        private readonly int number;

        internal ObjectId(DBObject target, int number)
        {
            this.target = target;
            this.number = number;
        }

        public DBObject GetObject(OpenMode mode) => Transaction.Top?.GetObject(this, mode) ?? target;

        public override string ToString() => number.ToString();
    }

    public class ObjectIdCollection : List<ObjectId>
    {
    }

    /// <summary>
    /// An in-memory drawing: an object added gets the next number as its id.
    /// </summary>
    public class Database
    {
        internal readonly List<DBObject> Objects = new List<DBObject>();

        public TransactionManager TransactionManager { get; } = new TransactionManager();

        public ObjectId Add(DBObject value)
        {
            Objects.Add(value);
            value.ObjectId = new ObjectId(value, Objects.Count);
            return value.ObjectId;
        }
    }

    public abstract class DBObject
    {
        public ObjectId ObjectId { get; internal set; }

        internal bool IsWriteEnabled;

        public void UpgradeOpen()
        {
            IsWriteEnabled = true;
        }

        internal void AssertWriteEnabled()
        {
            if (!IsWriteEnabled)
            {
                throw new InvalidOperationException("eNotOpenForWrite");
            }
        }
    }

    /// <summary>
    /// A drawing entity, with the type name and flag that a selection filter matches.
    /// </summary>
    public abstract class Entity : DBObject
    {
        internal string DxfName;
        internal short Flags;
    }

    /// <summary>
    /// A lightweight polyline (LWPOLYLINE).
    /// </summary>
    public class Polyline : Entity
    {
        public Polyline()
        {
            DxfName = "LWPOLYLINE";
        }
    }

    /// <summary>
    /// A 3D polyline: a POLYLINE whose group 70 flag is 8.
    /// </summary>
    public class Polyline3d : Entity
    {
        public Polyline3d()
        {
            DxfName = "POLYLINE";
            Flags = 8;
        }
    }

    public class TransactionManager
    {
        public Transaction StartTransaction() => Transaction.Top = new Transaction();
    }

    /// <summary>
    /// Objects change in place, with no undo; one stays open until the transaction that opened it
    /// ends, or if that commits, the enclosing one.
    /// </summary>
    public class Transaction : IDisposable
    {
        internal static Transaction Top;
        private readonly Transaction outer = Top;
        private readonly List<DBObject> opened = new List<DBObject>();
        private bool committed;

        public DBObject GetObject(ObjectId id, OpenMode mode)
        {
            id.target.IsWriteEnabled |= mode == OpenMode.ForWrite;
            opened.Add(id.target);
            return id.target;
        }

        public void Commit()
        {
            committed = true;
        }

        public void Dispose()
        {
            Top = outer;
            if (committed && outer != null)
            {
                outer.opened.AddRange(opened);
            }
            else
            {
                opened.ForEach(value => value.IsWriteEnabled = false);
            }
        }
    }

    /// <summary>
    /// A selection filter pair: a group code and the value it must have.
    /// </summary>
    public struct TypedValue
    {
        public TypedValue(int typeCode, object value)
        {
            TypeCode = typeCode;
            Value = value;
        }

        public int TypeCode { get; }

        public object Value { get; }
    }
}
