/*
 * Runs the game headless from text commands and reports what each command printed. The constructor
 * resets the global engine, routes its output into a buffer, points it at the save and resource
 * folders, sets the screen size and builds the scene. execute splits a line into words and hands
 * it to run, which drives the engine through pointer, key, pause and frame steps. dump walks every
 * active root object and prints one line per drawn image, sprite or text, sorted by sorting order,
 * followed by the playing sounds. The buffered text is returned and cleared on each execute.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
	// One run of the game: resets the engine, builds the scene, then runs commands (see README).
	// Only one Game is live at a time (the engine is global); make the next one after you are done with this one.
	public class Game
	{
		private readonly StringBuilder m_Output = new StringBuilder();
		/// <summary>
		/// Starts at the screen centre so that a release given before any press or tap still has a
		/// point to send.
		/// </summary>
		private Vector2 m_Pointer = new Vector2(Screen.width / 2f, Screen.height / 2f);

		public Common.MainFrame mainFrame { get; private set; }
		public bool quitRequested { get; private set; }

		public Game(string saveDir = "save", string resourcesDir = null, string platform = null)
		{
			// The reset comes first: the lines after it set engine state, and building the scene
			// with state from an earlier Game left in place would mix the two runs.
			Engine.reset();
			Engine.output = line => m_Output.Append(line).Append('\n');
			Engine.persistentDataPath = Path.GetFullPath(saveDir ?? "save");
			// With no folder given, findResources looks for one, and may return a path that does
			// not exist.
			Engine.resourcesRoot = resourcesDir ?? findResources();
			if(!string.IsNullOrEmpty(platform))
			{
				// Matches names without regard to case, so "android" works; an unknown name throws
				// ArgumentException from the constructor, which execute does not catch.
				Engine.platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), platform, true);
			}
			// The size is set before Scene.build so the scene is laid out at the game's own
			// resolution.
			Engine.setScreenSize(Common.MainFrame.GAME_RESOLUTION_WIDTH, Common.MainFrame.GAME_RESOLUTION_HEIGHT);
			mainFrame = Scene.build();
		}

		// `Resources` beside the program, else src/Assets/Resources above the current folder.
		public static string findResources()
		{
			string beside = Path.Combine(AppContext.BaseDirectory, "Resources");
			if(Directory.Exists(beside))
			{
				return beside;
			}
			// Walks from the current folder up to the filesystem root and takes the first folder
			// that has src/Assets/Resources.
			for(DirectoryInfo dir = new DirectoryInfo(Directory.GetCurrentDirectory()); dir != null; dir = dir.Parent)
			{
				string path = Path.Combine(dir.FullName, "src", "Assets", "Resources");
				if(Directory.Exists(path))
				{
					return path;
				}
			}
			// If neither is found, the folder beside the program is returned anyway, although it
			// does not exist.
			return beside;
		}

		// Runs one command line; returns what was printed since the last call.
		public string execute(string commandLine)
		{
			// A null separator array splits on any whitespace, and empty entries are dropped, so "
			// tap   Ok " gives ["tap", "Ok"].
			string[] words = (commandLine ?? string.Empty).Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			// Blank lines and lines whose first word starts with # are skipped, but the buffered
			// output is still returned.
			if(words.Length > 0 && !words[0].StartsWith("#"))
			{
				try
				{
					run(words);
				}
				catch(Exception exception) when(exception is FormatException || exception is OverflowException || exception is ArgumentException || exception is IndexOutOfRangeException)
				{
					// Only parse and index errors are turned into this line; any other exception
					// reaches the caller. commandLine is not null here because words is not empty.
					m_Output.Append("bad command: ").Append(commandLine.Trim()).Append('\n');
				}
			}
			string text = m_Output.ToString();
			m_Output.Clear();
			return text;
		}

		private void run(string[] words)
		{
			switch(words[0])
			{
			case "frames":
				frames(int.Parse(words[1], CultureInfo.InvariantCulture));
				break;
			case "tap":
				// Three or more words are read as coordinates. Otherwise the rest is an object
				// name, so "tap Ok Button" is parsed as coordinates, fails float.Parse and prints
				// "bad command".
				Vector2? at = words.Length >= 3 ? point(words, 1) : centreOf(string.Join(" ", words, 1, words.Length - 1));
				if(at == null)
				{
					m_Output.Append("no active object: ").Append(string.Join(" ", words, 1, words.Length - 1)).Append('\n');
					break;
				}
				// A tap takes two frames: a pressed frame, then a released frame at the same
				// point.
				pointer(true, at.Value);
				pointer(false, at.Value);
				break;
			case "press":
			case "move":
				pointer(true, point(words, 1));
				break;
			case "release":
				// Releases at the last point pressed, moved to or tapped.
				pointer(false, m_Pointer);
				break;
			case "key":
				if(words[1] != "back")
				{
					throw new ArgumentException(words[1]);
				}
				Engine.pressKey(KeyCode.Escape);
				// One frame is stepped so the Escape press is handled before the command returns.
				frames(1);
				break;
			case "pause":
				Engine.sendApplicationPause(true);
				break;
			case "resume":
				Engine.sendApplicationPause(false);
				break;
			case "seed":
				// Fixes the game's random draws (the orders), so that a command file replays the same game.
				System.Collections.IDictionary randoms = (System.Collections.IDictionary)typeof(App.IngameCommon).GetField("s_RandomGeneratorMap", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
				randoms[App.IngameCommon.RandomGeneratorId.OrderDecision] = new System.Random(int.Parse(words[1], CultureInfo.InvariantCulture));
				break;
			case "dump":
				dump();
				break;
			case "quit":
				quitRequested = true;
				break;
			default:
				// An unknown command throws and is reported by execute as "bad command".
				throw new ArgumentException(words[0]);
			}
		}

		private static void frames(int count)
		{
			for(int i = 0; i < count; i++)
			{
				Engine.step();
			}
		}

		// The pointer's state for one frame.
		private void pointer(bool pressed, Vector2 at)
		{
			m_Pointer = at;
			Engine.setPointer(pressed, at.x, at.y);
			// Each pointer state lasts for exactly one stepped frame.
			frames(1);
		}

		private static Vector2 point(string[] words, int index)
		{
			return new Vector2(float.Parse(words[index], CultureInfo.InvariantCulture), float.Parse(words[index + 1], CultureInfo.InvariantCulture));
		}

		private static Vector2? centreOf(string name)
		{
			GameObject go = GameObject.Find(name);
			if(go == null || Camera.main == null)
			{
				return null;
			}
			if(go.transform is RectTransform rt)
			{
				Vector3[] corners = new Vector3[4];
				rt.GetWorldCorners(corners);
				// Corners 0 and 2 are opposite corners of the rectangle, so their midpoint is its
				// centre in world space.
				return (Vector2)Camera.main.WorldToScreenPoint((corners[0] + corners[2]) * 0.5f);
			}
			return (Vector2)Camera.main.WorldToScreenPoint(go.transform.position);
		}

		// Drawn objects back to front (sorting order, then hierarchy), then the sounds playing.
		//   image|rawimage|sprite|text NAME X Y W H [sprite=PATH#INDEX[x,y,w,h]|texture=PATH] [text="..."] [alpha=A]
		//   sound CLIP volume=V loop=BOOL
		private void dump()
		{
			List<(int order, string line)> lines = new List<(int, string)>();
			foreach(GameObject go in Engine.gameObjects)
			{
				// Only roots start a walk; collect then visits every child in order.
				if(go.transform.parent == null)
				{
					collect(go.transform, lines);
				}
			}
			m_Output.Append("frame ").Append(Engine.frameCount).Append('\n');
			// OrderBy is a stable sort, so lines with the same sorting order keep the hierarchy
			// order in which collect found them.
			foreach(var entry in lines.OrderBy(e => e.order))
			{
				m_Output.Append(entry.line).Append('\n');
			}
			foreach(var voice in Engine.audioVoices())
			{
				m_Output.Append(string.Format(CultureInfo.InvariantCulture, "sound {0} volume={1:0.00} loop={2}\n", voice.clip.name, voice.volume, voice.loop ? "true" : "false"));
			}
		}

		private static void collect(Transform t, List<(int, string)> lines)
		{
			GameObject go = t.gameObject;
			// An inactive object hides its whole subtree, so no children are visited.
			if(!go.activeInHierarchy)
			{
				return;
			}
			Image image = go.GetComponent<Image>();
			RawImage rawImage = go.GetComponent<RawImage>();
			SpriteRenderer spriteRenderer = go.GetComponent<SpriteRenderer>();
			TextMesh textMesh = go.GetComponent<TextMesh>();
			MeshRenderer meshRenderer = go.GetComponent<MeshRenderer>();
			if(image != null && image.enabled)
			{
				lines.Add((canvasOrder(t), describe("image", image, "sprite=" + spriteName(image.sprite), null, image.color.a)));
			}
			if(rawImage != null && rawImage.enabled)
			{
				string texture = rawImage.texture != null ? rawImage.texture.resourcePath ?? rawImage.texture.GetType().Name : "none";
				lines.Add((canvasOrder(t), describe("rawimage", rawImage, "texture=" + texture, null, rawImage.color.a)));
			}
			if(spriteRenderer != null && spriteRenderer.enabled && spriteRenderer.sprite != null)
			{
				lines.Add((spriteRenderer.sortingOrder, describe("sprite", spriteRenderer, "sprite=" + spriteName(spriteRenderer.sprite), null, spriteRenderer.color.a)));
			}
			// A TextMesh with no MeshRenderer is still listed, at order 0.
			if(textMesh != null && (meshRenderer == null || meshRenderer.enabled))
			{
				lines.Add((meshRenderer != null ? meshRenderer.sortingOrder : 0, describe("text", textMesh, null, textMesh.text, textMesh.color.a)));
			}
			for(int i = 0; i < t.childCount; i++)
			{
				collect(t.GetChild(i), lines);
			}
		}

		private static string describe(string kind, Component component, string source, string text, float alpha)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(kind).Append(' ').Append(component.gameObject.name);
			Rect? r = Engine.screenRect(component);
			if(r.HasValue)
			{
				sb.Append(string.Format(CultureInfo.InvariantCulture, " {0} {1} {2} {3}", round(r.Value.x), round(r.Value.y), round(r.Value.width), round(r.Value.height)));
			}
			if(source != null)
			{
				sb.Append(' ').Append(source);
			}
			if(text != null)
			{
				sb.Append(" text=\"").Append(text.Replace("\n", "\\n")).Append('"');
			}
			// Alpha is shown only when it is more than 0.0005 away from 1. For example, 0.999 is
			// printed as "alpha=1.00", and 0.9996 is left out.
			if(Math.Abs(alpha - 1f) > 0.0005f)
			{
				sb.Append(string.Format(CultureInfo.InvariantCulture, " alpha={0:0.00}", alpha));
			}
			return sb.ToString();
		}

		private static string spriteName(Sprite sprite)
		{
			if(sprite == null)
			{
				return "none";
			}
			string name = (sprite.resourcePath ?? "?") + "#" + sprite.resourceIndex;
			Texture2D texture = sprite.texture;
			Rect r = sprite.rect;
			// The rect is added only when the sprite covers part of its texture. A 482×421 texture
			// cut at 0,211,480,210 prints "#0[0,211,480,210]".
			if(texture != null && (r.x != 0f || r.y != 0f || r.width != texture.width || r.height != texture.height))
			{
				name += string.Format(CultureInfo.InvariantCulture, "[{0},{1},{2},{3}]", round(r.x), round(r.y), round(r.width), round(r.height));
			}
			return name;
		}

		private static int round(float value)
		{
			// Math.Round rounds halves to even, so 2.5 becomes 2 and 3.5 becomes 4.
			return (int)Math.Round(value);
		}

		// The sorting order of the canvas that draws a UI object (nearest overriding one, else the root one).
		private static int canvasOrder(Transform t)
		{
			Canvas found = null;
			// The walk goes past ordinary canvases, so the outermost canvas wins unless a nearer
			// one overrides sorting. A child canvas at 5 that does not override, under a root at
			// 2, gives 2.
			for(Transform p = t; p != null; p = p.parent)
			{
				Canvas canvas = p.gameObject.GetComponent<Canvas>();
				if(canvas != null)
				{
					found = canvas;
					if(canvas.overrideSorting)
					{
						break;
					}
				}
			}
			return found != null ? found.sortingOrder : 0;
		}
	}
}
