// Stand-in of what a Unity scene or prefab file holds in the fields nobody wired by hand, for running the game here:
// every still-null object field of the game's components gets a child object, a blank GameObject or a placeholder asset.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class SceneFill
{
	// Components made for a field are filled too, down to this depth (a field of a field of a field...).
	public const int MaxDepth = 4;

	// GameObject fields whose object the code takes a component from, and Component fields whose object
	// needs one more component beside the field's own.
	private static readonly Dictionary<string, Type[]> carried = new Dictionary<string, Type[]>
	{
		{ "DefaultInfoPanelController.researchInfopanel", new[] { typeof(MEMessageResearchController) } },
		{ "WindowContentEmplInfoController.emplInfoContentPanel", new[] { typeof(EmplInfoContentPanelController) } },
		{ "WindowContentScrollVLowController.scrollView", new[] { typeof(ScrollRect) } },
		{ "WindowOrdersInfoController.machineScrollPlace", new[] { typeof(WindowContentScrollHOrderInfoController) } },
		{ "WindowOrdersInfoController.emplScrollPlace", new[] { typeof(WindowContentScrollHOrderInfoController) } },
		{ "WindowOrdersInfoController.materialScrollPlace", new[] { typeof(WindowContentScrollHOrderInfoController) } },
		{ "WindowMachineStateController.depricationProgressBackground", new[] { typeof(UIProgressbarDynamic) } },
		{ "WindowMachineStateController.boxProductProgressBackground", new[] { typeof(UIProgressbarDynamic) } },
		{ "WindowMachineStateController.boxTrashProgressBackground", new[] { typeof(UIProgressbarDynamic) } },
		{ "WindowTileIniterOrderListAll.getOrderButton", new[] { typeof(ColorBlink) } },
		{ "ChildSceneItem.mainSprite", new[] { typeof(SpriteRenderer) } },
	};

	// Objects made for these fields start hidden, as the code shows them itself.
	private static readonly HashSet<string> hidden = new HashSet<string>
	{
		"DefaultInfoPanelController.researchInfopanel",
	};

	private static readonly Assembly game = typeof(GameManager).Assembly;

	// Fills every component of the tree (inactive parts included).
	public static void Tree(GameObject _root)
	{
		foreach (MonoBehaviour behaviour in _root.GetComponentsInChildren<MonoBehaviour>(true))
			Fields(behaviour, 0);
	}

	// The still-null object fields of one of the game's components, public or [SerializeField].
	public static void Fields(Component _component, int _depth)
	{
		Type type = _component.GetType();
		if (type.Assembly != game)
			return;
		for (Type t = type; t != null && t.Assembly == game; t = t.BaseType)
		{
			foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (!typeof(UnityEngine.Object).IsAssignableFrom(field.FieldType) || field.IsInitOnly || field.IsDefined(typeof(NonSerializedAttribute), false))
					continue;
				if (!field.IsPublic && !field.IsDefined(typeof(SerializeField), false))
					continue;
				if ((UnityEngine.Object)field.GetValue(_component) != null)
					continue;
				UnityEngine.Object value = Make(_component, field, _depth);
				if (value != null)
					field.SetValue(_component, value);
			}
		}
	}

	private static UnityEngine.Object Make(Component _owner, FieldInfo _field, int _depth)
	{
		Type type = _field.FieldType;
		string key = Key(_owner.GetType(), _field.Name);
		if (type == typeof(GameObject))
		{
			GameObject blank = Child(_owner.gameObject, _field.Name);
			Carried(blank, key, _depth);
			if (key != null && hidden.Contains(key))
				blank.SetActive(false);
			return blank;
		}
		if (typeof(Component).IsAssignableFrom(type))
		{
			// A reference to the window around it, as the inspector wires a panel to its window.
			if (typeof(WindowController).IsAssignableFrom(type))
				return InParents(_owner.gameObject, type);
			if (type.IsAbstract || type == typeof(Camera))
				return null;
			GameObject go = Child(_owner.gameObject, _field.Name);
			if (type == typeof(Transform) || type == typeof(RectTransform))
				return go.transform;
			Component made = Part(go, type);
			if (_depth < MaxDepth)
				Fields(made, _depth + 1);
			Carried(go, key, _depth);
			return made;
		}
		// Art: the blank placeholder that Resources gives for a missing asset.
		MethodInfo load = typeof(Resources).GetMethod("Load", 1, new[] { typeof(string) }).MakeGenericMethod(type);
		return (UnityEngine.Object)load.Invoke(null, new object[] { Placeholder(_owner.GetType().Name, _field.Name) });
	}

	// The table key of the field, found on the owner's type or one of its base types.
	private static string Key(Type _owner, string _field)
	{
		for (Type t = _owner; t != null && t.Assembly == game; t = t.BaseType)
		{
			string key = t.Name + "." + _field;
			if (carried.ContainsKey(key) || hidden.Contains(key))
				return key;
		}
		return null;
	}

	private static void Carried(GameObject _go, string _key, int _depth)
	{
		Type[] types;
		if (_key == null || !carried.TryGetValue(_key, out types))
			return;
		foreach (Type type in types)
		{
			Component made = Part(_go, type);
			if (_depth < MaxDepth)
				Fields(made, _depth + 1);
		}
	}

	public static string Placeholder(string _owner, string _field)
	{
		return "Scene/" + _owner + "/" + _field;
	}

	// A new child, a UI object (RectTransform) when its parent is one.
	public static GameObject Child(GameObject _parent, string _name)
	{
		GameObject go = new GameObject(_name);
		if (_parent.transform is RectTransform)
			go.AddComponent<RectTransform>();
		go.transform.SetParent(_parent.transform, false);
		return go;
	}

	// A component as the editor adds it: a Button with its Image and its child "Text", an Image or a
	// SpriteRenderer with a sprite.
	public static Component Part(GameObject _go, Type _type)
	{
		if (typeof(Button).IsAssignableFrom(_type) && _go.GetComponent<Image>() == null)
			Image(_go, _go.name);
		Component made = _go.AddComponent(_type);
		if (made is Button)
		{
			GameObject label = Child(_go, WindowTileIniter.TEXT_UINAME);
			label.AddComponent<Text>();
		}
		Image image = made as Image;
		if (image != null)
			image.sprite = Resources.Load<Sprite>(Placeholder("Image", _go.name));
		SpriteRenderer renderer = made as SpriteRenderer;
		if (renderer != null)
			renderer.sprite = Resources.Load<Sprite>(Placeholder("Sprite", _go.name));
		return made;
	}

	public static Image Image(GameObject _go, string _spriteName)
	{
		Image image = _go.AddComponent<Image>();
		image.sprite = Resources.Load<Sprite>(Placeholder("Image", _spriteName));
		return image;
	}

	private static Component InParents(GameObject _go, Type _type)
	{
		for (Transform t = _go.transform; t != null; t = t.parent)
			foreach (Component c in t.gameObject.GetComponents<Component>())
				if (_type.IsInstanceOfType(c))
					return c;
		return null;
	}
}
