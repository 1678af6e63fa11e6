/*
 * Shares one T per closed type, created with new T() and returned by GetInstance.
 */
using UnityEngine;

namespace Game.Base
{
	public class Singleton<T> where T : new()
	{
		protected static T instance = new T();

		public static T GetInstance()
		{
			return instance;
		}

		protected Singleton()
		{
		}
	}
}
