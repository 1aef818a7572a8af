// The host: it plays Unity's part for the game's scripts. It builds the scenes in code, set up as a
// designer would set the components in Unity's inspector, runs the frame loop of the engine
// stand-in (stubs/) and sends the user's mouse and the touches as Unity would.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

float now = 0;
Camera cam = null;
List<string> states = new List<string> { "idle", "walk", "talk", "bow" };

// Level1: the scene player, a draggable key that starts a bird's flight, move buttons and music.
Scene();
Animator hero = Make<Animator>("Hero");
Puppet2D_GlobalControl heroRig = hero.gameObject.AddComponent<Puppet2D_GlobalControl>();
Transform heroPath = new GameObject("HeroPath").transform;
Node(heroPath, 0, 0);
Node(heroPath, 3, 0);
Node(heroPath, 1, 0);
Rigidbody2D box = Make<Rigidbody2D>("Box", 0, 1);
MegaTrigger player = Player("ScenePlayer");
player.start_action = true;
player._strip = true;
player.ztm = Make<CanvasGroup>("Fader");
player.load_level_on_end = true;
player.lvl = "Level2";
MegaAction greet = Act("talk", 2, true);
greet._trans_click = true;
greet.a_clip[0] = Clip("hello", 1);
MegaAction walk = Act("walk", 2);
walk.local_path_list.Add(new LocalPathData { local_ch = hero.transform, local_path = heroPath, local_path_teleport = true, local_ch_puppet = heroRig });
walk.obj_param.Add(new ObjParameters { c_object = box.gameObject, c_state = { 1, 0, 2, 5, 3, 4 }, c_state_time = { 0.1f, 0.2f, 0.3f, 0.4f, 1.5f, 1.6f }, link_trans = { null, null, hero.transform, null, null, null } });
MegaAction bow = Act("bow", 1);
bow.a_clip[1] = Clip("applause", 1);
player.actions.AddRange(new[] { greet, walk, bow });

NavPath nav = Make<NavPath>("BirdPath");
nav.root = nav.transform;
Node(nav.transform, 2, 3);
Node(nav.transform, 5, 3);
Node(nav.transform, 5, 0);
Puppet2D_GlobalControl bird = Make<Puppet2D_GlobalControl>("Bird", 8, 3);
MegaTrigger flight = Player("BirdFlight");
flight.global_path = true;
flight.global_path_trans = nav.transform;
flight.global_character_trans = bird.transform;
flight.g_ppx = bird;
flight.actions.Add(new MegaAction());
flight.actions.Add(new MegaAction { global_path_char_speed = 4 });

FreeMegaTrigger key = Make<FreeMegaTrigger>("Key", -3, -2);
key.gameObject.AddComponent<BoxCollider>();
key.action_id = 1;
BoxCollider door = Make<BoxCollider>("Door", 3, -2);
key.m_collider.Add(door);
key.m_trigger.Add(flight);
key.m_id.Add(1);
key.m_autoDisable.Add(true);

Translator boat = Make<Translator>("Boat", 0, -4);
boat.trans = boat.transform;
boat.a_src = boat.gameObject.AddComponent<AudioSource>();
boat.step = 1;
boat.speed = 0.5f;
boat.bouancy_strenght = 20;
boat.bouancy_time = 0.5f;
boat.bouancy_vibrato = 4;
boat.bouancy_elastic = 0.5f;
Dictionary<string, Trigger> buttons = new Dictionary<string, Trigger>();
foreach(string type in new[] { "Left", "Right", "Jump", "Boyancy", "Stop" })
{
	Trigger button = Make<Trigger>(type + "Button");
	button.type = type;
	button.target = boat;
	button.a_snd = Clip("click", 0.2f);
	buttons[type] = button;
}

MusicPlayer music = Make<MusicPlayer>("Music");
music.a_clip = Clip("theme", 120);
Make<AdsManager>("Ads");

Run(0.02f);
Say("music plays " + music.GetComponent<AudioSource>().clip.name + ": " + music.GetComponent<AudioSource>().isPlaying + "; fader alpha " + player.ztm.alpha.ToString("F2"));
Say("NavPath named the nodes " + string.Join(", ", Enumerable.Range(0, 3).Select(i => nav.transform.GetChild(i).name)) + "; it is an editor aid, so it is turned off now");
nav.enabled = false;

Say("the user drags the key to the door");
Input.mousePosition = cam.WorldToScreenPoint(key.transform.position);
key.gameObject.SendMessage("OnMouseDown");
for(int x = -2; x <= 3; x++)
{
	Input.mousePosition = cam.WorldToScreenPoint(new Vector3(x, -2, 0));
	key.gameObject.SendMessage("OnMouseDrag");
	Run(0.02f);
}
Say("key at " + key.transform.position + "; it touches the door");
key.gameObject.SendMessage("OnTriggerEnter", door);
Say("bird flight at action " + flight.id + ", key collider on: " + key.GetComponent<BoxCollider>().enabled);
Run(0.4f);
Say("scene player at action " + player.id + ", fader alpha " + player.ztm.alpha.ToString("F2") + ", Hero: " + On(hero) + ", a_src[0] plays " + player.a_src[0].clip.name);
Say("bird at " + bird.transform.position + ", flip " + bird.flip);

