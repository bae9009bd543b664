using UnityEngine;

// One scene builder for each build index of LevelOrder; the builders live in the Scenes.*.cs files beside this one.
public static partial class Scenes
{
	public static void Register()
	{
		Engine.RegisterScene((int)LevelOrder.Boot, () => Boot());
		Engine.RegisterScene((int)LevelOrder.Game, () => Menu());
		for (int n = 1; n <= 8; n++)
		{
			int episode = n;
			Engine.RegisterScene((int)LevelOrder.Level_01 + n - 1, () => Episode(episode));
			Engine.RegisterScene((int)LevelOrder.Tutorial_01 + n - 1, () => Tutorial(episode));
		}
		Engine.RegisterScene((int)LevelOrder.Score, () => Score());
	}

	static partial void Boot();
	static partial void Menu();
	static partial void Score();
	static partial void Episode(int n);
	static partial void Tutorial(int n);
}
