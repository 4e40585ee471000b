/*
 * Hands a shop button press to shop.buyItem with this item's title.
 */
using UnityEngine;

[System.Serializable]
public class purchase : MonoBehaviour {
	
	public string title;
	
	public virtual void buy(){
		shop.buyItem(title);
	}
	
}
