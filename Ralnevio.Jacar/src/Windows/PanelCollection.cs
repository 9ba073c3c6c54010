/*
 * A typed collection that accepts only IPanel values, rejecting anything else in OnValidate. Adds,
 * inserts, removes and index sets go through List. Contains and IndexOf search InnerList directly,
 * since lookups change nothing.
 */
using Ralnevio.Interfaces;
using Ralnevio.Jacar.ServiceModel;
using Elvezo.Collections;
using System;

namespace Ralnevio.Jacar.Windows
{
    /// <summary>
    /// Collection of IPanel.
    /// </summary>
    public class PanelCollection : NotifyCollection, IPanelCollection
    {
        public int Add(IPanel value)
        {
            return List.Add(value);
        }

        public void Insert(int index, IPanel value)
        {
            List.Insert(index, value);
        }

        public void Remove(IPanel value)
        {
            List.Remove(value);
        }

        public bool Contains(IPanel value)
        {
            return InnerList.Contains(value);
        }

        public int IndexOf(IPanel value)
        {
            return InnerList.IndexOf(value);
        }

        public new IPanel this[int index]
        {
            get { return (IPanel)List[index]; }
            set { List[index] = value; }
        }

        protected override void OnValidate(object value)
        {
            base.OnValidate(value);
            // The base check runs first; a value that is not an IPanel is rejected with an
            // ArgumentException whose message is InvalidArgumentType.
            if (!(value is IPanel)) throw new ArgumentException(LS.InvalidArgumentType);
        }
    }
}
