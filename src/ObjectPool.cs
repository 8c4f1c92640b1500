using System.Collections.Generic;
using UnityEngine.Events;

/// <summary>
/// Стековый пул объектов: Get берёт из стека или создаёт новый, Release возвращает в стек.
/// </summary>
public class ObjectPool<T> where T : new()
{
	private readonly Stack<T> stack = new Stack<T>();
	private readonly UnityAction<T> actionOnGet;
	private readonly UnityAction<T> actionOnRelease;

	public ObjectPool(UnityAction<T> _actionOnGet, UnityAction<T> _actionOnRelease)
	{
		actionOnGet = _actionOnGet;
		actionOnRelease = _actionOnRelease;
	}

	public T Get()
	{
		T element = stack.Count > 0 ? stack.Pop() : new T();
		if (actionOnGet != null)
		{
			actionOnGet(element);
		}
		return element;
	}

	public void Release(T _element)
	{
		if (actionOnRelease != null)
		{
			actionOnRelease(_element);
		}
		stack.Push(_element);
	}
}
