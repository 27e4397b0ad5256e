// Stands in for the phone's screen and touch: text commands that show the UI and tap, type into and message objects.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine.UI;

namespace UnityEngine
{
	internal static class DeviceConsole
	{
		const string Usage = "commands: show | tap PATH | press PATH | release PATH | type PATH TEXT | send PATH METHOD [ARG] | wait SECONDS | key KEYCODE | pause | resume | quit";

		internal static string Run(string line)
		{
			try
			{
				var words = Split(line ?? "");
				if (words.Count == 0) return "";
				switch (words[0])
				{
					case "show": return Show();
					case "tap": return words.Count < 2 ? Usage : Tap(string.Join(" ", words.Skip(1)));
					case "press": return words.Count < 2 ? Usage : Pointer(string.Join(" ", words.Skip(1)), EventSystems.EventTriggerType.PointerDown);
					case "release": return words.Count < 2 ? Usage : Pointer(string.Join(" ", words.Skip(1)), EventSystems.EventTriggerType.PointerUp);
					case "type": return words.Count < 2 ? Usage : Type(words[1], string.Join(" ", words.Skip(2)));
					case "send": return words.Count < 3 ? Usage : Send(words[1], words[2], words.Count > 3 ? string.Join(" ", words.Skip(3)) : null);
					case "wait":
						if (words.Count < 2 || !float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var s)) return Usage;
						EngineHost.RunSeconds(s);
						return "";
					case "key":
						if (words.Count < 2 || !Enum.TryParse(words[1], true, out KeyCode k)) return "unknown key";
						Input.Press(k);
						return "";
					case "pause": EngineHost.Pause(true); return "";
					case "resume": EngineHost.Pause(false); return "";
					case "quit": Application.Quit(); return "";
					default: return Usage;
				}
			}
			catch (Exception e) { return "error: " + e.Message; }
		}

		// Words separated by spaces; "double quotes" keep spaces inside one word.
		static List<string> Split(string line)
		{
			var words = new List<string>();
			var cur = new StringBuilder();
			bool quoted = false, any = false;
			foreach (var ch in line.Trim())
			{
				if (ch == '"') { quoted = !quoted; any = true; continue; }
				if (ch == ' ' && !quoted) { if (any) words.Add(cur.ToString()); cur.Clear(); any = false; continue; }
				cur.Append(ch); any = true;
			}
			if (any) words.Add(cur.ToString());
			return words;
		}

		static IEnumerable<GameObject> Roots()
		{
			return EngineHost.AllObjects().Where(g => g.IsLive && g.transform.m_Parent == null);
		}

		static string PathOf(GameObject go) { return Transform.PathOf(go.transform); }

		// A path from a root ("Root/Child/Button"), else the end of a path or a name, unique (active ones preferred).
		static GameObject Find(string path, out string error)
		{
			error = null;
			path = path.Trim('/');
			int slash = path.IndexOf('/');
			string first = slash < 0 ? path : path.Substring(0, slash);
			foreach (var r in Roots())
			{
				if (r.name != first) continue;
				var t = slash < 0 ? r.transform : r.transform.Find(path.Substring(slash + 1));
				if (t != null) return t.gameObject;
			}
			var hits = EngineHost.AllObjects().Where(g => g.IsLive && (g.name == path || PathOf(g).EndsWith("/" + path, StringComparison.Ordinal))).ToList();
			if (hits.Count > 1) hits = hits.Where(g => g.activeInHierarchy).DefaultIfEmpty(hits[0]).ToList();
			if (hits.Count == 1) return hits[0];
			error = hits.Count == 0 ? "nothing at " + path
				: "ambiguous " + path + ": " + string.Join(", ", hits.Take(5).Select(PathOf)) + (hits.Count > 5 ? ", ..." : "");
			return null;
		}

		static string Show()
		{
			var sb = new StringBuilder();
			foreach (var r in Roots().Where(g => g.activeInHierarchy)) Render(r, 0, sb);
			return sb.Length == 0 ? "(no UI on screen)" : sb.ToString().TrimEnd('\n');
		}

		static bool Render(GameObject go, int depth, StringBuilder sb)
		{
			int start = sb.Length;
			var desc = Describe(go);
			sb.Append(' ', depth * 2).Append(go.name);
			if (desc.Length > 0) sb.Append(' ').Append(desc);
			sb.Append('\n');
			bool any = desc.Length > 0;
			foreach (var c in go.transform.m_Children.ToArray())
				if (c.gameObject.activeInHierarchy) any |= Render(c.gameObject, depth + 1, sb);
			if (!any) sb.Length = start;
			return any;
		}

