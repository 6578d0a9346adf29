/*
 * Runs a scripted, step-by-step tutorial that walks the player through the colony screens and then
 * loads scene 1. Start draws four members, then launches the Samouczek coroutine, which alternates
 * between showing a message or a UI panel and spinning until the shared gotowy flag turns true.
 * Okno, Widok and AkcjaWyczekiwanie clear that flag. Historia, ZakonczOkno, Wiadomosc and the two
 * click-waiting coroutines Budowanie and Wyszukiwanie set it again. Every step therefore depends
 * on something outside the coroutine releasing the flag; nothing else advances the script.
 * KameraSwiat and KameraInterfejs switch the one camera between the 3D world and the flat
 * interface screens.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
[Serializable]
public class Poradnik : MonoBehaviour
{
    /// <summary>
    /// Root canvas; every tutorial panel is looked up under it by child name, so renaming a panel
    /// breaks the matching Find call.
    /// </summary>
    public Transform canvas;
    /// <summary>
    /// Layers that count as obstacles when Budowanie tests whether the building preview overlaps
    /// something.
    /// </summary>
    public LayerMask maska;
    /// <summary>
    /// Message text; its parent object is treated as the message window (okno) and must carry an
    /// Image.
    /// </summary>
    public Text napis;
    public GameObject swiat;
    /// <summary>
    /// Last preview building left by Budowanie; Samouczek destroys it or reads its position after
    /// the placement step.
    /// </summary>
    GameObject budowla;
    /// <summary>
    /// Gate for the tutorial: false while a step waits for the player, true once a handler or
    /// coroutine reports the step done. It starts true so the first wait passes straight through.
    /// </summary>
    bool gotowy = true;
    /// <summary>
    /// Answer from the story prompt, set through Historia; it decides whether the backstory
    /// messages are shown.
    /// </summary>
    bool historia;
    Image obrazOkno;
    Transform kamera;
    GameObject okno;
    /// <summary>
    /// The four members drawn in Start. Samouczek uses them by fixed slot: 0 is the traveller, 1
    /// the defender, 2 the homeless member, 3 the member in the trash step.
    /// </summary>
    List<GameObject> druzyna = new List<GameObject>();
    /// <summary>
    /// Runs as a coroutine so the member draw can be delayed until the end of the first frame.
    /// Camera, window and window image are cached before the delay because Samouczek relies on
    /// them.
    /// </summary>
    public IEnumerator Start()
    {
        kamera = GameObject.FindGameObjectWithTag("MainCamera").transform;
        okno = napis.transform.parent.gameObject;
        obrazOkno = ((Image)(okno.GetComponent(typeof(Image))));
        yield return new WaitForEndOfFrame();
        // Exactly four members are drawn; Samouczek indexes druzyna up to 3, so fewer would throw
        // there. Each is hidden until a step shows it.
        for (int i = 0; i < 4; i++)
        {
            GameObject obiekt = ((Zasoby)(GetComponent(typeof(Zasoby)))).WylosujCzlonek();
            druzyna.Add(obiekt);
            obiekt.SetActive(false);
        }
        StartCoroutine(Samouczek());
    }

    /// <summary>
    /// The whole tutorial as one linear coroutine. Each step shows a message or enables a panel,
    /// clears gotowy, then waits a frame at a time until gotowy is true again. Reordering steps
    /// changes which panel is visible while the player is waiting.
    /// </summary>
    public IEnumerator Samouczek()
    {
        // Vertical offset for the list images in the two "Miejsce" layout loops; it is only
        // assigned on their first pass.
        int wysokosc = 0;
        // Fake stock for seven resources, shown on the status screen and reduced by the scripted
        // purchases. Random.Range with ints excludes the maximum, so each value is 12 to 17.
        int[] rezerwy = new int[7];
        int i;
        for (i = 0; i < 7; i++)
        {
            rezerwy[i] = UnityEngine.Random.Range(12, 18);
        }
        // The window image alpha must be forced back to 1 here because Widok sets it to 0 and
        // ZakonczOkno to 0.4; otherwise a message could appear see-through.
        Color kolor = obrazOkno.color;
        kolor.a = 1;
        obrazOkno.color = kolor;
        // Pattern used throughout: Okno clears gotowy and the following loop waits until the
        // window is dismissed and the flag is set again.
        Okno("Welcome in tutorial. This is my first time so if anything is annoying or unclear, please don't be mad. Let's begin!");
        while (!gotowy) yield return new WaitForEndOfFrame();
        // Hides the message window and clears gotowy so the story prompt panel stays alone on
        // screen. Historia is what sets the flag again.
        AkcjaWyczekiwanie();
        canvas.Find("Historia").gameObject.SetActive(true);
        while (!gotowy) yield return new WaitForEndOfFrame();
        canvas.Find("Historia").gameObject.SetActive(false);
        // Backstory messages only appear if the player answered yes to the prompt; each one
        // restores full opacity before showing.
        if (historia)
        {
            kolor = obrazOkno.color;
            kolor.a = 1;
            obrazOkno.color = kolor;
            Okno("Close future. On the planet Earth fell unidentified object.");
            while (!gotowy) yield return new WaitForEndOfFrame();
            kolor = obrazOkno.color;
            kolor.a = 1;
            obrazOkno.color = kolor;
            Okno("Caused by this shock wave raised to life dormant by an alien civilization insects. Most of the cities was destroyed in a few months.");
            while (!gotowy) yield return new WaitForEndOfFrame();
            kolor = obrazOkno.color;
            kolor.a = 1;
            obrazOkno.color = kolor;
            Okno("In the post-apocalyptic world population is trying to survive in built by them huge fortifications. However people aren't always able to work together and gaining the necessary materials is very risky...");
            while (!gotowy) yield return new WaitForEndOfFrame();
            kolor = obrazOkno.color;
            kolor.a = 1;
            obrazOkno.color = kolor;
            Okno("The End");
        }
        while (!gotowy) yield return new WaitForEndOfFrame();
        KameraSwiat();
        Okno("This place is your colony. Your only mission will be protecting her as long as you can. Maybe not only. Who want to have settlement without any settlers?!");
        while (!gotowy) yield return new WaitForEndOfFrame();
        Okno("There will be some colonists. Don't forget to take care about them! Everything clear? I hope so. Otherwise you will understand later.");
        while (!gotowy) yield return new WaitForEndOfFrame();
        Okno("To survive your people need some food. How to get it? It's very simple, just go to Supermarket. Isn't it easy?");
        while (!gotowy) yield return new WaitForEndOfFrame();
        Okno("No! But I'm little too fast. For now lets just see map of our town.");
        while (!gotowy) yield return new WaitForEndOfFrame();
        // Enables the map button on the main screen and waits for the player to use it before
        // switching to the map view.
        canvas.Find("Glowna").Find("Mapa").gameObject.SetActive(true);
        AkcjaWyczekiwanie();
        while (!gotowy) yield return new WaitForEndOfFrame();
        KameraInterfejs();
        canvas.Find("Glowna").Find("Mapa").gameObject.SetActive(false);
        canvas.Find("Mapa").gameObject.SetActive(true);
        // Widok shows an empty, fully transparent window so the map is visible while a step is
        // still pending.
        Widok();
        while (!gotowy) yield return new WaitForEndOfFrame();
        Okno("Maybe your visibility isn't large but hey there is everything you need! Wait... right now you can't see whole map. My bad. Don't worry I will help you with navigation.");
        while (!gotowy) yield return new WaitForEndOfFrame();
        // Moves the map content so the supermarket icon comes into view.
        canvas.Find("Mapa").GetChild(0).localPosition = new Vector2(605, -295);
        Okno("Much better! Now you can click on that icon (that with shopping cart)");
        while (!gotowy) yield return new WaitForEndOfFrame();
        AkcjaWyczekiwanie();
        while (!gotowy) yield return new WaitForEndOfFrame();
        canvas.Find("Mapa").GetChild(1).gameObject.SetActive(true);
        Okno("On the left of there are information about it what kind of things you can find in this localization. If something is higher then probability, to find it, is bigger. Click 'Send'.");
        while (!gotowy) yield return new WaitForEndOfFrame();
        AkcjaWyczekiwanie();
        while (!gotowy) yield return new WaitForEndOfFrame();
        // Gives the traveller fixed stats regardless of the draw. i*i+1 yields 1, 2 and 5 for
        // indices 0, 1 and 2.
        Dane dane = (Dane)(druzyna[0].GetComponent(typeof(Dane)));
        for (i = 0; i < 3; i++)
        {
            dane.staty[i] = i * i + 1;
        }
        dane.efekty.Clear();
        dane.efekty.Add(new Vector2(2, 1));
        // Places the traveller in front of the interface camera in its idle animation.
        druzyna[0].SetActive(true);
        druzyna[0].GetComponent<Animation>().Play("Armature|stanie");
        druzyna[0].transform.position = new Vector3(0.85f, -1.5f, 0);
        druzyna[0].transform.rotation = Quaternion.Euler(0, 195, 0);
        canvas.Find("Mapa").gameObject.SetActive(false);
        Transform lista = canvas.Find("Wysylka");
        lista.gameObject.SetActive(true);
        ((Text)(lista.Find("Imie").GetComponent(typeof(Text)))).text = dane.imie;
        ((Text)(lista.Find("Zagrozenie").GetComponent(typeof(Text)))).text = "Risk: " + ((Panel)(GetComponent(typeof(Panel)))).ObliczRyzyko(dane, 4) + "%";
        Okno("Here you can sending people to earlier selected place like Supermarket or Disneyland (removed because budget was too small).");
        while (!gotowy) yield return new WaitForEndOfFrame();
        Okno("Every person that was sent will bring 3 items unless he/she will have ability to bring more things.");
        while (!gotowy) yield return new WaitForEndOfFrame();
        Okno("Under character you can see writing: 'Risk'. If value is higher then is bigger probability that something bad will happen to this person.");
        while (!gotowy) yield return new WaitForEndOfFrame();
        Okno("Now you can touch this funny button: 'Add'.");
        while (!gotowy) yield return new WaitForEndOfFrame();
        AkcjaWyczekiwanie();
        while (!gotowy) yield return new WaitForEndOfFrame();
        // Adds the member's name to the send list. The first three children of the send panel are
        // then hidden while the list entry is shown.
        Transform dziecko = lista.Find("Lista").Find("Tekst");
        dziecko.gameObject.SetActive(true);
        ((Text)(dziecko.GetComponent(typeof(Text)))).text = dane.imie;
        for (i = 0; i < 3; i++)
        {
            lista.GetChild(i).gameObject.SetActive(false);
        }
        druzyna[0].SetActive(false);
        Okno("Good, good my young padawan... No, wait! Why you do that?! You don't even know statistics of this person. Fortunately I predict the fact that something like that could happen.");
        while (!gotowy) yield return new WaitForEndOfFrame();
        Okno("On the left, or maybe right, you can see 2 rectangle, inscription: 'List'(don't worry it isn't Black List from this popular racing game) and name of added person. Click on it.");
        while (!gotowy) yield return new WaitForEndOfFrame();
        AkcjaWyczekiwanie();
        while (!gotowy) yield return new WaitForEndOfFrame();
        druzyna[0].SetActive(true);
        druzyna[0].GetComponent<Animation>().Play("Armature|stanie");
        dziecko.gameObject.SetActive(false);
        lista.Find("Detale").gameObject.SetActive(true);
        // Re-enables only the first two of the three children hidden above.
        for (i = 0; i < 2; i++)
        {
            lista.GetChild(i).gameObject.SetActive(true);
        }
        Okno("Touch this new appeared button.");
        while (!gotowy) yield return new WaitForEndOfFrame();
        AkcjaWyczekiwanie();
        while (!gotowy) yield return new WaitForEndOfFrame();
        lista.gameObject.SetActive(false);
        lista.Find("Detale").gameObject.SetActive(false);
        canvas.Find("Druzyna").gameObject.SetActive(true);
        ((Text)(canvas.Find("Druzyna").Find("Imie").GetComponent(typeof(Text)))).text = dane.imie;
        druzyna[0].transform.position = new Vector3(-2, -1.5f, 0.1f);
        druzyna[0].transform.rotation = Quaternion.Euler(0, 125, 0);
        Okno("Wow! This person have some nice statistics that are ideal for travelling.");
        while (!gotowy) yield return new WaitForEndOfFrame();
        Okno("Intelligence is mainly used in workshop (only this people with high intelligence can do advanced research).");
        while (!gotowy) yield return new WaitForEndOfFrame();
        Okno("Strength increase damage in fights.");
        while (!gotowy) yield return new WaitForEndOfFrame();
        Okno("Ability, as I said earlier, allow to travel with decreased risk.");
        while (!gotowy) yield return new WaitForEndOfFrame();
        Okno("Every person have his ability. To check her description, just tap on her.");
        while (!gotowy) yield return new WaitForEndOfFrame();
        AkcjaWyczekiwanie();
        while (!gotowy) yield return new WaitForEndOfFrame();
        ((Text)(canvas.Find("Druzyna").Find("Opis").GetComponent(typeof(Text)))).text = ((Zasoby)(GetComponent(typeof(Zasoby)))).efekty[2, 1].Split(';')[1];
        Widok();
        while (!gotowy) yield return new WaitForEndOfFrame();
        // This step is not closed through gotowy; the loop below waits for the Escape key, which
        // is the Back button on Android.
        Okno("If you know everything you can back to previous screen. Just touch Back Button.");
        while (!Input.GetKey(KeyCode.Escape)) yield return new WaitForEndOfFrame();
        canvas.Find("Druzyna").gameObject.SetActive(false);
        lista.gameObject.SetActive(true);
        lista.Find("Dodaj").gameObject.SetActive(true);
        druzyna[0].transform.position = new Vector3(0.85f, -1.5f, 0);
        druzyna[0].transform.rotation = Quaternion.Euler(0, 195, 0);
        Okno("I believe that you know what you must do now. May the force be with you!");
        while (!gotowy) yield return new WaitForEndOfFrame();
        AkcjaWyczekiwanie();
        while (!gotowy) yield return new WaitForEndOfFrame();
        lista.gameObject.SetActive(false);
        canvas.Find("Samochod").gameObject.SetActive(true);
        druzyna[0].gameObject.SetActive(false);
        Widok();
        while (!gotowy) yield return new WaitForEndOfFrame();
        kolor = obrazOkno.color;
        kolor.a = 1;
        obrazOkno.color = kolor;
        Okno("Cars! If somebody will travel by car then that person will bring 3 additional items and there wouldn't be any risk of this travel. He/She will be totally safe!");
        while (!gotowy) yield return new WaitForEndOfFrame();
        AkcjaWyczekiwanie();
        while (!gotowy) yield return new WaitForEndOfFrame();
        // The car trip consumes five units of the sixth resource, so the later status screen shows
        // the reduced stock.
        rezerwy[5] = rezerwy[5] - 5;
        canvas.Find("Samochod").gameObject.SetActive(false);
        Okno("You saw that before what's going to happen. We can't waste more time so in magical way we will go back to main screen. Let's do some...");
        while (!gotowy) yield return new WaitForEndOfFrame();
        lista.gameObject.SetActive(false);
        KameraSwiat();
        Okno("MAGIC!");
        while (!gotowy) yield return new WaitForEndOfFrame();
        // Points the camera at the gap in the defences; the same position is reused whenever the
        // tutorial returns to that spot.
        kamera.position = new Vector3(49, 7, 42);
        Okno("Oh no! There is hole in your defence. You must create new barricade before you will be attacked.");
        while (!gotowy) yield return new WaitForEndOfFrame();
        Okno("Yes, after some days you will be attacked by aliens. Don't worry before every new day you will be informed about it.");
        while (!gotowy) yield return new WaitForEndOfFrame();
        Okno("Let's build something!");
        while (!gotowy) yield return new WaitForEndOfFrame();
        canvas.Find("Glowna").Find("Status").gameObject.SetActive(true);
        AkcjaWyczekiwanie();
        while (!gotowy) yield return new WaitForEndOfFrame();
        canvas.Find("Glowna").Find("Status").gameObject.SetActive(false);
        KameraInterfejs();
        canvas.Find("Status").gameObject.SetActive(true);
        string tekst = string.Empty;
        // Builds one "name: amount" line per resource. Entries are joined with ';' and then turned
        // into newlines; Zasoby.surowce needs at least seven names.
        for (i = 0; i < 7; i++)
        {
            tekst = tekst + (((Zasoby)(GetComponent(typeof(Zasoby)))).surowce[i] + ": " + rezerwy[i] + ";");
        }
        ((Text)(canvas.Find("Status").Find("Surowce").GetComponent(typeof(Text)))).text = tekst.Replace(";", "\n");
        Okno("In this place you can see all information about your items, build structure or just end turn.");
        while (!gotowy) yield return new WaitForEndOfFrame();
        Okno("'Members' tells you how many colonists do you have and how many from them have place to sleep.");
        while (!gotowy) yield return new WaitForEndOfFrame();
        Okno("'Weapons' tells you how many weapon do you have and how many from them are unused.");
        while (!gotowy) yield return new WaitForEndOfFrame();
        Okno("'Trash' tells you how many garbage do you have and how many you can amass in waste containers.");
        while (!gotowy) yield return new WaitForEndOfFrame();
        Okno("As you can see in your base is one person without home and you have more trash than you can accommodate. We will try to fix it later.");
        while (!gotowy) yield return new WaitForEndOfFrame();
        Okno("For now we want to build barricade so just tap 'Build' button.");
        while (!gotowy) yield return new WaitForEndOfFrame();
        AkcjaWyczekiwanie();
        while (!gotowy) yield return new WaitForEndOfFrame();
        canvas.Find("Status").gameObject.SetActive(false);
        Okno("We will skip phase where you choosing building. Ok? Cool! Then click place where you want build.");
        while (!gotowy) yield return new WaitForEndOfFrame();
        KameraSwiat();
        kamera.position = new Vector3(49, 7, 42);
        // Starts the placement coroutine for the barricade with a fixed target: Budowanie only
        // finishes when the rounded click point lands exactly on (44, 0, 38) over ground whose
        // name id is 8.
        StartCoroutine(Budowanie(new Vector3(44, 0, 38), ((Panel)(GetComponent(typeof(Panel)))).budynki[0], 8, Quaternion.Euler(-90, 180, 0)));
        AkcjaWyczekiwanie();
        while (!gotowy) yield return new WaitForEndOfFrame();
        // After placement finishes, shows the build confirmation button and waits for it.
        canvas.Find("Budowanie").GetChild(0).gameObject.SetActive(true);
        AkcjaWyczekiwanie();
        while (!gotowy) yield return new WaitForEndOfFrame();
        // Deducts the barricade cost from the displayed stock: nothing from the second resource
        // and two from the third.
        rezerwy[1] = rezerwy[1] - 0;
        rezerwy[2] = rezerwy[2] - 2;
        // The tinted preview is replaced by a fresh instance. The fresh instance keeps the
        // collider that Budowanie stripped from the preview.
        Destroy(budowla);
        lista = Instantiate(((Panel)(GetComponent(typeof(Panel)))).budynki[0], new Vector3(44, 0, 38), Quaternion.Euler(-90, 180, 0)).transform;
        lista.parent = swiat.transform.GetChild(1);
        // Local rotation is reset after parenting so the barricade's orientation matches the world
        // root it now belongs to.
        lista.localRotation = Quaternion.Euler(-90, 0, 0);
        canvas.Find("Budowanie").GetChild(0).gameObject.SetActive(false);
        Okno("Now we are almost ready to defence our lands. We only need someone with gun.");
        while (!gotowy) yield return new WaitForEndOfFrame();
        Okno("First we must give weapon to somebody. Remember that if higher strength then bigger damage.");
        while (!gotowy) yield return new WaitForEndOfFrame();
        canvas.Find("Glowna").Find("Druzyna").gameObject.SetActive(true);
        AkcjaWyczekiwanie();
        while (!gotowy) yield return new WaitForEndOfFrame();
        KameraInterfejs();
        druzyna[1].SetActive(true);
        druzyna[1].transform.position = new Vector3(-2, -1.5f, 0.1f);
        druzyna[1].transform.rotation = Quaternion.Euler(0, 125, 0);
        druzyna[1].GetComponent<Animation>().Play("Armature|stanie");
        canvas.Find("Glowna").Find("Druzyna").gameObject.SetActive(false);
        lista = canvas.Find("DruzynaBron");
        lista.gameObject.SetActive(true);
        ((Text)(lista.Find("Imie").GetComponent(typeof(Text)))).text = ((Dane)(druzyna[1].GetComponent(typeof(Dane)))).imie;
        Okno("You're lucky! Again someone ideal for this kind of mission.");
        while (!gotowy) yield return new WaitForEndOfFrame();
        Okno("'Action' button press you must.");
        while (!gotowy) yield return new WaitForEndOfFrame();
        AkcjaWyczekiwanie();
        while (!gotowy) yield return new WaitForEndOfFrame();
        // On the member screen, hides mode switching and state and shows the action list. The
        // player then picks from it, which is the second wait.
        lista.Find("ZmienTryb").gameObject.SetActive(false);
        lista.Find("Stan").gameObject.SetActive(false);
        lista.Find("Akcje").gameObject.SetActive(true);
        AkcjaWyczekiwanie();
        while (!gotowy) yield return new WaitForEndOfFrame();
        lista.gameObject.SetActive(false);
        canvas.Find("BronieEkwipunek").gameObject.SetActive(true);
        druzyna[1].SetActive(false);
        while (!gotowy) yield return new WaitForEndOfFrame();
        Okno("Choose weapon, you have big choice. Take your time. Don't hurry, I will wait for you.");
        while (!gotowy) yield return new WaitForEndOfFrame();
        AkcjaWyczekiwanie();
        while (!gotowy) yield return new WaitForEndOfFrame();
        Okno("In normal game it looks little bit different, more prettily, but we don't have time to waste. Again some...");
        while (!gotowy) yield return new WaitForEndOfFrame();
        KameraSwiat();
        canvas.Find("BronieEkwipunek").gameObject.SetActive(false);
        Okno("Magic!");
        kamera.position = new Vector3(49, 7, 42);
        while (!gotowy) yield return new WaitForEndOfFrame();
        // Uses a marker cube from the world as the only valid click target for placing the
        // defender. It is detached from its parent and given unit scale so its size does not
        // depend on the parent.
        lista = swiat.transform.Find("Cube").transform;
        lista.gameObject.SetActive(true);
        kamera.position = new Vector3(49, 7, 42);
        Okno("If you want to set your defenders on position you must choose place by touching screen within this rectangle (there wouldn't be any rectangle in normal game).");
        while (!gotowy) yield return new WaitForEndOfFrame();
        lista.parent = null;
        lista.localScale = Vector3.one;
        lista.position = new Vector3(44, 0, 39);
        Okno("But for now (as always) I will decrease your choice, you don't need to thank me.");
        while (!gotowy) yield return new WaitForEndOfFrame();
        // Wyszukiwanie sets gotowy only when a click ray hits an object named exactly "Cube".
        // AkcjaWyczekiwanie is called afterwards, so the window is hidden while the coroutine is
        // already running.
        StartCoroutine(Wyszukiwanie("Cube"));
        AkcjaWyczekiwanie();
        while (!gotowy) yield return new WaitForEndOfFrame();
        KameraInterfejs();
        Destroy(lista.gameObject);
        lista = canvas.Find("ObsadzanieCzlonkow");
        lista.gameObject.SetActive(true);
        ((Text)(lista.Find("Imie").GetComponent(typeof(Text)))).text = ((Dane)(druzyna[1].GetComponent(typeof(Dane)))).imie;
        druzyna[1].SetActive(true);
        druzyna[1].transform.position = new Vector3(0, -1.5f, 0);
        druzyna[1].transform.rotation = Quaternion.Euler(0, 165, 0);
        // Shows the member's first weapon model, matching the weapon picked in the previous step.
        druzyna[1].transform.Find("Bronie").GetChild(0).gameObject.SetActive(true);
        druzyna[1].GetComponent<Animation>().Play("Armature|stanie");
        // The ammo line shows the stock before the one round is taken off: with 14 in stock the
        // text reads "Ammo: 14/1" and the stock becomes 13.
        tekst = "Strength: 6;Ammo: " + rezerwy[0] + "/1";
        rezerwy[0] = rezerwy[0] - 1;
        ((Text)(lista.Find("Opis").GetComponent(typeof(Text)))).text = tekst.Replace(";", "\n");
        Okno("Here you can choose from free people with gun. Go ahead!");
        while (!gotowy) yield return new WaitForEndOfFrame();
        AkcjaWyczekiwanie();
        while (!gotowy) yield return new WaitForEndOfFrame();
        lista.gameObject.SetActive(false);
        // Moves the defender into the world's defenders group at the marker spot and halves its
        // scale for the world view.
        druzyna[1].transform.SetParent(swiat.transform.Find("Obroncy"));
        druzyna[1].transform.position = new Vector3(44, 0, 39);
        druzyna[1].transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        KameraSwiat();
        kamera.position = new Vector3(49, 7, 42);
        Okno("Whacko!");
        while (!gotowy) yield return new WaitForEndOfFrame();
        KameraInterfejs();
        Okno("You have rudiment of your defence force but what about your peolpe?");
        while (!gotowy) yield return new WaitForEndOfFrame();
        Okno("Do you remember about homeless in your colony? Now we will think about them. Let's build a house.");
        while (!gotowy) yield return new WaitForEndOfFrame();
        KameraSwiat();
        canvas.Find("Glowna").Find("Status").gameObject.SetActive(true);
        AkcjaWyczekiwanie();
        while (!gotowy) yield return new WaitForEndOfFrame();
        canvas.Find("Glowna").Find("Status").gameObject.SetActive(false);
        KameraInterfejs();
        canvas.Find("Status").gameObject.SetActive(true);
        tekst = string.Empty;
        for (i = 0; i < 7; i++)
        {
            tekst = tekst + (((Zasoby)(GetComponent(typeof(Zasoby)))).surowce[i] + ": " + rezerwy[i] + ";");
        }
        ((Text)(canvas.Find("Status").Find("Surowce").GetComponent(typeof(Text)))).text = tekst.Replace(";", "\n");
        AkcjaWyczekiwanie();
        while (!gotowy) yield return new WaitForEndOfFrame();
        canvas.Find("Status").gameObject.SetActive(false);
        KameraSwiat();
        while (!gotowy) yield return new WaitForEndOfFrame();
        // Vector3.zero as target lets the house go anywhere on ground with id 6, but only when the
        // overlap check reports free space.
        StartCoroutine(Budowanie(Vector3.zero, ((Panel)(GetComponent(typeof(Panel)))).budynki[1], 6, Quaternion.Euler(-90, 150, 0)));
        AkcjaWyczekiwanie();
        while (!gotowy) yield return new WaitForEndOfFrame();
        // The window is hidden before the confirm button appears; the wait below still ends only
        // when Budowanie sets gotowy.
        AkcjaWyczekiwanie();
        canvas.Find("Budowanie").GetChild(0).gameObject.SetActive(true);
        while (!gotowy) yield return new WaitForEndOfFrame();
        // Deducts the house cost from the displayed stock: two from the second resource and six
        // from the third.
        rezerwy[1] = rezerwy[1] - 2;
        rezerwy[2] = rezerwy[2] - 6;
        // Unlike the barricade, the house is placed wherever the player left the preview, so its
        // position comes from budowla before that preview is destroyed.
        lista = Instantiate(((Panel)(GetComponent(typeof(Panel)))).budynki[1], budowla.transform.position, Quaternion.Euler(-90, 150, 0)).transform;
        lista.parent = swiat.transform.GetChild(0);
        // Named "Chata" so the following Wyszukiwanie can recognise clicks on it.
        lista.name = "Chata";
        canvas.Find("Budowanie").GetChild(0).gameObject.SetActive(false);
        Destroy(budowla);
        KameraSwiat();
        Okno("Now assign that person to your new building. Just click on it.");
        while (!gotowy) yield return new WaitForEndOfFrame();
        StartCoroutine(Wyszukiwanie("Chata"));
        AkcjaWyczekiwanie();
        while (!gotowy) yield return new WaitForEndOfFrame();
        KameraInterfejs();
        // Height for the first "Miejsce" list image. The other image gets 20 less, and both are
        // centred within the 990-unit maximum.
        int liczba = 450;
        lista = canvas.Find("Miejsce");
        lista.gameObject.SetActive(true);
        ((Text)(lista.Find("Imie").GetComponent(typeof(Text)))).text = ((Dane)(druzyna[2].GetComponent(typeof(Dane)))).imie;
        int[] stan = ((Dane)(druzyna[2].GetComponent(typeof(Dane)))).stan;
        tekst = "Health: " + stan[0] + ";Morale: " + stan[1];
        ((Text)(lista.Find("Opis").GetComponent(typeof(Text)))).text = tekst.Replace(";", "\n");
        druzyna[2].transform.position = new Vector3(0.85f, -1.5f, 0);
        druzyna[2].transform.rotation = Quaternion.Euler(0, 195, 0);
        druzyna[2].SetActive(true);
        druzyna[2].GetComponent<Animation>().Play("Armature|stanie");
        RectTransform rozmiar;
        Vector2 wymiar;
        Vector3 pozycja;
        // For liczba 450: wysokosc = (990 - 450) / 2 = 270. The first image becomes 450 high and
        // the second 430, both at y 270.
        for (i = 0; i < 2; i++)
        {
            rozmiar = ((Image)(lista.Find("Lista").GetChild(i).GetComponent(typeof(Image)))).rectTransform;
            if (i == 0)
            {
                wysokosc = (990 - liczba) / 2;
            }
            wymiar = rozmiar.sizeDelta;
            wymiar.y = liczba - i * 20;
            rozmiar.sizeDelta = wymiar;
            pozycja = rozmiar.localPosition;
            pozycja.y = wysokosc;
            rozmiar.localPosition = pozycja;
        }
        AkcjaWyczekiwanie();
        while (!gotowy) yield return new WaitForEndOfFrame();
        lista.gameObject.SetActive(false);
        druzyna[2].SetActive(false);
        KameraSwiat();
        Okno("Every person produce one trash every turn. To avoid problem caused by garbage you can build waste containers or just throw out trash.");
        while (!gotowy) yield return new WaitForEndOfFrame();
        Okno("Let's try it out! Tap on waste container or go to map and click on icon with bin (in tutorial only first option will work)");
        while (!gotowy) yield return new WaitForEndOfFrame();
        // Waits for a click on an object named "Smietnik". Only clicks that hit an object with
        // that name count, which is why the map route does nothing in the tutorial.
        StartCoroutine(Wyszukiwanie("Smietnik"));
        AkcjaWyczekiwanie();
        while (!gotowy) yield return new WaitForEndOfFrame();
        KameraInterfejs();
        // Full height of 990 makes wysokosc 0, so the two images become 990 and 970 high, both at
        // y 0.
        liczba = 990;
        lista = canvas.Find("Miejsce");
        lista.gameObject.SetActive(true);
        ((Text)(lista.Find("Imie").GetComponent(typeof(Text)))).text = ((Dane)(druzyna[3].GetComponent(typeof(Dane)))).imie;
        // The text contains no ';', so the Replace below leaves it unchanged.
        tekst = "Trash 22 pc.";
        ((Text)(lista.Find("Opis").GetComponent(typeof(Text)))).text = tekst.Replace(";", "\n");
        druzyna[3].transform.position = new Vector3(0.85f, -1.5f, 0);
        druzyna[3].transform.rotation = Quaternion.Euler(0, 195, 0);
        druzyna[3].SetActive(true);
        druzyna[3].GetComponent<Animation>().Play("Armature|stanie");
        for (i = 0; i < 2; i++)
        {
            rozmiar = ((Image)(lista.Find("Lista").GetChild(i).GetComponent(typeof(Image)))).rectTransform;
            if (i == 0)
            {
                wysokosc = (990 - liczba) / 2;
            }
            wymiar = rozmiar.sizeDelta;
            wymiar.y = liczba - i * 20;
            rozmiar.sizeDelta = wymiar;
            pozycja = rozmiar.localPosition;
            pozycja.y = wysokosc;
            rozmiar.localPosition = pozycja;
        }
        AkcjaWyczekiwanie();
        while (!gotowy) yield return new WaitForEndOfFrame();
        lista.gameObject.SetActive(false);
        druzyna[3].SetActive(false);
        KameraSwiat();
        Okno("And I think that it's everything for now. You are ready to start your own adventure. Take care!");
        while (!gotowy) yield return new WaitForEndOfFrame();
        // Leaves the tutorial by loading the scene with build index 1.
        SceneManager.LoadScene(1);
    }

    /// <summary>
    /// Used when the next step is a player action on a panel rather than reading a message: the
    /// window is hidden and the tutorial blocks until a handler sets gotowy.
    /// </summary>
    public void AkcjaWyczekiwanie()
    {
        okno.SetActive(false);
        gotowy = false;
    }

    /// <summary>
    /// Lets the player drag a tinted preview of a building across ground tiles until a valid spot
    /// is chosen, then stores the preview in budowla and sets gotowy. Removing the preview's
    /// BoxCollider keeps it from being hit by its own placement raycast and overlap test.
    /// </summary>
    public IEnumerator Budowanie(Vector3 cel, GameObject oryginal, int id, Quaternion obrot)
    {
        Transform budynek = Instantiate(oryginal, Vector3.zero, obrot).transform;
        Destroy(((BoxCollider)(budynek.GetComponent(typeof(BoxCollider)))));
        while (true)
        {
            // While the left button is held, the preview follows the ray hit. Releasing the button
            // leaves it where it was.
            if (Input.GetMouseButton(0))
            {
                Ray promien = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit trafienie = default(RaycastHit);
                // Ground tiles must be named "something;number". Only tiles whose number equals id
                // accept the building; a name without ';' or with a non-numeric second field
                // throws.
                if (Physics.Raycast(promien, out trafienie) && int.Parse(trafienie.transform.name.Split(';')[1]) == id)
                {
                    // Snaps to whole units on x and z and puts the building on the ground plane.
                    Vector3 pozycja = new Vector3(Mathf.Round(trafienie.point.x), 0, Mathf.Round(trafienie.point.z));
                    budynek.position = pozycja;
                    Bounds wartosc = budynek.GetComponent<Renderer>().bounds;
                    float margines = 0.2f;
                    Color kolor;
                    bool wynik;
                    // The overlap box sits one unit above the ground ((Vector2)(0,1) becomes
                    // (0,1,0)). It uses the preview's horizontal half-extents and a 0.1
                    // half-height, so only obstacles near that height on the maska layers count.
                    // Triggers count too.
                    if (Physics.CheckBox(pozycja + (Vector3)new Vector2(0, 1), new Vector3(wartosc.extents.x, 0.1f, wartosc.extents.z), Quaternion.identity, maska, QueryTriggerInteraction.Collide))
                    {
                        // Blocked: the original colours are shifted by +0.2 red, -0.2 green and
                        // blue, and -0.5 alpha. The free case below shifts toward green instead.
                        kolor = new Color(margines, -margines, -margines, -0.5f);
                        wynik = false;
                    }
                    else
                    {
                        wynik = true;
                        kolor = new Color(-margines, margines, -margines, -0.5f);
                    }
                    // The tint is always added to the prefab's shared colours, not the preview's
                    // current ones, so it does not build up frame after frame.
                    Material[] tablica = oryginal.GetComponent<Renderer>().sharedMaterials;
                    Material[] materialy = budynek.GetComponent<Renderer>().materials;
                    for (int i = 0; i < materialy.Length; i++)
                    {
                        materialy[i].color = tablica[i].color + kolor;
                    }
                    // With a zero target, any unblocked spot ends placement. With a fixed target,
                    // only that exact snapped position does, whether or not it is blocked.
                    if ((cel == Vector3.zero && wynik) || pozycja == cel)
                    {
                        break;
                    }
                }
            }
            yield return new WaitForEndOfFrame();
        }
        budowla = budynek.gameObject;
        gotowy = true;
    }

    /// <summary>
    /// Receives the story prompt answer and releases the wait that the prompt panel is blocking.
    /// </summary>
    public void Historia(bool wynik)
    {
        historia = wynik;
        gotowy = true;
    }

    /// <summary>
    /// World view: fixed overview position looking down at 45 degrees, with the world root enabled.
    /// </summary>
    public void KameraSwiat()
    {
        kamera.position = new Vector3(48, 7, 55);
        kamera.rotation = Quaternion.Euler(45, 270, 0);
        swiat.SetActive(true);
    }

    /// <summary>
    /// Interface view: camera at the origin three units back, looking straight ahead, with the
    /// world hidden so member models placed near the origin are shown alone.
    /// </summary>
    public void KameraInterfejs()
    {
        kamera.position = new Vector3(0, 0, -3);
        kamera.rotation = Quaternion.identity;
        swiat.SetActive(false);
    }

    /// <summary>
    /// Shows a message and blocks the tutorial. The window is only activated when inactive, and its
    /// current alpha is kept, which is why Samouczek sometimes resets it first.
    /// </summary>
    public void Okno(string tekst)
    {
        napis.text = tekst;
        if (!okno.activeSelf)
        {
            okno.SetActive(true);
        }
        gotowy = false;
    }

    /// <summary>
    /// Same blocking as Okno but with an empty, fully transparent window, leaving the screen behind
    /// it visible while still waiting.
    /// </summary>
    public void Widok()
    {
        int przezroczystosc = 0;
        Color kolor = obrazOkno.color;
        kolor.a = przezroczystosc;
        obrazOkno.color = kolor;
        napis.text = string.Empty;
        if (!okno.activeSelf)
        {
            okno.SetActive(true);
        }
        gotowy = false;
    }

    /// <summary>
    /// Releases the current wait and leaves the window at 0.4 alpha, so later messages stay
    /// half-transparent unless alpha is restored.
    /// </summary>
    public void ZakonczOkno()
    {
        float przezroczystosc = 0.4f;
        Color kolor = obrazOkno.color;
        kolor.a = przezroczystosc;
        obrazOkno.color = kolor;
        gotowy = true;
    }

    /// <summary>
    /// Calls the method named nazwa on this object's components through SendMessage, then releases
    /// the current wait.
    /// </summary>
    public void Wiadomosc(string nazwa)
    {
        SendMessage(nazwa);
        gotowy = true;
    }

    /// <summary>
    /// Completes a step only when a held click's ray first hits an object with exactly this name;
    /// hits on other objects are ignored and checking continues next frame.
    /// </summary>
    public IEnumerator Wyszukiwanie(string nazwa)
    {
        while (true)
        {
            if (Input.GetMouseButton(0))
            {
                Ray promien = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit trafienie = default(RaycastHit);
                if (Physics.Raycast(promien, out trafienie) && trafienie.transform.name == nazwa)
                {
                    break;
                }
            }
            yield return new WaitForEndOfFrame();
        }
        gotowy = true;
    }
}
