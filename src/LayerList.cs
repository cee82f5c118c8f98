/*
 * Keeps a list of distinct layer numbers and turns it into a bit mask, which is rebuilt lazily and
 * only after addLayer or clear has marked the list changed.
 */
using UnityEngine;
using System.Collections.Generic;

public class LayerList
{
	public List<int> listLayers = new List<int>();
	protected int myMask;
	protected bool listChanged;
		
	public int layerMask
    {
        get
        {
            if (listChanged == true)
            {
                listChanged = false;
                myMask = 0;
                foreach (int n in listLayers)
                {
                    // Layers 0 and 8 give 1 | 256 = 257; n & 31 keeps the shift between 0 and 31.
                    myMask |= (1 << (n & 31));
                }
            }
            return myMask;
        }
    }
			
	public void clear()
	{
		listLayers.Clear();
		listChanged = true;
	}
	
	public void addLayer(int layer)
	{
		if (listLayers.Contains(layer) == false)
		{
			listLayers.Add(layer);
			listChanged = true;
		}
	}
	
	public bool containsLayer(int n)
	{
		return listLayers.Contains(n);
	}
}
