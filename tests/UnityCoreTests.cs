using MultiplayBattle;
using UnityEngine;
using Xunit;

// The engine stand-in's core (objects, loop, coroutines, scenes, prefabs) as the project's own
// classes use it.
public class UnityCoreTests
{
	public UnityCoreTests()
	{
		// xUnit builds a new instance for every test, so this reset runs before each one and no
		// singleton, scene or object carries over between tests.
		Player.Reset();
		Player.RegisterScene("Lobby", () => Player.Build("LobbyRoot"));
		Player.RegisterScene("Home", () => Player.Build("HomeRoot"));
	}

	[Fact]
	public void PersistentSingletonSurvivesSceneLoadAndPlainSingletonGoes()
	{
		AfScenesManager scenes = MonoSingletonPersistent<AfScenesManager>.Instance;
		AfSkillProductionTable table = MonoSingleton<AfSkillProductionTable>.Instance;

		scenes.LoadLevelAsync("Lobby");
		Assert.True(Player.RunUntil(() => Application.loadedLevelName == "Lobby", 10));

		// The overloaded equality makes a destroyed object equal null even though the reference
		// remains, so Assert.Null would not test this.
		Assert.True(table == null);
		Assert.Same(scenes, MonoSingletonPersistent<AfScenesManager>.Instance);
		Assert.NotSame(table, MonoSingleton<AfSkillProductionTable>.Instance);
		Assert.NotNull(GameObject.Find("LobbyRoot"));
	}

	[Fact]
	public void SceneManagerReachesRegisteredSceneAndIgnoresUnknownOne()
	{
		MonoSingletonPersistent<AfScenesManager>.Instance.LoadLevelAsync("Home");
		Assert.True(Player.RunUntil(() => GameObject.Find("HomeRoot") != null, 10));

		MonoSingletonPersistent<AfScenesManager>.Instance.LoadLevelAsync("NoSuchScene");
		Player.Run(5);
		Assert.Equal("Home", Application.loadedLevelName);
		Assert.NotNull(GameObject.Find("HomeRoot"));
	}

	[Fact]
	public void HudMarkerWaitsOnScaledSecondsThenFliesAndStopsWithItsObject()
	{
		Time.timeScale = 0.5f;
		GameObject go = Player.Build("Hud", typeof(AfHudOneLabelFlyToUI));
		var hud = go.GetComponent<AfHudOneLabelFlyToUI>();
		hud.targetUIPosition = new Vector3(100f, 0f, 0f);
		hud.StartAni();

		// 0.5 s of scaled time is 1 s of frames at half speed
		Player.Run(50);
		Assert.Equal(Vector3.zero, go.transform.localPosition);
		// At half speed each 0.02 s frame gives 0.01 s, so the flight must end within 0.15 s of
		// scaled time.
		Player.Run(15);
		Assert.Equal(new Vector3(100f, 0f, 0f), go.transform.localPosition);

		Object.Destroy(go);
		Player.Step();
		Assert.True(go == null);
		// These frames must pass without error, so the marker's coroutine has to stop with its
		// destroyed object.
		Player.Run(3);
	}

	[Fact]
	public void InstantiatedPrefabKeepsItsOwnChildReferences()
	{
		var prefab = Resources.Load("Prefabs/Hud/AfHudOneLabelFlyToUI") as GameObject;
		Assert.NotNull(prefab.GetComponent<AfHudOneLabelFlyToUI>());
		Assert.False(prefab.activeInHierarchy);

		var copy = (GameObject)Object.Instantiate(prefab);
		var hud = copy.GetComponent<AfHudOneLabelFlyToUI>();
		// Instantiate must remap the label reference to the copy's own child, not leave it
		// pointing into the prefab.
		Assert.Same(copy.transform, hud.mainValueLabel.transform.parent);

		hud.SetValue(7);
		Assert.Equal("+7", hud.mainValueLabel.text);
		Assert.NotEqual("+7", prefab.GetComponent<AfHudOneLabelFlyToUI>().mainValueLabel.text);
	}
}
