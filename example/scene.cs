// Does the engine's part for one screen: builds the objects that the screen looks up, as its scene
// would (textures are blank placeholders named after their car), fills GameManager as the first
// scene's inspector would, adds the screen's script, and plays the steps given to it, printing after
// each what the screen then shows.
//   dotnet run --project example -- SCRIPT LEVEL [STEP ...]
// STEP: set:PATH=VALUE, wait:SECONDS, swipe:Left|Right, touch:PATH or send:METHOD.
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

public static class scene {

	public static MonoBehaviour screen;
	const float frame = 1 / 64f;

	public static void Main(string[] args)
	{
		build(args[0], args[1]);
		foreach (string step in args.Skip(2))
		{
			play(step);
			System.Console.WriteLine("-- " + step + "\n" + show());
		}
	}

	public static MonoBehaviour build(string script, string level)
	{
		Engine.reset();
		Application.LoadLevel(level);
		GameManager gm = new GameObject("GameManager").AddComponent<GameManager>();
		for (int i = 0; i < 32; i++)
		{
			// Scores are not in list order.
			gm.car.Add(new voiture { name = "car" + i, texture = new Texture { name = "car" + i }, speed = 100 + i,
				cost = 100 * (i % 4 + 1), group = i / 4, score = i * 13 % 32, igot = i == 0 });
			gm.costlvl.Add(50 * (i + 1));
			gm.igotlvl.Add(i == 0 ? 0 : 1);
		}
		for (int i = 0; i < 8; i++) gm.stuff.Add(new boost { cost = 100, group = 1 });
		for (int i = 0; i < 20; i++) gm.levelStars.Add(i % 3);
		gm.money = 1000;
		GameObject menu = new GameObject("menu");
		if (script == "final") return screen = bracket(menu.AddComponent<final>());

		foreach (string name in new[] { "money", "cost", "buy", "name", "speed" }) text(name, null);
		made("Start", null);
		made("select_menu", null);
		GameObject camera = made("Camera", null);
		made("gauche", camera);
		made("droite", camera);
		GameObject button = made("BtContainer", null);
		foreach (string name in new[] { "Locked", "Stars", "BtBase", "A_LevelText" }) made(name, button);
		GameObject.Find("BtContainer/A_LevelText").AddComponent<TextMesh>();
		Resources.add("BtContainer", button);
		if (script == "menuboost")
		{
			picture("image", null);
			// The upgrade buttons, told from the grid's by their parent.
			GameObject boosts = made("boost", null);
			for (int i = 0; i < 8; i++) made("" + i, boosts);
			return screen = menu.AddComponent<menuboost>();
		}
		made("BuyAll", null);
		// The four pictures share one material, as a scene's do.
		Material shared = picture("image0", null).renderer.sharedMaterial;
		for (int i = 1; i < 4; i++) picture("image" + i, null).renderer.sharedMaterial = shared;
		return screen = menu.AddComponent<groupselect>();
	}

	static final bracket(final f)
	{
		made("Last", null);
		picture("image1", null);
		picture("image2", null);
		text("name1", null);
		text("name2", null);
		f.Versus = text("Versus", null);
		GameObject slot = picture("image", null);
		text("name", slot);
		Resources.add("image", slot);
		f.seize = slots("seize", 16);
		f.huit = slots("huit", 8);
		f.quatre = slots("quatre", 4);
		f.demi = slots("demi", 2);
		return f;
	}

	static GameObject[] slots(string round, int count)
	{
		return Enumerable.Range(0, count).Select(i => made(round + i, null)).ToArray();
	}

	static GameObject made(string name, GameObject parent)
	{
		GameObject o = new GameObject(name);
		if (parent != null) o.transform.parent = parent.transform;
		return o;
	}

	static GameObject picture(string name, GameObject parent)
	{
		GameObject o = made(name, parent);
		o.AddComponent<Renderer>().sharedMaterial = new Material();
		return o;
	}

	static EasyFontTextMesh text(string name, GameObject parent)
	{
		return made(name, parent).AddComponent<EasyFontTextMesh>();
	}

