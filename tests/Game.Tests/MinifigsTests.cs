using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MinifigsTests : Scene
{
	[Fact]
	public void FaceShiftsUvsToTheExpressionCell()
	{
		var go = Inactive("Face", typeof(MeshFilter), typeof(MinifigFace));
		go.GetComponent<MeshFilter>().sharedMesh = new Mesh { uv = new[] { new Vector2(0, 0), new Vector2(1, 1) } };
		go.GetComponent<MinifigFace>().expression = MinifigFacialExpression.Pilot_Smile;
		go.SetActive(true);
		PlayerLoop.Frame();
		Vector2[] uv = go.GetComponent<MeshFilter>().mesh.uv;
		Assert.Equal(new Vector2(0.625f, -0.25f), uv[0]);
		Assert.Equal(new Vector2(1.625f, 0.75f), uv[1]);
		go.SendMessage("SetExpression", MinifigFacialExpression.FireFighterChief_Happy);
		Assert.Equal(new Vector2(0, 0), go.GetComponent<MeshFilter>().mesh.uv[0]);
	}

	static PromoController Promos(string codes)
	{
		new GameObject("LegoAPI", typeof(LegoAPI));
		new GameObject("TransactionManager", typeof(TransactionManager));
		new GameObject("User", typeof(User));
		var go = Inactive("Promo", typeof(PromoController));
		go.GetComponent<PromoController>().assetPromo = Asset("<Promo>" + codes + "</Promo>");
		go.GetComponent<PromoController>().assetAlias = Asset("<PromoAlias><Alias name=\"ALIAS\" code=\"STUDS1\"/></PromoAlias>");
		go.SetActive(true);
		return go.GetComponent<PromoController>();
	}

	// The "UI Promo" screen with its code entry, whose input the scene sends to the screen.
	static GameObject CodeEntry()
	{
		new GameObject("UI Camera", typeof(Camera), typeof(UICamera));
		var screen = Inactive("UI Promo", typeof(UIPanel), typeof(UIPromo));
		var promo = screen.GetComponent<UIPromo>();
		promo.codeEntry = new GameObject("CodeEntry", typeof(UILabel), typeof(UIInput), typeof(TweenPosition));
		promo.codeEntry.transform.parent = screen.transform;
		promo.codeEntry.GetComponent<UIInput>().eventReceiver = screen;
		promo.promoGrid = new GameObject("Grid", typeof(UIGrid), typeof(SpringPanel));
		promo.promoGrid.transform.parent = screen.transform;
		promo.minifig = new GameObject("Minifig");
		promo.keyboardSprite = new GameObject("Keyboard").AddComponent<UISprite>();
		promo.inputLabel = promo.codeEntry.GetComponent<UILabel>();
		screen.SetActive(true);
		screen.SetActive(true);
		return promo.codeEntry;
	}

	static void Type(GameObject entry, string code)
	{
		UICamera.selectedObject = entry;
		Input.AddInputString(code + "\r");
		PlayerLoop.Frame();
	}

	[Fact]
	public void PromoCodeGivesItsRewardOnceAndUnknownCodesFail()
	{
		PromoController promos = Promos("<Code name=\"STUDS1\" type=\"Studs\" value=\"100\"/>");
		var heard = new List<string>();
		Messenger<string>.AddListener("UnlockPromoSuccess", c => heard.Add("ok " + c));
		Messenger<string>.AddListener("UnlockPromoFailed", c => heard.Add("failed " + c));
		int before = User.instance.GetUntrackStuds();
		GameObject entry = CodeEntry();
		Type(entry, "x");
		Type(entry, "\balias");
		Type(entry, "\b\b\b\b\bstuds1");
		Assert.Equal(new[] { "failed X", "ok STUDS1" }, heard);
		Assert.Equal(before + 100, User.instance.GetUntrackStuds());
		Assert.True(promos.GetPromoUnlocked("STUDS1"));
	}

	[Fact]
	public void MultiplierPromoPaysOnceForItsJobOnly()
	{
		PromoController promos = Promos("<Code name=\"DOUBLE\" type=\"Multiplier\" value=\"2\" data=\"Police\"/>");
		Messenger<string>.AddListener("UnlockPromoSuccess", c => { });
		promos.UnlockPromo("double");
		Assert.True(promos.IsMultiplierPromoActive(JobType.Police));
		int before = User.instance.GetUntrackStuds();
		Assert.Equal(0, promos.ApplyMultiplier(JobType.Fire, 50));
		Assert.Equal(100, promos.ApplyMultiplier(JobType.Police, 50));
		Assert.Equal(before + 100, User.instance.GetUntrackStuds());
		Assert.False(promos.IsMultiplierPromoActive(JobType.Police));
		Assert.Equal(0, promos.ApplyMultiplier(JobType.Police, 50));
	}

	[Fact]
	public void LiteEditionUnlocksOnlyItsVehiclesInTheCity()
	{
		GameController.liteExport = true;
		try
		{
			Application.LoadLevel("City");
			PlayerLoop.Frame();
			new GameObject("LegoAPI", typeof(LegoAPI));
			new GameObject("User", typeof(User));
			User.instance.SetTutorialStage(TutorialStage.Completed);
			var parts = Inactive("Parts", typeof(VehiclePartController));
			parts.GetComponent<VehiclePartController>().asset = Asset("<Vehicles><Category name=\"Police\"><Vehicle name=\"carA\" cost=\"1\"/><Vehicle name=\"carB\" cost=\"1\"/></Category></Vehicles>");
			parts.SetActive(true);
			VehiclePartController vpc = parts.GetComponent<VehiclePartController>();
			vpc.UnlockVehicle("carA");
			vpc.UnlockVehicle("carB");
			var lite = Inactive("Lite", typeof(LiteVersionController));
			lite.GetComponent<LiteVersionController>().asset = Asset("<LiteVersion><Buildings/><Items/><Vehicles><Vehicle name=\"carA\" unlocked=\"true\"/></Vehicles></LiteVersion>");
			lite.SetActive(true);
			Assert.True(vpc.IsUnlocked("carA"));
			Assert.False(vpc.IsUnlocked("carB"));
			User.instance.Save();
			User.instance.Save();
			Assert.Contains(Serializer.DeserializeStringToObject<UserData>(PlayerPrefs.GetString(User.DEFAULT_ID)).liteVehicles, v => v.name == "carA" && v.unlocked);
		}
		finally { GameController.liteExport = false; }
	}

	internal static string Fig(string name, string material, bool unlocked, string accessories = "")
	{
		string parts = unlocked ? "<Customization><Head gender=\"M\">" + material + "</Head><Body gender=\"M\">" + material + "</Body><Legs gender=\"M\">" + material + "</Legs></Customization><Unlocked>true</Unlocked>" : "";
		return "<Minifig name=\"" + name + "\"><Material>" + material + "</Material><Accessories>" + accessories + "</Accessories>" + parts + "</Minifig>";
	}

	internal static MinifigFactory Factory(params string[] figs)
	{
		new GameObject("User", typeof(User));
		var prefab = PlayerLoop.CreateAsset("Minifig", typeof(Animator));
		PlayerLoop.CreateAsset("Body", typeof(SkinnedMeshRenderer)).transform.parent = prefab.transform;
		PlayerLoop.CreateAsset("Head").transform.parent = prefab.transform;
		var wig = PlayerLoop.CreateAsset("wig", typeof(MinifigAccessory));
		var go = Inactive("Factory", typeof(MinifigFactory));
		var factory = go.GetComponent<MinifigFactory>();
		factory.asset = Asset("<Minifigs>" + string.Concat(figs) + "</Minifigs>");
		factory.minifig = prefab;
		factory.materials = new[] { new Material(Shader.Find("Diffuse")) { name = "matA" }, new Material(Shader.Find("Diffuse")) { name = "matB" } };
		factory.accessories = new[] { wig };
		go.SetActive(true);
		return factory;
	}

	[Fact]
	public void FactoryDressesMinifigsFromTheCatalogue()
	{
		MinifigFactory factory = Factory(Fig("a", "matA", true, "<Accessory type=\"Head\">wig</Accessory>"), Fig("b", "matB", false));
		GameObject a = factory.Create("a");
		Assert.Equal("matA", a.GetComponentInChildren<SkinnedMeshRenderer>().sharedMaterial.name);
		Assert.Equal("Head", a.GetComponentInChildren<MinifigAccessory>().transform.parent.name);
		Assert.True(User.instance.GetMinifigUnlocked("a"));
		Assert.False(User.instance.GetMinifigUnlocked("b"));
		Assert.Equal(3, factory.CreateRandom(3).Length);
		Assert.Null(factory.Create("x"));
	}

	[Fact]
	public void FarmShowsUnlockedMinifigsWithABadgeOnTheLastOne()
	{
		Factory(Fig("a", "matA", true), Fig("b", "matB", true), Fig("c", "matA", true), Fig("d", "matB", false));
		User.instance.lastMinifigUnlocked = "b";
		var go = Inactive("Farm", typeof(MinifigFarmSpawner));
		go.GetComponent<MinifigFarmSpawner>().prefab = new GameObject("Container");
		go.GetComponent<MinifigFarmSpawner>().badgePrefab = PlayerLoop.CreateAsset("Badge");
		go.SetActive(true);
		PlayerLoop.Frame();
		Transform[] containers = System.Array.FindAll(Object.FindObjectsOfType<Transform>(), t => t.name == "Container(Clone)");
		Assert.Equal(3, containers.Length);
		Assert.Single(containers, c => c.childCount == 2);
		Assert.Equal("", User.instance.lastMinifigUnlocked);
	}

	static CustomMinifig Plaza()
	{
		var plaza = Inactive("Plaza", typeof(CustomMinifigController));
		var fig = Inactive("Custom", typeof(Animator), typeof(CustomMinifig));
		fig.transform.parent = plaza.transform;
		var custom = fig.GetComponent<CustomMinifig>();
		custom.head = new[] { new GameObject("Head", typeof(SkinnedMeshRenderer)).GetComponent<SkinnedMeshRenderer>() };
		custom.body = new[] { new GameObject("Body", typeof(SkinnedMeshRenderer)).GetComponent<SkinnedMeshRenderer>() };
		custom.legs = new[] { new GameObject("Legs", typeof(SkinnedMeshRenderer)).GetComponent<SkinnedMeshRenderer>() };
		fig.SetActive(true);
		plaza.SetActive(true);
		User.instance.Load();
		PlayerLoop.Frame();
		return custom;
	}

	[Fact]
	public void CustomisedMinifigIsKeptAcrossASave()
	{
		Factory(Fig("a", "matA", true), Fig("b", "matB", true));
		CustomMinifig custom = Plaza();
		Assert.Equal("matA", custom.body[0].sharedMaterial.name);
		custom.NextBody();
		Assert.Equal("matB", custom.body[0].sharedMaterial.name);
		User.instance.Save();
		Object.Destroy(custom.transform.parent.gameObject);
		PlayerLoop.Frame();

		custom = Plaza();
		Assert.Equal("matB", custom.body[0].sharedMaterial.name);
		Assert.Equal("matA", custom.legs[0].sharedMaterial.name);
		custom.PrevBody();
		custom.PrevBody();
		Assert.Equal("matB", custom.body[0].sharedMaterial.name);
	}

	[Fact]
	public void PromoListShowsAllButHiddenCodesAndSwitchesThem()
	{
		PromoController promos = Promos("<Code name=\"A\" type=\"Studs\" value=\"1\"/><Code name=\"H\" type=\"Hide\" value=\"1\"/>");
		var prefab = PlayerLoop.CreateAsset("Element", typeof(UIPromoElement));
		var unlocked = PlayerLoop.CreateAsset("Unlocked");
		unlocked.transform.parent = prefab.transform;
		var image = PlayerLoop.CreateAsset("Image", typeof(UISprite));
		image.transform.parent = unlocked.transform;
		image.GetComponent<UISprite>().atlas = new GameObject("Atlas").AddComponent<UIAtlas>();
		prefab.GetComponent<UIPromoElement>().unlocked = unlocked;
		var list = Inactive("List", typeof(UIPromoIcons));
		new GameObject("Grid", typeof(UIGrid)).transform.parent = list.transform;
		list.GetComponent<UIPromoIcons>().prefab = prefab;
		list.SetActive(true);
		PlayerLoop.Frame();

		Transform grid = list.GetComponentInChildren<UIGrid>().transform;
		Assert.Equal(1, grid.childCount);
		UIPromoElement element = grid.GetChild(0).GetComponent<UIPromoElement>();
		Assert.Equal("000) Promo (A)", element.name);
		Assert.False(element.unlocked.activeSelf);
		element.OnActivate(true);
		Assert.True(promos.GetPromoActive("A"));
	}
}
