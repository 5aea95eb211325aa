// Stand-in for the minimap asset's item (not its code): the item's icon on the minimap is a plain
// object, "<item> icon", made at Start; DestroyItem removes it.
using UnityEngine;

public class bl_MiniMapItem : MonoBehaviour
{
	GameObject icon;

	void Start ()
	{
		icon = new GameObject (name + " icon");
	}

	public void DestroyItem (bool inmediate)
	{
		Destroy (icon);
	}
}
