/*
 * Rebuilds the shop's button list every frame from shop.items. Old children are destroyed, then
 * one item prefab is instantiated for each catalogue entry with its icon texture, price text and
 * hint texture chosen by name. The button and price fade to 25% opacity when the player cannot
 * afford the item or when the space race is finished. Each button's purchase title is set to the
 * item name, so clicking it buys that item.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityScript.Lang;

[System.Serializable]
public class shop_render : MonoBehaviour {
	
	public virtual void Update () {
		foreach(Transform child in transform){
			Destroy(child.gameObject);
		}
		foreach(item item in shop.items){
			var itemObject = (GameObject)Instantiate(Resources.Load("Prefabs/item"), new Vector3(0,0,0), Quaternion.identity);
			itemObject.transform.SetParent(transform);
			itemObject.name = "item";
			itemObject.GetComponent<RawImage>().texture = (Texture)Resources.Load("Textures/btn_" + item.name);
			
			Text price = itemObject.transform.Find("price").GetComponent<Text>();
			price.text = "" + item.price;
			
			// For example, with 15 tech the 20-priced city is dimmed while the 10-priced forest is
			// not.
			if(@global.tech < item.price){
				float opacity = 0.25f;
				Color color = itemObject.GetComponent<RawImage>().color;
				color.a = opacity;
				itemObject.GetComponent<RawImage>().color = color;
				
				color = price.color;
				color.a = opacity;
				price.color = color;
			}
			
			// Space stays dimmed once the race is complete, even when tech is sufficient.
			if(item.name == "space" && spacerace.current >= spacerace.total){
				float opacity = 0.25f;
				Color color = itemObject.GetComponent<RawImage>().color;
				color.a = opacity;
				itemObject.GetComponent<RawImage>().color = color;
				
				color = price.color;
				color.a = opacity;
				price.color = color;
			}
			
			// Links this button's click to buying the matching catalogue entry.
			itemObject.GetComponent<purchase>().title = item.name;
			
			var btn = itemObject.transform.Find("btn");
			
			if(item.name == "forest")
				btn.GetComponent<RawImage>().texture = (Texture)Resources.Load("Textures/button.a");
			if(item.name == "city")
				btn.GetComponent<RawImage>().texture = (Texture)Resources.Load("Textures/button.b");
			if(item.name == "lab")
				btn.GetComponent<RawImage>().texture = (Texture)Resources.Load("Textures/button.x");
			if(item.name == "space")
				btn.GetComponent<RawImage>().texture = (Texture)Resources.Load("Textures/button.y");
		}
	}
}