		static string Describe(GameObject go)
		{
			var parts = new List<string>();
			foreach (var c in go.m_Components)
			{
				if (c.m_Destroyed || (c is Behaviour b && !b.enabled)) continue;
				switch (c)
				{
					case Text t when t.text.Length > 0: parts.Add("\"" + t.text.Replace("\n", "\\n") + "\""); break;
					case Button btn: parts.Add(btn.IsInteractable() ? "[button]" : "[button, not interactable]"); break;
					case Toggle tg: parts.Add(tg.isOn ? "[toggle on]" : "[toggle off]"); break;
					case InputField f: parts.Add("[input \"" + f.text + "\"]"); break;
					case Slider sl: parts.Add("[slider " + sl.value.ToString(CultureInfo.InvariantCulture) + "]"); break;
					case Image img when img.sprite != null && img.sprite.name.Length > 0: parts.Add("[image " + img.sprite.name + "]"); break;
					case RawImage raw when raw.texture != null && raw.texture.name.Length > 0: parts.Add("[image " + raw.texture.name + "]"); break;
					case CanvasGroup g when g.alpha == 0f: parts.Add("(alpha 0)"); break;
				}
			}
			return string.Join(" ", parts);
		}

		// Like a touch: the nearest Button or Toggle at PATH or above it takes the tap.
		static string Tap(string path)
		{
			var go = Find(path, out var error);
			if (go == null) return error;
			var blocked = Unreachable(go);
			if (blocked != null) return blocked;
			for (var t = go.transform; t != null; t = t.parent)
			{
				var sel = t.GetComponents<Selectable>().FirstOrDefault(s => s.enabled && (s is Button || s is Toggle));
				if (sel == null) continue;
				if (!sel.IsInteractable()) return "not interactable: " + PathOf(sel.gameObject);
				if (sel is Button b) return Guard(b.Press, "tapped " + PathOf(sel.gameObject));
				var tg = (Toggle)sel;
				return Guard(tg.Flip, "toggled " + PathOf(sel.gameObject)) + (tg.isOn ? " on" : " off");
			}
			return "no button or toggle at " + PathOf(go);
		}

		// Why a touch can't reach GO (inactive, or under a CanvasGroup that blocks touches), else null.
		static string Unreachable(GameObject go)
		{
			if (!go.activeInHierarchy) return "not active: " + PathOf(go);
			for (var t = go.transform; t != null; t = t.parent)
			{
				var g = t.GetComponent<CanvasGroup>();
				if (g != null && g.enabled && !g.blocksRaycasts) return "not reachable (a CanvasGroup blocks touches): " + PathOf(go);
			}
			return null;
		}

		// Like a finger put down on (or lifted from) PATH: the nearest EventTrigger at PATH or above it hears it.
		static string Pointer(string path, EventSystems.EventTriggerType id)
		{
			var go = Find(path, out var error);
			if (go == null) return error;
			var blocked = Unreachable(go);
			if (blocked != null) return blocked;
			for (var t = go.transform; t != null; t = t.parent)
			{
				var trigger = t.GetComponents<EventSystems.EventTrigger>().FirstOrDefault(e => e.enabled && e.triggers.Exists(x => x != null && x.eventID == id));
				if (trigger != null) return Guard(() => trigger.Raise(id), (id == EventSystems.EventTriggerType.PointerDown ? "pressed " : "released ") + PathOf(trigger.gameObject));
			}
			return "nothing listens for " + id + " at " + PathOf(go);
		}

		static string Type(string path, string text)
		{
			var go = Find(path, out var error);
			if (go == null) return error;
			var f = go.GetComponent<InputField>() ?? go.GetComponentInParent<InputField>();
			if (f == null) return "no input field at " + PathOf(go);
			if (!f.gameObject.activeInHierarchy || !f.IsInteractable()) return "not interactable: " + PathOf(f.gameObject);
			return Guard(() => { f.text = text; f.EndEdit(); }, "typed into " + PathOf(f.gameObject));
		}

		static string Send(string path, string method, string arg)
		{
			var go = Find(path, out var error);
			if (go == null) return error;
			if (!go.activeInHierarchy) return "not active: " + PathOf(go);
			object value = arg == null ? null : int.TryParse(arg, NumberStyles.Integer, CultureInfo.InvariantCulture, out var i) ? (object)i : arg;
			return go.Deliver(method, value) ? "sent " + method + " to " + PathOf(go) : "no receiver for " + method + " on " + PathOf(go);
		}

		// Runs a UI event as Unity's event system does: an exception in a listener is logged, not thrown.
		static string Guard(Action a, string done)
		{
			try { a(); return done; }
			catch (Exception e) { Debug.LogException(e); return done + " (a listener threw)"; }
		}
	}
}
