/*
 * A Dictionary<object, object> with Hashtable-style members. Clone copies every key and value
 * reference into a new table, Contains forwards to ContainsKey, and GetHashtableEnumerator wraps
 * the dictionary's enumerator so entries come out as DictionaryEntry values.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace LanmeZa
{
	public class Hashtable : Dictionary<object, object>, IEnumerable
	{
		public Hashtable ()
		{
		
		}

		public Hashtable Clone ()
		{
			Hashtable newHash = new Hashtable ();
			foreach (KeyValuePair<object, object> item  in this) {
				newHash.Add (item.Key, item.Value);
			}

			return newHash;
		}

		public bool Contains (object key)
		{
			return ContainsKey (key);
		}

		public HashtableEnumerator GetHashtableEnumerator ()
		{
			return new HashtableEnumerator (GetEnumerator ());
		}

		[System.Serializable]
		public struct HashtableEnumerator : IEnumerator, IDictionaryEnumerator
		{
			private Dictionary<object, object>.Enumerator CurrentImpl;
	
			public HashtableEnumerator (Dictionary<object, object>.Enumerator wrap)
			{
				this.CurrentImpl = wrap;
			}

			/// <summary>
			/// Yields a fresh DictionaryEntry, as non-generic dictionary enumeration expects.
			/// </summary>
			public object Current {
				get { return this.Entry; }
			}
			
			/// <summary>
			/// The dictionary's struct enumerator exposes Reset only through IEnumerator, so a
			/// boxed copy is reset and then copied back into the field.
			/// </summary>
			public void Reset ()
			{
				IEnumerator boxed = this.CurrentImpl;
				boxed.Reset ();
				this.CurrentImpl = (Dictionary<object, object>.Enumerator) boxed;
			}

			public object Key {
				get { return this.CurrentImpl.Current.Key; }
			}

			public object Value {
				get { return this.CurrentImpl.Current.Value; }
			}

			public DictionaryEntry Entry {
				get { return new DictionaryEntry (this.CurrentImpl.Current.Key, this.CurrentImpl.Current.Value); }
			}

			public bool MoveNext ()
			{
				return this.CurrentImpl.MoveNext ();
			}
		}
	}
}
