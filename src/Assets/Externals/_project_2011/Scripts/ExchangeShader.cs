/*
 * Swaps the shared materials of all child renderers between two index-paired material lists
 * whenever showB changes, checked once per frame in Update.
 */
using UnityEngine;

[System.Serializable]
public class ExchangeShader:MonoBehaviour
{
	public Material[] setA;
	public Material[] setB;
	public bool showB;
	public Renderer[] all;
	bool lastShow;

	public void Awake()
	{
		// Starting opposite to showB forces one exchange on the first Update.
		lastShow=!showB;
		all=GetComponentsInChildren<Renderer>();
	}

	public void Update ()
	{
		if(lastShow!=showB)
		{
			ExchangeMaterials();
			lastShow=showB;
		}
	}

	public void ExchangeMaterials ()
	{
		Material mat;
		foreach(Renderer r in all)
		{
			mat=GetExchangeMaterial(r.sharedMaterial);
			if(mat)r.sharedMaterial=mat;
		}
	}

	/// <summary>
	/// Looks up forWhich in the list being left and returns the material at the same index in the
	/// other list, or null if it is in neither, so that renderer keeps its material.
	/// </summary>
	public Material GetExchangeMaterial (Material forWhich)
	{
		int index=0;
		if(showB)
		{
			for(index=0;index<setA.Length;index++)
			{
				if(setA[index]==forWhich)
				{
					return setB[index];
				}
			}
		}
		else
		{
			for(index=0;index<setB.Length;index++)
			{
				if(setB[index]==forWhich)
				{
					return setA[index];
				}
			}
		}
		
		return null;
	}
}
