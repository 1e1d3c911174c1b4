// The host's scene builders: sets up in code what the game's scripts use of each scene.
using UnityEngine;

namespace Example {

	public static class Scenes {
		public static void Register() {
		}
	}
}
