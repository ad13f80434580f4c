// Stand-in for PicnicCommon, the maker's shared library: Singleton<T> is a MonoBehaviour whose Instance is the scene's one T.
using UnityEngine;

namespace PicnicCommon {
	public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {
		static T instance;
		public static T Instance {
			get {
				if(instance == null) instance = FindObjectOfType<T>();
				return instance;
			}
		}
	}
}
