/*
 * Keeps one shared map from integer ids to registered listener objects, so a fragment can hold
 * just an id and later fetch its target through Instance. Registering a target without an id picks
 * the next free id and records it as the last one handed out; UnregisterTarget drops the entry.
 */
using System;
using System.Collections.Generic;

namespace VELSANIA.UI.Main
{
	public class FragmentsEventManager
	{
		private class Info
		{
			public int Id { get; set; }
			public object Target { get; set; }
		}

		/// <summary>
		/// Instance returns the single object held in this field.
		/// </summary>
		public class Nested
		{
			public static FragmentsEventManager Instance = new FragmentsEventManager();
		}

		private static int sLastId = 0;

		public static FragmentsEventManager Instance
		{
			get
			{
				return Nested.Instance;
			}
		}

		private Dictionary<int, Info> mDictionary = null;

		public FragmentsEventManager()
		{
			mDictionary = new Dictionary<int, Info>();
		}

		public object GetListenerFragment(int id) {
			if (mDictionary.ContainsKey(id)) {
				return mDictionary[id].Target;
			}
			return null;
		}

		/// <summary>
		/// Counts upward from sLastId + 1 and returns the first id not in the map. With sLastId 3
		/// and ids 4 and 5 taken, the result is 6.
		/// </summary>
		private int GenerateUnusedNewId()
		{
			for (var i = sLastId; i < int.MaxValue; i++) {
				int id = 0;
				if (i == int.MaxValue) {
					id = 1;
				} else {
					id = (i + 1);
				}
				if (!mDictionary.ContainsKey(id)) {
					return id;
				}
			}
			return -1;
		}

		public int RegisterTargetListener(Java.Lang.Object target) {
			var newId = GenerateUnusedNewId();
			if (newId >= 0 && RegisterTargetListener(newId, target)) {
				sLastId = newId;
				return newId;
			}
			return -1;
		}

		/// <summary>
		/// If the id is already taken, the entry isn't overwritten and the method returns false.
		/// </summary>
		public bool RegisterTargetListener(int id, Java.Lang.Object caller) {
			if (!mDictionary.ContainsKey(id)) {
				var info = new Info();
				info.Target = caller;
				mDictionary[id] = info;
				return true;
			}
			return false;
		}


		public void UnregisterTarget(int id)
		{
			if (mDictionary.ContainsKey(id)) {
				mDictionary.Remove(id);
			}
		}
	}
}
