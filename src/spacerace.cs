/*
 * Tracks space race progress, with total equal to the number of level objects and current raised
 * by shop purchases. Each frame, a text label is placed 20 pixels above the object's screen
 * position and shows the percentage done. The first current levels are shown, and the game is won
 * once current reaches total.
 */
using UnityEngine;
using UnityEngine.UI;
using Boo.Lang;

[System.Serializable]
public class spacerace : MonoBehaviour {
	
	public GameObject txt;
	public GameObject[] levels;
	
	public static int total;
	public static int current;
	
	public virtual void Start(){
		total = levels.Length;
	}
	
	public virtual void Update () {
		txt.transform.position = Camera.main.WorldToScreenPoint(transform.position);
		Vector3 pos = txt.transform.position;
		pos.y = txt.transform.position.y+20;
		txt.transform.position = pos;
		// Integer division truncates before rounding, e.g. current 1 and total 3 give 100/3 = 33,
		// shown as "33%".
		txt.GetComponent<Text>().text = Mathf.Round(current*100/total) + "%";
		updateBuilding();
		if(@global.gameStarted) txt.active = true;
		else txt.active = false;
		
		if(!@global.gameOver && current >= total){
			_sound.playSound("Audio/gameFinish",new Hash(){
				{"volume",0.5f}
			});
			@global.overType = "win";
			@global.gameOver = true;
			@global.timeTarget = 0;
		}
	}
	
	public virtual void updateBuilding(){
		foreach(GameObject b in levels) b.active = false;
		// Indexing is safe only while current does not exceed total, which buyItem keeps.
		for(int i = 0; i < current; i++) levels[i].active = true;
	}
}