	// Input steps reach the screen's script by message, as the gesture plug-in or a scene's button
	// sends them, each in a frame of its own.
	public static void play(string step)
	{
		int colon = step.IndexOf(':');
		string verb = step.Substring(0, colon), arg = step.Substring(colon + 1);
		if (verb == "set") { set(arg); return; }
		if (verb == "wait")
		{
			for (float t = 0; t < float.Parse(arg, CultureInfo.InvariantCulture); t += frame) Engine.step(frame);
			return;
		}
		if (verb == "swipe") screen.gameObject.SendMessage("On_SwipeEnd", new Gesture { swipe = (Gesture.Swipe)System.Enum.Parse(typeof(Gesture.Swipe), arg) });
		else if (verb == "touch") screen.gameObject.SendMessage("On_TouchStart", new Gesture { pickObject = GameObject.Find(arg) });
		else screen.gameObject.SendMessage(arg);
		Engine.step(frame);
	}

	// PATH: a GameManager field, a list element's (car.3.score) or a list of ints (huit=0,5,9).
	static void set(string arg)
	{
		string[] pair = arg.Split('='), path = pair[0].Split('.');
		object o = GameManager.me;
		foreach (string part in path.Take(path.Length - 1)) o = o is IList ? ((IList)o)[int.Parse(part)] : o.GetType().GetField(part).GetValue(o);
		string last = path[path.Length - 1];
		if (o is IList) ((IList)o)[int.Parse(last)] = convert(pair[1], ((IList)o)[int.Parse(last)].GetType());
		else { FieldInfo field = o.GetType().GetField(last); field.SetValue(o, convert(pair[1], field.FieldType)); }
	}

	static object convert(string value, System.Type type)
	{
		if (type == typeof(List<int>)) return value.Split(',').Select(int.Parse).ToList();
		return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
	}

	public static string show()
	{
		GameManager gm = GameManager.me;
		List<GameObject> live = Engine.objects.Where(o => o.activeInHierarchy).ToList();
		string s = "level " + Application.loadedLevelName + "  money " + gm.money + "  incar " + gm.incar
			+ "  inlevel " + gm.inlevel + "  teamA " + gm.teamA + "  teamB " + gm.teamB;
		FieldInfo page = screen.GetType().GetField("page");
		if (page != null) s += "  page " + page.GetValue(screen) + "  turn " + GameObject.Find("select_menu").transform.rotation.eulerAngles.y;
		s += "\nshown:" + string.Concat(new[] { "Start", "buy", "cost", "gauche", "droite" }.Where(n => GameObject.Find(n) != null).Select(n => " " + n));
		s += "\ntexts:" + string.Concat(live.Where(o => o.GetComponent<EasyFontTextMesh>() != null)
			.Select(o => " " + named(o) + "=\"" + o.GetComponent<EasyFontTextMesh>().Text + "\""));
		s += "\nimages:" + string.Concat(live.Where(o => o.renderer != null)
			.Select(o => " " + named(o) + "=" + (o.renderer.sharedMaterial.mainTexture == null ? "" : o.renderer.sharedMaterial.mainTexture.name)));
		if (screen is final)
			return s + "\npoints: " + string.Join(" ", gm.car.Select(c => c.point))
				+ "\nmatches: " + string.Join(" ", gm.list_match.Select(m => m.teamA + "-" + m.teamB));
		// A level button as name:label, * where its stars show, ! where its lock shows.
		return s + "\nbuttons:" + string.Concat(live.Where(o => o.transform.parent == null && o.GetComponentsInChildren<TextMesh>().Length > 0)
			.Select(o => " " + o.name + ":" + o.GetComponentsInChildren<TextMesh>()[0].text
				+ (GameObject.Find(o.name + "/Stars") != null ? "*" : "") + (GameObject.Find(o.name + "/Locked") != null ? "!" : "")));
	}

	static string named(GameObject o)
	{
		return o.transform.parent == null ? o.name : o.transform.parent.gameObject.name + "/" + o.name;
	}
}
