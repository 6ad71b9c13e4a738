// Stand-in for the CAD system (not the real SDK): copy interfaces, unique objects, pairs and the serializable list of Cad.CyUtil.
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Cad.CyUtil
{
    public partial interface ICopyable<T>
    {
        void CopyValuesTo(T destination);

        void CopyValuesFrom(T source);
    }

    [Serializable]
    public partial class UniqueObject<T> : ISerializable, ICloneable
    {
        private T identifier;

        public UniqueObject(T identifier)
        {
            this.identifier = identifier;
        }

        public UniqueObject(UniqueObject<T> source)
        {
            if (source == null)
            {
                throw new BaseArgumentNullException(nameof(source));
            }

            identifier = source.identifier;
        }

        protected UniqueObject(SerializationInfo info, StreamingContext context)
        {
            identifier = (T)info.GetValue("identifier", typeof(T));
        }

        public T Identifier
        {
            get { return identifier; }
        }

        public virtual object Clone()
        {
            return MemberwiseClone();
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("identifier", identifier, typeof(T));
        }
    }
}

namespace Cad.CyUtil.Collections
{
    [Serializable]
    public partial class BaseList<T> : List<T>
    {
        public BaseList()
        {
        }

        public BaseList(IEnumerable<T> items)
            : base(items)
        {
        }

        public object Copy()
        {
            var copy = new BaseList<T>();
            foreach (T item in this)
            {
                copy.Add(CopyItem(item));
            }

            return copy;
        }

        public void CopyValuesFrom(IEnumerable<T> source)
        {
            if (source == null)
            {
                throw new BaseArgumentNullException(nameof(source));
            }

            if (ReferenceEquals(source, this))
            {
                return;
            }

            var items = new List<T>(source);
            Clear();
            foreach (T item in items)
            {
                Add(CopyItem(item));
            }
        }

        private static T CopyItem(T item)
        {
            var cloneable = item as ICloneable;
            return cloneable != null ? (T)cloneable.Clone() : item;
        }
    }
}
