// Part of the stand-in for the Unity engine, written for this project (not Unity's source):
// the live objects, message calls by name, placeholders, Instantiate's copy and deferred Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Scene
	{
		internal static List<GameObject> objects = new List<GameObject>();          // scene objects, creation order
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>(); // scene behaviours, creation order
		internal static List<NavMeshAgent> agents = new List<NavMeshAgent>();
		static List<Object> pendingDestroy = new List<Object>();
		static Dictionary<string, GameObject> placeholders = new Dictionary<string, GameObject>();
		static Dictionary<Type, Dictionary<string, MethodInfo[]>> methodCache = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();
		internal static string pendingLevel;

		// The forgotten objects count as destroyed (null in Unity's comparison) for whoever still holds them.
		internal static void Reset()
		{
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			objects = new List<GameObject>();
			behaviours = new List<MonoBehaviour>();
			agents = new List<NavMeshAgent>();
			pendingDestroy = new List<Object>();
			placeholders = new Dictionary<string, GameObject>();
			pendingLevel = null;
		}

		internal static void Register(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null)
			{
				behaviours.Add(b);
				Refresh(b);
			}
			NavMeshAgent a = c as NavMeshAgent;
			if (a != null) agents.Add(a);
		}

		// Awake when the object is first active; OnEnable/OnDisable when "active and enabled" changes.
		internal static void Refresh(MonoBehaviour b)
		{
			GameObject go = b.owner;
			if (go == null || !go.inScene || b.destroyed || go.destroyed) return;
			if (!b.awoken && go.activeInHierarchy)
			{
				b.awoken = true;
				Call(b, "Awake", null);
				if (b.destroyed) return;
			}
			bool on = b.awoken && b.enabled && go.activeInHierarchy;
			if (on && !b.enabledNow)
			{
				b.enabledNow = true;
				Call(b, "OnEnable", null);
			}
			else if (!on && b.enabledNow)
			{
				b.enabledNow = false;
				Call(b, "OnDisable", null);
			}
		}

		internal static void RefreshTree(GameObject go)
		{
			foreach (GameObject g in Subtree(go))
			{
				foreach (Component c in g.components.ToArray())
				{
					MonoBehaviour b = c as MonoBehaviour;
					if (b != null) Refresh(b);
				}
			}
		}

		internal static List<GameObject> Subtree(GameObject go)
		{
			List<GameObject> list = new List<GameObject>();
			AddSubtree(go, list);
			return list;
		}

		static void AddSubtree(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform t in go.transform.children.ToArray()) AddSubtree(t.owner, list);
		}

		// ---- messages by name ----

		static MethodInfo[] Methods(Type type, string name)
		{
			Dictionary<string, MethodInfo[]> byName;
			if (!methodCache.TryGetValue(type, out byName))
			{
				byName = new Dictionary<string, MethodInfo[]>();
				methodCache[type] = byName;
			}
			MethodInfo[] found;
			if (!byName.TryGetValue(name, out found))
			{
				List<MethodInfo> list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition) list.Add(m);
					}
				}
				found = list.ToArray();
				byName[name] = found;
			}
			return found;
		}

		// Calls the message on b if its class has it; an exception is logged (as Unity does) and the frame goes on.
		internal static void Call(MonoBehaviour b, string name, object[] args)
		{
			MethodInfo[] ms = Methods(b.GetType(), name);
			if (ms.Length == 0) return;
			int want = args == null ? 0 : 1;
			MethodInfo m = Array.Find(ms, x => x.GetParameters().Length == want) ?? ms[0];
			object[] pass = null;
			if (m.GetParameters().Length == 1)
			{
				Type pt = m.GetParameters()[0].ParameterType;
				pass = new object[] { args != null ? args[0] : (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
			}
			try
			{
				m.Invoke(b, pass);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
		}

		// ---- finding and placeholders ----

		internal static GameObject FindObject(string name)
		{
			string path = name.TrimStart('/');
			int slash = path.IndexOf('/');
			foreach (GameObject go in objects.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				if (slash < 0)
				{
					if (go.name == path) return go;
				}
				else if (go.transform.parentT == null && go.name == path.Substring(0, slash))
				{
					Transform t = FindChild(go.transform, path.Substring(slash + 1));
					if (t != null && t.owner.activeInHierarchy) return t.owner;
				}
			}
			// When no active object matches, this stub makes a placeholder (a root, and the path
			// below it if one was given), keeps it under the name asked for, and returns that same
			// placeholder on later misses. Unity's GameObject.Find returns null instead.
			GameObject kept;
			if (placeholders.TryGetValue(name, out kept) && kept != null) return kept;
			GameObject root = new GameObject(slash < 0 ? path : path.Substring(0, slash));
			root.isPlaceholder = true;
			GameObject result = slash < 0 ? root : FindChild(root.transform, path.Substring(slash + 1)).owner;
			placeholders[name] = result;
			return result;
		}

		internal static Transform FindChild(Transform from, string path)
		{
			Transform t = from;
			foreach (string part in path.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.children)
				{
					if (!c.destroyed && c.owner.name == part)
					{
						next = c;
						break;
					}
				}
				if (next == null)
				{
					// Unity's Transform.Find returns null for a missing child whatever the parent
					// is. Here only a child missing below a non-placeholder parent gives null.
					if (!t.owner.isPlaceholder) return null;
					GameObject child = new GameObject(part, t.owner.inScene);
					child.isPlaceholder = true;
					child.transform.parentT = t;
					t.children.Add(child.transform);
					next = child.transform;
				}
				t = next;
			}
			return t;
		}

		// An asset stand-in for a prefab file that is not there.
		internal static GameObject NewPlaceholderAsset(string name)
		{
			GameObject go = new GameObject(name, false);
			go.isPlaceholder = true;
			return go;
		}

		// A view file (path.prefab): a placeholder prefab with the objects its lines name, one a line,
		// "child/path Component Component ...", where a component is named by its type and a word
		// tag=NAME gives the object its tag (a placeholder still makes what else is asked of it).
		internal static GameObject NewPlaceholderView(string name, string[] lines)
		{
			GameObject go = NewPlaceholderAsset(name);
			foreach (string line in lines)
			{
				string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
				if (words.Length == 0) continue;
				GameObject child = go.transform.Find(words[0]).gameObject;
				for (int i = 1; i < words.Length; i++)
				{
					if (words[i].StartsWith("tag=")) child.tag = words[i].Substring(4);
					else child.AddComponent(ComponentType(words[i]));
				}
			}
			return go;
		}

		static Type ComponentType(string name)
		{
			foreach (System.Reflection.Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(name) ?? a.GetType("UnityEngine." + name);
				if (t != null && typeof(Component).IsAssignableFrom(t)) return t;
			}
			throw new ArgumentException("no component type " + name);
		}

		// ---- Instantiate ----

		// Copies the tree below src with its components; fields are copied memberwise, references to
		// objects inside the tree point to their copies, lists and arrays are new ones, and delegates and
		// other collections (which Unity does not copy) keep the copy's own values.
		internal static GameObject CopyTree(GameObject src, Action<Component, Component> onPair)
		{
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject root = CopyObject(src, null, map, pairs);
			root.name = src.name + "(Clone)";
			root.transform.localPosition = src.transform.position;
			root.transform.localRotation = src.transform.rotation;
			foreach (KeyValuePair<Component, Component> p in pairs) CopyFields(p.Key, p.Value, map);
			foreach (KeyValuePair<Component, Component> p in pairs)
			{
				if (p.Value is Transform) continue;
				Register(p.Value);
			}
			if (onPair != null)
			{
				foreach (KeyValuePair<Component, Component> p in pairs) onPair(p.Key, p.Value);
			}
			return root;
		}

		static GameObject CopyObject(GameObject src, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject go = new GameObject(src.name, true);
			go.isPlaceholder = src.isPlaceholder;
			go.tag = src.tag;
			go.layer = src.layer;
			if (!src.activeSelf) go.SetActive(false);
			Transform t = go.transform;
			t.localPosition = src.transform.localPosition;
			t.localRotation = src.transform.localRotation;
			t.localScale = src.transform.localScale;
			if (parent != null)
			{
				t.parentT = parent;
				parent.children.Add(t);
			}
			map[src] = go;
			map[src.transform] = t;
			pairs.Add(new KeyValuePair<Component, Component>(src.transform, t));
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.owner = go;
				go.components.Add(copy);
				map[c] = copy;
				pairs.Add(new KeyValuePair<Component, Component>(c, copy));
			}
			foreach (Transform child in src.transform.children)
			{
				if (!child.destroyed) CopyObject(child.owner, t, map, pairs);
			}
			return go;
		}

		static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			if (from is Transform) return;
			Behaviour fb = from as Behaviour;
			if (fb != null) ((Behaviour)to).enabledField = fb.enabledField;
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				// Every instance field declared below MonoBehaviour, Behaviour or Component is
				// copied, private and non-serialized ones included. Unity's Instantiate copies
				// only serialized fields.
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(from);
					object copy;
					if (CopyValue(v, map, out copy)) f.SetValue(to, copy);
				}
			}
		}

		static bool CopyValue(object v, Dictionary<object, object> map, out object copy)
		{
			copy = v;
			if (v == null) return true;
			if (v is Delegate) return false;
			if (v is Object) 
			{
				copy = Remap(v, map);
				return true;
			}
			Type type = v.GetType();
			if (type.IsArray && type.GetArrayRank() == 1)
			{
				Array a = (Array)v;
				Array n = Array.CreateInstance(type.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(Remap(a.GetValue(i), map), i);
				copy = n;
				return true;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList n = (IList)Activator.CreateInstance(type);
				foreach (object e in (IList)v) n.Add(Remap(e, map));
				copy = n;
				return true;
			}
			if (v is ICollection || (type.IsGenericType && !type.IsValueType && v is IEnumerable && !(v is string))) return false;
			return true;
		}

		static object Remap(object v, Dictionary<object, object> map)
		{
			object m;
			if (v != null && map.TryGetValue(v, out m)) return m;
			return v;
		}

		// ---- Destroy (at the end of the frame) and level loads ----

		internal static void Destroy(Object obj)
		{
			if ((object)obj == null || obj.destroyed || pendingDestroy.Contains(obj)) return;
			pendingDestroy.Add(obj);
		}

		internal static void EndOfFrame()
		{
			FlushDestroys();
			if (pendingLevel != null)
			{
				foreach (GameObject go in objects.ToArray())
				{
					if (go.destroyed || go.transform.parentT != null) continue;
					if (Subtree(go).Exists(g => g.keptOnLoad)) continue;
					DestroyNow(go);
				}
				pendingLevel = null;
				FlushDestroys();
			}
			objects.RemoveAll(g => g.destroyed);
			behaviours.RemoveAll(b => b.destroyed);
			agents.RemoveAll(a => a.destroyed);
		}

		static void FlushDestroys()
		{
			while (pendingDestroy.Count > 0)
			{
				Object[] list = pendingDestroy.ToArray();
				pendingDestroy.Clear();
				foreach (Object o in list) DestroyNow(o);
			}
		}

		static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			GameObject go = o as GameObject;
			Component comp = o as Component;
			if (go != null)
			{
				List<GameObject> all = Subtree(go);
				foreach (GameObject g in all)
				{
					foreach (Component c in g.components.ToArray())
					{
						MonoBehaviour b = c as MonoBehaviour;
						if (b != null && b.enabledNow)
						{
							b.enabledNow = false;
							Call(b, "OnDisable", null);
						}
					}
				}
				foreach (GameObject g in all)
				{
					foreach (Component c in g.components.ToArray())
					{
						MonoBehaviour b = c as MonoBehaviour;
						if (b != null && b.awoken) Call(b, "OnDestroy", null);
						c.destroyed = true;
					}
					g.destroyed = true;
				}
				Transform p = go.transform.parentT;
				if (p != null) p.children.Remove(go.transform);
			}
			else if (comp is Transform)
			{
				// Destroying a Transform silently does nothing in this stub. Unity refuses it and
				// logs an error.
				return;
			}
			else if (comp != null)
			{
				MonoBehaviour b = comp as MonoBehaviour;
				if (b != null && b.enabledNow)
				{
					b.enabledNow = false;
					Call(b, "OnDisable", null);
				}
				if (b != null && b.awoken) Call(b, "OnDestroy", null);
				comp.destroyed = true;
				comp.owner.components.Remove(comp);
			}
			else
			{
				o.destroyed = true;
			}
		}
	}
}