Press("Left", 0.2f);
Press("Stop", 0.2f);
Press("Left", 0.5f);
Press("Right", 0.6f);
Click(player);
Press("Jump", 0.12f);
Run(0.4f);
Say("Hero: " + On(hero) + " at " + hero.transform.position + ", flip " + heroRig.flip + "; Box active " + box.gameObject.activeSelf + ", parent " + box.transform.parent.name + ", kinematic " + box.isKinematic);
Press("Boyancy", 0.1f);
Run(0.5f);
Say("boat angles " + boat.transform.localEulerAngles + "; bird at " + bird.transform.position + ", flip " + bird.flip);
Run(0.5f);
Say("Hero at " + hero.transform.position + ", flip " + heroRig.flip + "; Box at " + box.transform.position + ", parent " + (box.transform.parent == null ? "none" : box.transform.parent.name) + ", kinematic " + box.isKinematic);
Run(0.5f);
Say("Hero: " + On(hero) + ", a_src[1] plays " + player.a_src[1].clip.name);
Run(1.5f);
Say("loaded level " + Application.loadedLevelName + "; the scene holds " + string.Join(", ", Engine.Scene.Select(o => o.name)));

// Level2: a scene link, and a second music player that must not double the music.
Scene();
MusicPlayer copy = Make<MusicPlayer>("Music");
copy.a_clip = Clip("theme", 120);
PerehodScena link = Make<PerehodScena>("ToLevel3");
link.gameObject.AddComponent<Renderer>();
link.level_name = "Level3";
link.clr = new Color(1, 0.5f, 0.5f);
Run(0.02f);
Say("music players: " + Engine.Scene.Count(o => o.GetComponent<MusicPlayer>() != null) + ", the first plays: " + music.GetComponent<AudioSource>().isPlaying);
link.gameObject.SendMessage("OnMouseEnter");
Say("hover: link tinted " + link.GetComponent<Renderer>().material.color);
link.gameObject.SendMessage("OnMouseExit");
Say("hover ends: link tinted " + link.GetComponent<Renderer>().material.color);
Click(link);

// Level3: the menu, whose buttons call LevelManager.
Scene();
LevelManager menu = Make<LevelManager>("LevelManager");
menu.MainMenu = new GameObject("MainMenu").transform;
menu.optionsMenu = new GameObject("OptionsMenu").transform;
menu.optionsMenu.gameObject.SetActive(false);
Run(0.02f);
menu.OptionsMenu(true);
Say("Options button: main menu shown " + menu.MainMenu.gameObject.activeSelf + ", options shown " + menu.optionsMenu.gameObject.activeSelf);
menu.OptionsMenu(false);
Say("Back button: main menu shown " + menu.MainMenu.gameObject.activeSelf + ", options shown " + menu.optionsMenu.gameObject.activeSelf);
menu.LoadScene("Level1");
menu.QuitGame();

void Scene()
{
	cam = Make<Camera>("Main Camera");
	cam.transform.position = new Vector3(0, 0, -10);
}

T Make<T>(string name, float x = 0, float y = 0) where T : Component
{
	GameObject o = new GameObject(name);
	o.transform.position = new Vector3(x, y, 0);
	return o.AddComponent<T>();
}

void Node(Transform path, float x, float y)
{
	Transform node = new GameObject("node").transform;
	node.position = new Vector3(x, y, 0);
	node.SetParent(path);
}

AudioClip Clip(string name, float seconds)
{
	return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
}

MegaTrigger Player(string name)
{
	MegaTrigger m = Make<MegaTrigger>(name);
	for(int i = 0; i < 5; i++)
	{
		m.a_src.Add(m.gameObject.AddComponent<AudioSource>());
	}
	return m;
}

MegaAction Act(string state, float time, bool lipSync = false)
{
	MegaAction a = new MegaAction { _time = time };
	a.animations.Add(new AnimParameters { _animator = hero, _anim_state = states, anim_state_id = states.IndexOf(state), anim_snd = lipSync });
	return a;
}

string On(Animator a)
{
	return string.Join(" ", states.Where(a.GetBool).DefaultIfEmpty("no state"));
}

void Run(float seconds)
{
	Engine.Run(seconds);
	now += seconds;
}

void Say(string what)
{
	Console.WriteLine("[" + now.ToString("F2") + " s] " + what);
}

void Click(Component c)
{
	Say("the user clicks " + c.name);
	c.gameObject.SendMessage("OnMouseDown");
}

void Press(string button, float wait)
{
	Click(buttons[button]);
	Run(wait);
	Say("boat at " + boat.transform.position + ", angles " + boat.transform.localEulerAngles + ", sound " + boat.a_src.clip.name);
}
