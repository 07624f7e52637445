// What the Unity editor does for a scene: places objects, sprites, texts, buttons and colliders.
// Art is a blank placeholder, audio a named blank clip.
using System.Collections.Generic;
using UnityEngine;

public static class Build {
	// an object at a local position under parent (a world position without one)
	public static GameObject Object(string name, Transform parent, float x, float y, float z) {
		GameObject go = new GameObject(name);
		// The parent is set before the position and scale, so the given coordinates are local to
		// the parent and the scale is one relative to it; without a parent they are world values.
		if (parent != null)
			go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, z);
		go.transform.localScale = Vector3.one;
		return go;
	}

	public static GameObject Object(string name, Transform parent) {
		return Object(name, parent, 0, 0, 0);
	}

	public static GameObject Sprite(string name, Transform parent, float x, float y, float z) {
		GameObject go = Object(name, parent, x, y, z);
		// A sprite is only an object with a Renderer; no texture or material is assigned.
		go.AddComponent<Renderer>();
		return go;
	}

	public static SpriteText Text(string name, Transform parent, float x, float y, string text) {
		// Texts always sit at local depth zero; only x and y are taken.
		SpriteText sprite = Object(name, parent, x, y, 0).AddComponent<SpriteText>();
		sprite.text = text;
		return sprite;
	}

	// a clickable sprite that sends message to target on release
	public static GameObject Button(string name, Transform parent, float x, float y, GameObject target, string message) {
		GameObject go = Sprite(name, parent, x, y, 0);
		// Every button gets the same 5 by 3 by 1 box, whatever its art or scale, so the clickable
		// area is fixed here and grows only if the caller rescales the object afterwards.
		Box(go, 5, 3, 1);
		GUIButton button = go.AddComponent<GUIButton>();
		button.target = target;
		button.message = message;
		return go;
	}

	public static BoxCollider Box(GameObject go, float width, float height, float depth) {
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = new Vector3(width, height, depth);
		return box;
	}

	public static BoxCollider Trigger(GameObject go, float width, float height, float depth) {
		BoxCollider box = Box(go, width, height, depth);
		// A trigger is the same box as Box with isTrigger set, so the size rules are identical.
		box.isTrigger = true;
		return box;
	}

	public static Rigidbody Body(GameObject go, float mass) {
		Rigidbody body = go.AddComponent<Rigidbody>();
		body.mass = mass;
		return body;
	}

	public static GameObject Inactive(GameObject go) {
		// SetActiveRecursively also turns off every child, and the object is returned so the call
		// can wrap a builder inline, as in Build.Inactive(Build.Sprite(...)).
		go.SetActiveRecursively(false);
		return go;
	}

	public static Texture2D Texture(string name) {
		// Every texture is a blank 32 by 32 image, so its name is the only thing that tells one
		// from another.
		Texture2D texture = new Texture2D(32, 32);
		texture.name = name;
		return texture;
	}

	public static List<Texture2D> Textures(params string[] names) {
		List<Texture2D> list = new List<Texture2D>();
		foreach (string name in names)
			list.Add(Texture(name));
		return list;
	}

	public static AudioSource Audio(GameObject go, string clip, bool playOnAwake, bool loop) {
		AudioSource source = go.AddComponent<AudioSource>();
		// The clip carries only the given name; looping clips get 30 as the constructor's second
		// argument and others 1.
		source.clip = new AudioClip(clip, loop ? 30 : 1);
		source.playOnAwake = playOnAwake;
		source.loop = loop;
		return source;
	}
}
