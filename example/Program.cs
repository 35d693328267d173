using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The host: does the part of Unity's player, loading the scenes and playing frames, and reads
/// typed commands that stand for taps, keys and axes.
/// </summary>
public static class Program
{
	static void Main()
	{
		Start();

		while(!Engine.quit)
		{
			Console.Write("> ");
			string line = Console.ReadLine();

			if(line == null || line == "quit")return;

			try
			{
				Run(line);
			}
			catch(Exception e)
			{
				Console.WriteLine(e.Message);
			}
		}
	}

	/// <summary>
	/// Hands the scenes to the engine and loads the first one.
	/// </summary>
	public static void Start()
	{
		Engine.scenes = Scenes.names;
		Engine.build = Scenes.Build;
		Engine.Load(0);
	}

	public static void Run(string line)
	{
		string[] words = line.Split(' ');
		string name = words.Length > 1 ? words[1] : "";
		GameObject g = GameObject.Find(name);

		switch(words[0])
		{
			case "click":
				Button b = g == null ? null : g.GetComponent<Button>();

				if(b == null)Console.WriteLine("no button " + name);
				else if(!b.interactable)Console.WriteLine(name + " is locked");
				else
				{
					b.onClick.Invoke();
					Engine.Frame();
				}
				break;
			case "key":
				Engine.pressed = (KeyCode)Enum.Parse(typeof(KeyCode), name);
				Engine.Frame();
				break;
			case "axis":
				// An axis name may hold a space, as in Mouse X.
				Engine.axes[line.Substring(5, line.LastIndexOf(' ') - 5)] = float.Parse(words[words.Length - 1], CultureInfo.InvariantCulture);
				break;
			case "enter":
				g.GetComponent<IPointerEnterHandler>().OnPointerEnter(new PointerEventData());
				break;
			case "exit":
				g.GetComponent<IPointerExitHandler>().OnPointerExit(new PointerEventData());
				break;
			case "wait":
				int frames = (int)Math.Round(float.Parse(name, CultureInfo.InvariantCulture) / Engine.step);

				for(int i = 0; i < frames && !Engine.quit; i++)
				{
					Engine.Frame();
				}
				break;
			case "show":
				Show();
				break;
			default:
				Console.WriteLine("commands: click NAME, key Escape, axis NAME VALUE, enter NAME, exit NAME, wait SECONDS, show, quit");
				break;
		}
	}

	/// <summary>
	/// Prints the scene and its active objects: texts, slider values, buttons and where the
	/// objects with a collider stand.
	/// </summary>
	static void Show()
	{
		Console.WriteLine("scene " + Engine.scenes[Application.loadedLevel]);

		foreach(GameObject g in Engine.objects)
		{
			if(!g.activeInHierarchy)continue;

			string line = g.name;
			Text t = g.GetComponent<Text>();
			Slider s = g.GetComponent<Slider>();
			Button b = g.GetComponent<Button>();
			RectTransform r = g.GetComponent<RectTransform>();

			if(t != null)line += ": " + t.text;
			if(s != null)line += " " + s.value.ToString("0.00", CultureInfo.InvariantCulture);
			if(b != null)line += b.interactable ? " [button]" : " [locked]";
			if(r != null)line += " at x " + r.anchoredPosition.x;
			if(g.GetComponent<Collider>() != null)line += " at " + g.transform.position;

			Console.WriteLine(line);
		}
	}
}
