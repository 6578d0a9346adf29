// The game's three scenes as the console start builds them: blank placeholders of what each Unity
// scene holds (the objects, names, tags, components and inspector values the scripts look up), nothing else.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	public static void Register()
	{
		// The indexes are the scene numbers: Main loads 0, and the tutorial loads 1 when it ends.
		Player.scenes[0] = BuildMenu;
		Player.scenes[1] = BuildGame;
		Player.scenes[2] = BuildTutorial;
	}

	static GameObject Make(string name, GameObject parent, params System.Type[] types)
	{
		var made = new GameObject(name, types);
		// With no parent, the object stays at the root. With false, a parent is joined keeping the
		// local position, rotation and scale.
		if (parent) made.transform.SetParent(parent.transform, false);
		return made;
	}

	static GameObject Ui(string name, GameObject parent, bool active = true)
	{
		GameObject made = Make(name, parent, typeof(RectTransform));
		made.SetActive(active);
		return made;
	}

	static Text Label(string name, GameObject parent) => Make(name, parent, typeof(RectTransform), typeof(Text)).GetComponent<Text>();

	// A closed window with a Text for each of the names, then a button for each of the others.
	static GameObject Window(GameObject canvas, string name, string[] texts, params string[] buttons)
	{
		// Windows start inactive. Texts are added before buttons, so child indexes count the texts
		// first. In the tutorial's Wysylka, Imie and Zagrozenie are children 0 and 1, then Dodaj
		// 2, Lista 3 and Detale 4, and Poradnik hides and shows these by index.
		GameObject window = Ui(name, canvas, false);
		foreach (string text in texts) Label(text, window);
		foreach (string button in buttons) Ui(button, window);
		return window;
	}

	static Material[] Materials(params string[] names) => names.Select(n => new Material(Shader.Find("Standard")) { name = n }).ToArray();

	// Something standing in the world: a box collider from bottom up to its scale, and a renderer.
	static GameObject Thing(string name, GameObject parent, Vector3 position, Vector3 scale, int layer = 0, string tag = "Untagged", float bottom = 0)
	{
		GameObject thing = Make(name, parent, typeof(BoxCollider), typeof(Renderer));
		thing.transform.position = position;
		thing.transform.localScale = scale;
		thing.layer = layer;
		thing.tag = tag;
		thing.GetComponent<BoxCollider>().center = new Vector3(0, bottom + 0.5f, 0);
		thing.GetComponent<Renderer>().sharedMaterials = Materials(name.Split(';')[0]);
		return thing;
	}

	static GameObject Person(string name, string body)
	{
		GameObject person = Make(name, null, typeof(Animation));
		person.tag = "Ludzie";
		Make("Armature", person);
		GameObject hair = Make("xWlosy", person), look = Make(body + "Cialo", person), hat = Make("Czapka", person);
		for (int i = 0; i < 2; i++)
		{
			Make("Wlosy" + i, hair, typeof(Renderer)).GetComponent<Renderer>().sharedMaterials = Materials("Wlosy");
			Make("Cialo" + i, look, typeof(Renderer)).GetComponent<Renderer>().sharedMaterials = Materials("Cialo", "Bluza", "Spodnie");
		}
		foreach (string variant in new[] { "Brak", "Czapka1", "Czapka2", "Psycho" }) Make(variant, hat);
		GameObject weapons = Make("Bronie", person);
		// Kept in this order because Poradnik shows weapon child 0, Pistolet, on the defender. All
		// weapons start hidden.
		foreach (string weapon in new[] { "Pistolet", "Rewolwer", "Strzelba", "Karabin", "Snajperka" }) Make(weapon, weapons).SetActive(false);
		Make("Cien", person);
		return Player.Prefab(person);
	}

	static void BuildMenu()
	{
		GameObject menu = Ui("Menu", null);
		Window(menu, "Przyciski", new string[0], "Kontynuacja");
		Window(menu, "Nadpisanie", new string[0]);
		Window(menu, "Ladowanie", new string[0]);
		Window(menu, "Statystyki", new[] { "Napis" });
		Window(menu, "RodzajGry", new string[0]);
		menu.AddComponent<Menu>();
	}

	static GameObject MainCamera()
	{
		GameObject camera = Make("Main Camera", null, typeof(Camera));
		camera.tag = "MainCamera";
		return camera;
	}

	static void BuildGame()
	{
		GameObject camera = MainCamera(), canvas = Ui("Canvas", null);
		GameObject glowna = Window(canvas, "Glowna", new string[0]);
		GameObject map = Ui("Mapa", glowna), places = Ui("Miejsca", map), tiles = Ui("Plytki", places);
		Ui("Tlo", tiles);
		Make("Plytka", tiles, typeof(RectTransform), typeof(Image));
		tiles.AddComponent<LosowaMapa>().spr = true;
		Ui("Baza", places);
		Ui("Roj", places, false);
		Ui("Granica", places);
		string[] names = { "Biblioteka", "Las", "Komisariat", "StacjaPaliw", "Supermarket", "Szpital", "Zlomowisko" };
		// Row i is the map position of names[i]. Both lists hold seven entries and must stay
		// paired.
		int[,] positions = { { -600, 400 }, { -1000, -200 }, { 200, 600 }, { 800, 200 }, { 400, -400 }, { -200, -600 }, { 1000, -600 } };
		for (int i = 0; i < names.Length; i++) Ui(names[i], places).transform.localPosition = new Vector2(positions[i, 0], positions[i, 1]);

		Window(canvas, "Wydarzenie", new[] { "Napis" }, "Tak", "Nie", "Ok");
		Window(canvas, "Podsumowanie", new[] { "Znalezione", "Wypadki" });
		GameObject komunikat = Window(canvas, "Komunikat", new string[0], "Ok");
		// Komunikat's Napis is added after its Ok button, so here the button is child 0 and the
		// text is child 1.
		Label("Napis", komunikat);
		GameObject difficulty = Window(canvas, "NowaRozgrywka", new string[0], "Latwy", "Normalny", "Trudny");
		Window(canvas, "Warsztat", new[] { "Opis" });
		Window(canvas, "Druzyna", new[] { "Imie", "Opis" });
		Window(canvas, "BronieEkwipunek", new[] { "Imie", "Opis" });
		Window(canvas, "ObsadzanieCzlonkow", new[] { "Imie", "Opis" }, "Dodaj");
		Window(canvas, "Status", new[] { "Surowce" }, "ZakonczTure");
		Window(canvas, "Potwierdzenie", new string[0], "Tak");
		Window(canvas, "Wysylka", new[] { "Imie", "Zagrozenie" }, "Dodaj");

		GameObject world = Make("Swiat", null), buildings = Make("Budynki", world);
		Make("Barykady", world);
		Make("Obroncy", world);
		Make("Pulapki", world);
		GameObject fence = Make("Ogrodzenie", world);

		// Houses are layer 9 with tag Mieszkanie, and barricades are layer 8 with tag Barykada.
		GameObject house = Player.Prefab(Thing("Dom;6;0;0;", null, Vector3.zero, new Vector3(4, 2, 4), 9, "Mieszkanie"));
		house.AddComponent<Zawartosc>().limit = 3;
		Object.Instantiate(house, new Vector3(40, 0, 50), Quaternion.Euler(-90, -30, 0)).transform.SetParent(buildings.transform);
		// The instance takes the prefab's name plus "0;", giving "Dom;6;0;0;0;".
		buildings.transform.GetChild(0).name = house.name + "0;";
		GameObject barricade = Player.Prefab(Thing("Barykada;8;0;0;", null, Vector3.zero, new Vector3(2, 1, 1), 8, "Barykada"));
		Barykada strength = barricade.AddComponent<Barykada>();
		strength.zdrowie = 100;
		strength.obrazenia = 5;
		// Six barricades along z = 40, two units apart, leaving an opening between x = 38 and x =
		// 50.
		foreach (int x in new[] { 34, 36, 38, 50, 52, 54 })
			Object.Instantiate(barricade, new Vector3(x, 0, 40), Quaternion.Euler(-90, 0, 0)).transform.SetParent(fence.transform);
		GameObject net = Player.Prefab(Thing("Pajeczyna;0;0;0;", null, Vector3.zero, Vector3.one, 0, "Pulapka"));
		GameObject spikes = Player.Prefab(Thing("Kolce;0;0;0;", null, Vector3.zero, Vector3.one, 0, "Pulapka"));
		net.GetComponent<BoxCollider>().isTrigger = spikes.GetComponent<BoxCollider>().isTrigger = true;

		GameObject alien = Make("Robal", null, typeof(Rigidbody), typeof(Animation), typeof(BoxCollider));
		alien.tag = "Robal";
		alien.layer = 10;
		alien.GetComponent<BoxCollider>().isTrigger = true;
		alien.GetComponent<BoxCollider>().center = new Vector3(0, 0.5f, 0);
		Make("Cialo", alien, typeof(Renderer)).GetComponent<Renderer>().sharedMaterials = Materials("Robal");
		Robal robal = alien.AddComponent<Robal>();
		// Layer bit sets: 1 << 8 is 256, layer 8 only (the barricades). 1 | 1 << 8 is 257, layers
		// 0 and 8.
		robal.szukanie = 1 << 8;
		robal.wykonywanieAtakow = 1 | 1 << 8;
		Player.Prefab(alien);

		GameObject leaderChoice = Ui("WyborLidera", null);
		leaderChoice.AddComponent<WyborLidera>().napis = Label("Napis", leaderChoice);
		Player.Prefab(leaderChoice);

		GameObject controller = Make("GameController", null);
		controller.tag = "GameController";
		Panel panel = controller.AddComponent<Panel>();
		Komendy komendy = controller.AddComponent<Komendy>();
		controller.AddComponent<Wydarzenia>();
		controller.AddComponent<Zasoby>().ludzie = new[] { Person("Mezczyzna", "M"), Person("Kobieta", "K") };
		controller.AddComponent<NowaRozgrywka>().nowaRozgrywka = difficulty;
		panel.swiat = world.transform;
		panel.komunikat = komunikat;
		panel.wyborLidera = leaderChoice;
		panel.budynki = new[] { house };
		panel.barykady = new[] { barricade };
		panel.pulapki = new[] { net, spikes };
		panel.robalModel = alien;
		komendy.mapa = map.transform;
		komendy.kamera = camera.transform;
	}

	static void BuildTutorial()
	{
		GameObject camera = MainCamera(), canvas = Ui("Canvas", null);
		GameObject message = Window(canvas, "Okno", new[] { "Napis" }, "Ok");
		message.AddComponent<Image>();
		Window(canvas, "Historia", new string[0], "Tak", "Nie");
		GameObject glowna = Ui("Glowna", canvas);
		foreach (string button in new[] { "Mapa", "Status", "Druzyna" }) Ui(button, glowna, false);
		GameObject map = Window(canvas, "Mapa", new string[0], "Miasto", "Miejsce");
		// Miejsce, the map's child 1, stays hidden until Poradnik reveals it. Miasto, child 0, is
		// the one Poradnik moves.
		map.transform.GetChild(1).gameObject.SetActive(false);
		GameObject sending = Window(canvas, "Wysylka", new[] { "Imie", "Zagrozenie" }, "Dodaj", "Lista", "Detale");
		// The Tekst under Lista and the Detale button start hidden, and Poradnik reveals them
		// later.
		Label("Tekst", sending.transform.Find("Lista").gameObject).gameObject.SetActive(false);
		sending.transform.Find("Detale").gameObject.SetActive(false);
		Window(canvas, "Druzyna", new[] { "Imie", "Opis" });
		Window(canvas, "Samochod", new string[0], "Tak");
		Window(canvas, "Status", new[] { "Surowce" }, "Buduj");
		Ui("Potwierdz", Ui("Budowanie", canvas), false);
		// Akcje stays hidden until Poradnik swaps it in for ZmienTryb and Stan.
		Window(canvas, "DruzynaBron", new[] { "Imie" }, "ZmienTryb", "Stan", "Akcje").transform.Find("Akcje").gameObject.SetActive(false);
		Window(canvas, "BronieEkwipunek", new string[0], "Pistolet");
		Window(canvas, "ObsadzanieCzlonkow", new[] { "Imie", "Opis" }, "Dodaj");
		GameObject place = Window(canvas, "Miejsce", new[] { "Imie", "Opis" }, "Lista");
		// There must be exactly two bars, because Poradnik resizes Lista's children 0 and 1.
		for (int i = 0; i < 2; i++) Make("Pasek" + i, place.transform.Find("Lista").gameObject, typeof(RectTransform), typeof(Image));

		GameObject world = Make("Swiat", null);
		// Budynki and Barykady must stay children 0 and 1 of Swiat, because Poradnik parents the
		// new house and barricade by these indexes.
		Make("Budynki", world);
		Make("Barykady", world);
		Make("Obroncy", world);
		// Cube starts inactive. Poradnik activates it, finds it by name as a direct child of Swiat
		// and waits for a click on it.
		Thing("Cube", world, new Vector3(44, 0, 44), Vector3.one).SetActive(false);
		// Smietnik is on layer 9, so it blocks placement, and it is the click target of the trash
		// step.
		Thing("Smietnik", world, new Vector3(46, 0, 44), Vector3.one, 9);
		// Ground with id 8 under the barricade target (44, 0, 38). It spans x 41 to 47 and z 36 to
		// 40, with its top face at y = 0.
		Thing("Ziemia;8", world, new Vector3(44, 0, 38), new Vector3(6, 1, 4), 0, "Untagged", -1);
		// Ground with id 6 for the house, spanning x 36 to 44 and z 44 to 52. Drzewo at (38, 0,
		// 46) stands on it as a layer 9 obstacle.
		Thing("Ziemia;6", world, new Vector3(40, 0, 48), new Vector3(8, 1, 8), 0, "Untagged", -1);
		Thing("Drzewo;0", world, new Vector3(38, 0, 46), new Vector3(1, 2, 1), 9);

		GameObject controller = Make("GameController", null);
		controller.tag = "GameController";
		Poradnik tutorial = controller.AddComponent<Poradnik>();
		tutorial.canvas = canvas.transform;
		// Layers 8 and 9 (768): barricades, houses, the bin and the tree all block placement.
		tutorial.maska = 1 << 8 | 1 << 9;
		tutorial.napis = message.transform.Find("Napis").GetComponent<Text>();
		tutorial.swiat = world;
		controller.AddComponent<Zasoby>().ludzie = new[] { Person("Mezczyzna", "M"), Person("Kobieta", "K") };
		Panel panel = controller.AddComponent<Panel>();
		// Because it is disabled, Program.Press skips it and Unity runs none of its frame methods.
		// Poradnik still reads budynki and calls ObliczRyzyko on it.
		panel.enabled = false;
		// Poradnik builds index 0 on id 8 ground and index 1 on id 6 ground.
		panel.budynki = new[] {
			Player.Prefab(Thing("Barykada;8;0;0;", null, Vector3.zero, new Vector3(2, 1, 1), 8, "Barykada")),
			Player.Prefab(Thing("Dom;6;0;0;", null, Vector3.zero, new Vector3(2, 2, 2), 9, "Mieszkanie")) };
	}
}
