using System;
using System.Collections.Generic;

public class Util
{
	/// <summary> Stable in-place sort: equal items keep their order. </summary>
	public static void InsertionSort<T>(List<T> list, Comparison<T> comparison)
	{
		for (int i = 1; i < list.Count; i++)
		{
			T item = list[i];
			int j = i - 1;
			while (j >= 0 && comparison(list[j], item) > 0)
			{
				list[j + 1] = list[j];
				j--;
			}
			list[j + 1] = item;
		}
	}
	
	/// <summary> An id is valid when it is neither null nor empty. </summary>
	public static bool isValid(string s)
	{
		return !string.IsNullOrEmpty(s);
	}
}
