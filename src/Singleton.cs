/*
 * Creates one shared T with its parameterless constructor the first time instance is read.
 */
using UnityEngine;

public class Singleton<T> where T : class, new()
{
	#region Singleton
	
	private static T _instance;
	
	public static T instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new T();
			}
			return _instance;
		}
	}
	#endregion
}
