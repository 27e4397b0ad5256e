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
		const string Usage = "commands: show | tap PATH | press PATH | release PATH | swipe PATH DX [DY] | type PATH TEXT | send PATH METHOD [ARG] | wait SECONDS | key KEYCODE | pause | resume | quit";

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
					case "swipe":
						if (words.Count < 3 || !float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out var dx)) return Usage;
						float dy = 0f;
						if (words.Count > 3 && !float.TryParse(words[3], NumberStyles.Float, CultureInfo.InvariantCulture, out dy)) return Usage;
						return Swipe(words[1], new Vector2(dx, dy));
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

		// A path from a root ("Root/Child/Button"), else the end of a path or a name, unique; active ones preferred.
		// "Name#N" in a path is the Nth active one of the same-named siblings.
		static GameObject Find(string path, out string error)
		{
			error = null;
			var parts = path.Trim('/').Split('/');
			var hits = Named(Roots(), parts[0]).SelectMany(r => Below(r, parts, 1)).ToList();
			if (hits.Count > 0) return hits.FirstOrDefault(g => g.activeInHierarchy) ?? hits[0];
			hits = EngineHost.AllObjects().Where(g => g.IsLive && g.transform.m_Parent != null).Select(g => g.transform.m_Parent).Distinct()
				.SelectMany(p => Named(p.m_Children.Select(t => t.gameObject), parts[0])).SelectMany(g => Below(g, parts, 1)).ToList();
			if (hits.Count > 1) hits = hits.Where(g => g.activeInHierarchy).DefaultIfEmpty(hits[0]).ToList();
			if (hits.Count == 1) return hits[0];
			error = hits.Count == 0 ? "nothing at " + path
				: "ambiguous " + path + " (Name#N picks the Nth active one of a name): " + string.Join(", ", hits.Take(5).Select(PathOf)) + (hits.Count > 5 ? ", ..." : "");
			return null;
		}

		// The objects at PARTS[i..] below GO (every branch where names repeat).
		static IEnumerable<GameObject> Below(GameObject go, string[] parts, int i)
		{
			if (i == parts.Length) return new[] { go };
			return Named(go.transform.m_Children.Select(t => t.gameObject), parts[i]).SelectMany(c => Below(c, parts, i + 1));
		}

		// The objects of SET called NAME, or the Nth active one for "NAME#N".
		static IEnumerable<GameObject> Named(IEnumerable<GameObject> set, string name)
		{
			set = set.Where(g => g.IsLive).ToList();
			var exact = set.Where(g => g.name == name).ToList();
			int hash = name.LastIndexOf('#');
			if (exact.Count > 0 || hash < 1 || !int.TryParse(name.Substring(hash + 1), NumberStyles.None, CultureInfo.InvariantCulture, out var n) || n < 1) return exact;
			return set.Where(g => g.name == name.Substring(0, hash) && g.activeSelf).Skip(n - 1).Take(1);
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
					case Collider _: parts.Add("[3-D object]"); break;
					case EventSystems.EventTrigger e when e.enabled: parts.Add("[press area]"); break;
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
			// The tap reaches PATH even if other UI lies over it; on a device the topmost raycast
			// target under the finger takes it.
			for (var t = go.transform; t != null; t = t.parent)
			{
				var sel = t.GetComponents<Selectable>().FirstOrDefault(s => s.enabled && (s is Button || s is Toggle));
				if (sel == null) continue;
				if (!sel.IsInteractable()) return "not interactable: " + PathOf(sel.gameObject);
				if (sel is Button b) return Guard(b.Press, "tapped " + PathOf(sel.gameObject));
				var tg = (Toggle)sel;
				return Guard(tg.Flip, "toggled " + PathOf(sel.gameObject)) + (tg.isOn ? " on" : " off");
			}
			// A 3-D object: the nearest collider at PATH or above gets the engine's mouse messages.
			for (var t = go.transform; t != null; t = t.parent)
			{
				if (t.GetComponent<Collider>() == null) continue;
				var hit = t.gameObject;
				return Guard(() => { hit.Deliver("OnMouseDown", null); hit.Deliver("OnMouseUp", null); hit.Deliver("OnMouseUpAsButton", null); }, "touched " + PathOf(hit));
			}
			return "no button, toggle or collider at " + PathOf(go);
		}

		// Like a finger put down on the 3-D object at PATH and moved by D (screen pixels) before it lifts.
		static string Swipe(string path, Vector2 d)
		{
			var go = Find(path, out var error);
			if (go == null) return error;
			var blocked = Unreachable(go);
			if (blocked != null) return blocked;
			var t = go.transform;
			while (t != null && t.GetComponent<Collider>() == null) t = t.parent;
			if (t == null) return "no collider at " + PathOf(go);
			var hit = t.gameObject;
			return Guard(() =>
			{
				try
				{
					hit.Deliver("OnMouseDown", null);
					Input.s_Mouse = new Vector3(d.x, d.y, 0f);
					// OnMouseDrag comes once here; Unity sends it every frame while the pointer is
					// held down.
					hit.Deliver("OnMouseDrag", null);
					hit.Deliver("OnMouseUp", null);
				}
				finally { Input.s_Mouse = Vector3.zero; }
			}, "swiped " + PathOf(hit));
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
			object value = arg == null ? null : int.TryParse(arg, NumberStyles.Integer, CultureInfo.InvariantCulture, out var i) ? i : arg;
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
