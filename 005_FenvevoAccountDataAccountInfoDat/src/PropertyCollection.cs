/*
 * Non-generic dictionary of property values backed by a Hashtable, which also carries a reference
 * to an ID list given at construction. Keys and values pass straight through to the Hashtable. The
 * indexer is the lenient entry point: it returns null for a missing key and adds or replaces on
 * set, while Add rejects a key that is already present.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Fenvevo.Account.Data.AccountInfoData
{
	/// <summary>
	/// Коллекция параметров
	/// </summary>
	public class PropertyCollection:IDictionary, ICollection, IEnumerable
	{
		private Hashtable items;
        private List<object> ids;
       


        /// <summary>
        /// ObjectE hands in its own ID list, so both objects see the same instance unless this
        /// setter assigns another.
        /// </summary>
        public List<object> IDs
        {
            get
            {
                return ids;
            }
            set
            {
                ids = value;
            }
        }

		/// <summary>
		/// Конструктор
		/// </summary>
		public PropertyCollection( List<Object> idArg)
		{
			items = new Hashtable();
            ids = idArg;
		}

		#region IDictionary Members

		public bool IsReadOnly
		{
			get
			{
				return false;
			}
		}

		public bool Contains(object property)
		{
			return items.Contains(property);
		}

		public bool IsFixedSize
		{
			get
			{
				return false;
			}
		}

		public void Remove(object property)
		{
			if (property == null) throw new ArgumentNullException("property");
			items.Remove(property);
		}

		public void Clear()
		{
			items.Clear();
		}

		public void Add(object property, object value)
		{
			// Hashtable.Add throws ArgumentException when the key exists, for example when
			// Add("A", 1) is called twice; the indexer setter avoids this by replacing the value
			// instead.
			items.Add(property, value);
		}

		ICollection IDictionary.Keys
		{
			get
			{
				return items.Keys;
			}
		}

		public ICollection PropertyNames
		{
			get
			{
				return items.Keys;
			}
		}

		public ICollection Values
		{
			get
			{
				return items.Values;
			}
		}

		
		public object this[object property]
		{
			get
			{
				// A missing key and a key stored with null both read back as null; a null key
				// makes Contains throw ArgumentNullException.
				if ( items.Contains(property) )
				{
					return items[property];
				}
				else
				{
					return null;
				}
			}
			set
			{
				
				if (items.Contains(property))
				{
					items[property] = value;
				}
				else
				{
					Add(property, value);
				}
			}
		}

		public IDictionaryEnumerator GetEnumerator()
		{
			return items.GetEnumerator();
		}

		#endregion

		#region ICollection Members

		public bool IsSynchronized
		{
			get { return false;}
		}

		public object SyncRoot
		{
			get { return items.SyncRoot; }
		}

		public int Count
		{
			get { return items.Count; }
		}

		public void CopyTo(Array array, int index)
		{
			items.CopyTo(array, index);
		}

		#endregion

		#region IEnumerable Members

		/// <summary>
		/// Reuses the public enumerator, so both paths yield DictionaryEntry items in the
		/// Hashtable's own order.
		/// </summary>
		IEnumerator IEnumerable.GetEnumerator()
		{
			return ((IDictionary)this).GetEnumerator();
		}

		#endregion


	}
}
