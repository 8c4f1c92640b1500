// Stand-in of the game's Unity scenes, built by the Player for running the game here (placeholder: the scene content comes later).
public static class Scenes
{
	public static void Load(string _sceneName)
	{
	}
}
