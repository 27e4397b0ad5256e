/*
 * Static helpers that have no state of their own. They invoke actions and Dispose safely when the
 * target may be null, give shortcuts for dictionaries, stacks and sequences, and add small
 * conveniences for Unity components, colors and transforms.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Small helpers on delegates, collections and Unity objects.
/// </summary>
public static class UnityExtension
{
	/// <summary>
	/// A null delegate is skipped. Exceptions thrown by the handlers still propagate to the caller.
	/// </summary>
	public static void CallSafe(this Action action)
	{
		if (action != null)
			action();
	}

	public static void CallSafe<T>(this Action<T> action, T arg)
	{
		if (action != null)
			action(arg);
	}

	public static void CallSafe<T1, T2>(this Action<T1, T2> action, T1 arg1, T2 arg2)
	{
		if (action != null)
			action(arg1, arg2);
	}

	public static void DisposeSafe(this IDisposable disposable)
	{
		if (disposable != null)
			disposable.Dispose();
	}

	public static bool IsNullOrEmpty(this string value)
	{
		return string.IsNullOrEmpty(value);
	}

	/// <summary>
	/// Pairs the items of both sequences by position, up to the end of the shorter one.
	/// </summary>
	public static IEnumerable<TResult> Zip<TFirst, TSecond, TResult>(IEnumerable<TFirst> first, IEnumerable<TSecond> second, Func<TFirst, TSecond, TResult> resultSelector)
	{
		// This is not an extension method, since it has no "this", so it is called as
		// UnityExtension.Zip. The result is lazy, and both enumerators are disposed when a foreach
		// over it ends early.
		using (IEnumerator<TFirst> e1 = first.GetEnumerator())
		using (IEnumerator<TSecond> e2 = second.GetEnumerator())
		{
			// When first runs out, second is not advanced further. For example, sequences of 3 and
			// 2 items give 2 results.
			while (e1.MoveNext() && e2.MoveNext())
				yield return resultSelector(e1.Current, e2.Current);
		}
	}

	public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
	{
		foreach (T item in source)
			action(item);
	}

	public static void SetOrAdd<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key, TValue value)
	{
		// Indexer assignment adds a missing key or overwrites an existing one, and never throws on
		// a duplicate key.
		dictionary[key] = value;
	}

	public static TValue GetOrAdd<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key, Func<TValue> create)
	{
		TValue value;
		// create runs only on a miss, and its result is stored, so later calls return that same
		// value.
		if (!dictionary.TryGetValue(key, out value))
		{
			value = create();
			dictionary.Add(key, value);
		}
		return value;
	}

	public static bool IsEmpty<T>(this Stack<T> stack)
	{
		return stack.Count == 0;
	}

	/// <summary>
	/// "#RRGGBB", as rich text color tags take it.
	/// </summary>
	public static string ToRGBHex(this Color color)
	{
		// The alpha is dropped. For example, opaque red gives "#FF0000".
		return "#" + ColorUtility.ToHtmlStringRGB(color);
	}

	public static T AddOrGetComponent<T>(this GameObject gameObject) where T : Component
	{
		T component = gameObject.GetComponent<T>();
		// An existing component is returned, so calling this twice never adds a second one.
		return component != null ? component : gameObject.AddComponent<T>();
	}

	public static RectTransform rectTransform(this Component component)
	{
		return component.transform as RectTransform;
	}

	public static Canvas GetCanvas(this RectTransform rectTransform)
	{
		return rectTransform.GetComponentInParent<Canvas>();
	}

	/// <summary>
	/// Moves under parent at its origin, unrotated and at scale one.
	/// </summary>
	public static void SetParentLocalReset(this Transform transform, Transform parent)
	{
		// Passing false keeps the old local values, which the next lines then reset. For example,
		// local (3,0,0) at scale 2 ends at (0,0,0) at scale 1.
		transform.SetParent(parent, false);
		transform.localPosition = Vector3.zero;
		transform.localRotation = Quaternion.identity;
		transform.localScale = Vector3.one;
	}

	public static void SetLocalPositionX(this Transform transform, float x)
	{
		Vector3 position = transform.localPosition;
		position.x = x;
		transform.localPosition = position;
	}

	public static void SetLocalPositionZ(this Transform transform, float z)
	{
		Vector3 position = transform.localPosition;
		position.z = z;
		transform.localPosition = position;
	}
}
