/*
 * Loads scenes by enum or build index, locally through SceneManager or, when the flag is set,
 * through PhotonNetwork.LoadLevel.
 */
using FurFight.Framework.Constans;
using UnityEngine.SceneManagement;

namespace FurFight.Framework.Helpers
{
    public sealed class ScenesLoader
    {
	    public ScenesLoader()
		{
		}

		public static string CurrentSceneName()
		{
			return SceneManager.GetActiveScene().name;
		}

		public static void LoadScene(GameScenes scene, bool newtwork  = false)
		{
			// The enum member's name is used as the scene name, so it must match a scene in the
			// build.
			if(!newtwork)
				SceneManager.LoadScene(scene.ToString());
			else
				PhotonNetwork.LoadLevel(scene.ToString());
		}

		public static void LoadScene(int scene, bool newtwork = false)
		{
			if (!newtwork)
				SceneManager.LoadScene(scene);
			else
				PhotonNetwork.LoadLevel(scene);
		}
	}
}
