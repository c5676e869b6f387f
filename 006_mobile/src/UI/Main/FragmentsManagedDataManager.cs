/*
 * Keeps a reference-counted store of objects keyed by integer ids. RegisterUsage(object) returns
 * the id of an entry that holds the same reference and bumps its count, or it adds a new entry
 * with a count of 1. RegisterUsage(int) and UnregisterUsage raise and lower the count. Entries
 * that reach zero stay in the store until RemoveUnusedReferences drops them. Changes to entries
 * are made under a lock on the instance, and Name labels the instance in log output and in
 * ToString.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Common.Util;

namespace VELSANIA.UI.Main
{
	public class FragmentsManagedDataManager
	{
		/// <summary>
		/// Same value that RegisterUsage returns when no id could be assigned.
		/// </summary>
		public static readonly int EMPTY_DATA_ID = -1;

		private class Info
		{
			public int Id { get; set; }
			public int ReferenceCount { get; set; }
			public object Data { get; set; }
		}

		public string Name { get; set; }

		private Dictionary<int, Info> mDictionary;
		private int mLastId = 0; 

		public FragmentsManagedDataManager() : this(String.Empty) {
		}

		public FragmentsManagedDataManager(string name)
		{
			mDictionary = new Dictionary<int, Info>();
			this.Name = name;
		}

		/// <summary>
		/// The candidate is mLastId + 1, or 1 when mLastId is int.MaxValue; -1 means no id was
		/// returned.
		/// </summary>
		private int GenerateUnusedNewId()
		{
			for (var i = mLastId; i < int.MaxValue; i++) {
				int id = 0;
				if (mLastId == int.MaxValue) {
					id = 1;
				} else {
					id = (mLastId + 1);
				}
				if (!mDictionary.ContainsKey(id)) {
					return id;
				}
			}
			return -1;
		}

		/// <summary>
		/// Has no lock of its own and is called from inside RegisterUsage's lock. A new entry
		/// starts at count 1 for the caller that added it.
		/// </summary>
		private bool AddData(int id, object data)
		{
			if (!mDictionary.ContainsKey(id)) {
				var info = new Info();
				info.Id = id;
				info.Data = data;
				info.ReferenceCount = 1;
				mDictionary[id] = info;
				return true;
			}
			return false;
		}

		public bool UpdateData(int id, object data) {
			lock (this) {
				if (mDictionary.ContainsKey(id)) {
					var info = mDictionary[id];
					info.Data = data;
					mDictionary[id] = info;
					return true;
				}
			}
			return false;
		}

		public void RegisterUsage(int id) {
			lock (this) {
				if (mDictionary.ContainsKey(id)) {
					var info = mDictionary[id];
					info.ReferenceCount ++;
					D.LogD("{0} {1}: {2}", Name, id, info.ReferenceCount);
					mDictionary[id] = info;
				}
			}
		}

		public int RegisterUsage(object data) {
			lock (this) {
				// Matches by reference equality, so two equal but distinct objects get separate
				// entries.
				var values = mDictionary.Values.Where(v => v.Data == data);
				var info = values.FirstOrDefault();
				if (info != null) {
					info.ReferenceCount ++;
					mDictionary[info.Id] = info;
					return info.Id;
				}
				var newId = GenerateUnusedNewId();
				D.LogD("{0} {1}: 1", Name, newId);
				if (newId >= 0 && AddData(newId, data)) {
					mLastId = newId;
					return newId;
				}
				return -1;
			}
		}

		/// <summary>
		/// Ignores unknown ids. Each registration needs exactly one matching call here: after two
		/// registrations, two calls bring the count to 0 and a third throws.
		/// </summary>
		public void UnregisterUsage(int id) {

			lock (this) {
				if (mDictionary.ContainsKey(id)) {
					var info = mDictionary[id];
					if (info.ReferenceCount > 0) {
						info.ReferenceCount --;
						D.LogD("{0} {1}: {2}", Name, id, info.ReferenceCount);
						mDictionary[id] = info;
					} else {
						throw new InvalidOperationException("The item reference is zero.");
					}
				}
			}
		}

		private void RemoveData(int id)
		{
			lock (this) {
				if (mDictionary.ContainsKey(id)) {
					mDictionary.Remove(id);
				}
			}
		}

		/// <summary>
		/// Ids are collected first and removed after the loop, because removing from a Dictionary
		/// while enumerating it invalidates the enumerator.
		/// </summary>
		public void RemoveUnusedReferences() {

			var enumerator = mDictionary.GetEnumerator();

			var removedIds = new List<int>();
			lock (this) {
				while (enumerator.MoveNext()) {
					var pair = enumerator.Current;
					if (!(pair.Value.ReferenceCount > 0)) {
						D.LogD("{0} Remove: {1} - {2}: {3}", Name, pair.Key, pair.Value.ReferenceCount, pair.Value.Data.GetType());
						removedIds.Add(pair.Key);
					} else {
						D.LogD("{0} Remain: {1} - {2}: {3}", Name, pair.Key, pair.Value.ReferenceCount, pair.Value.Data.GetType());
					}
				}
				for (var i = 0; i < removedIds.Count; i ++) {
					mDictionary.Remove(removedIds[i]);
				}
			}
		}

		/// <summary>
		/// Returns null both for an unknown id and for an entry whose stored data is null.
		/// </summary>
		public object GetData(int id)
		{
			if (mDictionary.ContainsKey(id)) {
				return mDictionary[id].Data;
			}
			return null;
		}

		public override string ToString()
		{
			return string.Format("[FragmentsManagedDataManager: Name={0}]", this.Name);
		}
	}
}
