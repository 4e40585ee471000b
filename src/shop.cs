/*
 * Defines the shop catalogue and performs purchases by item name against the global tech balance.
 * Start fills the static list with four priced items. For forest, city and lab, buyItem builds the
 * item on a random empty lot with a falling bounce animation; for "space" it advances the space
 * race counter instead. Failed purchases show an error dialog and play an error sound, and dialog
 * keeps only one dialog under "ui".
 */
using UnityEngine;
using UnityEngine.UI;
using UnityScript.Lang;
using Boo.Lang;

[System.Serializable]
public class item {
	public string name = "item";
	public int price = 10;
	public item(string name, int price){
		this.name = name;
		this.price = price;
	}
}

[System.Serializable]
public class shop : MonoBehaviour {
	
	public static Array items;
	
	public virtual void Start(){
		items = new Array();
		items.Add(new item("forest",10));
		items.Add(new item("city",20));
		items.Add(new item("lab",30));
		items.Add(new item("space",200));
	}
	
	public static void buyItem(string name){
		item selectedItem = null;
		// If names repeat, the last matching item is chosen.
		foreach(item i in items){
			if(i.name == name){
				selectedItem = i;
			}
		}
		if(@global.tech >= selectedItem.price){
			if(name != "space"){
				var lot = planet.randomLot();
				// A null lot means every lot is occupied, so nothing is built or charged.
				if(lot != null){
					
					var newStructure = model.createObject(selectedItem.name);
					newStructure.name = name;
					newStructure.transform.SetParent((Transform)lot,false);
					
					Vector3 rot = newStructure.transform.localEulerAngles;
					rot.y = Random.Range(0,360);
					newStructure.transform.localEulerAngles = rot;
					
					newStructure.gameObject.AddComponent(typeof(structure));
					newStructure.gameObject.AddComponent(typeof(cakeslice.Outline));
					
					
					Vector3 pos = newStructure.transform.localPosition;
					// The structure starts 5 units above its lot and is tweened to the lot origin
					// over 2 seconds, ignoring time scale so it still animates when time is
					// scaled.
					pos.y = 5;
					newStructure.transform.localPosition = pos;
					iTween.MoveTo(newStructure.gameObject,new Hash(){
						{"position", new Vector3(0,0,0)},
						{"islocal", true},
						{"easetype", "easeOutBounce"},
						{"time", 2f},
						{"ignoretimescale", true}
					});
					
					// Tech is deducted only after placement succeeds.
					@global.tech -= selectedItem.price;
					
					_sound.playSound("Audio/purchase",new Hash(){
						{"pitchOffset",true},
						{"volume",0.5f}
					});
				} else {
					dialog("error","not enough room to build");
					_sound.playSound("Audio/error",new Hash(){
						{"pitchOffset",true},
						{"volume",0.5f}
					});
				}
			} else if(spacerace.current < spacerace.total){
				spacerace.current++;
				@global.tech -= selectedItem.price;
				
				_sound.playSound("Audio/purchase",new Hash(){
					{"pitchOffset",true},
					{"volume",0.5f}
				});
			}
		} else {
			dialog("error","not enough tech");
			_sound.playSound("Audio/error",new Hash(){
				{"pitchOffset",true},
				{"volume",0.5f}
			});
		}
	}
	
	public static void dialog(string prefab, string txt){
		foreach(Transform t in GameObject.Find("ui").transform){
			// Removes any earlier dialog so a new message replaces it.
			if(t.name == "dialog") Destroy(t.gameObject);
		}
		GameObject dialog = (GameObject)Instantiate(Resources.Load("Prefabs/" + prefab), new Vector3(0,0,0), Quaternion.identity);
		dialog.name = "dialog";
		dialog.GetComponent<Text>().text = txt;
		dialog.transform.SetParent(GameObject.Find("ui").transform,false);
		Vector3 pos = dialog.transform.localPosition;
		// Places the message 200 units below the ui origin.
		pos.y = -200;
		dialog.transform.localPosition = pos;
	}
	
}
