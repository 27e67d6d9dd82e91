/// <summary>
/// A panel whose skip button skips the current minigame, if one is open.
/// </summary>
public class MinigamePanel : GenericPanel<MinigamePanel>
{
	void Awake()
	{
		AddElement<GameElement>("btnSkip").onMouseClick += skip => {
			if (Scene.CurrentScene is MinigameScene minigame) minigame.OnSkip();
		};
	}
}
