/*
 * Turns the planet model into a grid of building lots and spins the planet from player input. On
 * start, one empty lot object is created under the scene's "lots" object for each triangle of the
 * model's mesh, then three cities and five forests are placed on random empty lots. Each frame,
 * mouse drag and gamepad axes feed two rotation speeds that turn the planet around the camera's up
 * and right axes and then fade out. A lot counts as occupied when it has any child, and once no
 * lot is occupied the game ends as a loss. The static randomLot helper is shared with shop and
 * relies on Start having filled "lots" first.
 */
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[System.Serializable]
public class planet : MonoBehaviour {
	
	private bool dragging;
	private Vector3 targetSpeedX = new Vector3();
	private Vector3 core = Vector3.zero;
	
	public GameObject planetModel;
	/// <summary>
	/// Static so that the static randomLot, which shop also calls, can reach the lot container.
	/// </summary>
	public static GameObject lots;
	
	private float speed = 2000f;
	private float speedX;
	private float speedY;
	
	
	public virtual void Start () {
		lots = GameObject.Find("lots");
		Mesh mesh = planetModel.GetComponent<MeshFilter>().mesh;
		Vector3[] vertices = mesh.vertices;
		int[] triangles = mesh.triangles;
		int triangleCount = 0;
		int i;
		for(i = 0; i < triangles.Length; i += 3){
			Vector3 p0 = vertices[triangles[i]];
			Vector3 p1 = vertices[triangles[i+1]];
			Vector3 p2 = vertices[triangles[i+2]];
			// The lot sits at the average of the triangle's three vertices.
			Vector3 avg = (p0+p1+p2) / 3f;
			
			GameObject lot = new GameObject();
			lot.transform.SetParent(lots.transform,false);
			lot.transform.position = avg;
			// Points the lot's up axis away from the core, e.g. a lot at (0,1,0) with core at the
			// origin gets up (0,1,0), so placed objects stand outward.
			lot.transform.up = -(core-lot.transform.position);
			lot.name = "lot_" + triangleCount;
			triangleCount++;
		}
		
		randomLot();
		
		for(i = 0; i < 3; i++){
			var lot = planet.randomLot();
			var city = model.createObject("city");
			city.name = "city";
			// randomLot returns object, so the lot must be cast back to Transform before
			// parenting.
			city.transform.SetParent((Transform)lot,false);
			Vector3 angles = city.transform.localEulerAngles;
			angles.y = Random.Range(0,360);
			city.transform.localEulerAngles = angles;
			city.gameObject.AddComponent(typeof(structure));
		}
		
		for(i = 0; i < 5; i++){
			var lot = planet.randomLot();
			var forest = model.createObject("forest");
			forest.name = "forest";
			forest.transform.SetParent((Transform)lot,false);
			Vector3 angles = forest.transform.localEulerAngles;
			angles.y = Random.Range(0,360);
			forest.transform.localEulerAngles = angles;
			forest.gameObject.AddComponent(typeof(structure));
		}
	}
	
	public virtual void Update () {
		if(@global.gameStarted && Input.GetMouseButton(0)){
			// Mouse X is subtracted and Mouse Y added, e.g. Mouse X 0.1 at deltaTime 0.016 lowers
			// speedX by 0.1*2000*0.016 = 3.2.
			speedX -= Input.GetAxis("Mouse X") * speed * Time.deltaTime;
			speedY += Input.GetAxis("Mouse Y") * speed * Time.deltaTime;
		}
		if(@global.gameStarted && !@global.gamePaused){
			speedX -= gamepad.playerActions.RotateX.Value * (speed/2) * Time.deltaTime;
			speedY -= gamepad.playerActions.RotateY.Value * (speed/2) * Time.deltaTime;
		}
		
		transform.Rotate(Camera.main.transform.up * speedX * Time.deltaTime,Space.World);
		transform.Rotate(Camera.main.transform.right * speedY * Time.deltaTime,Space.World);
		
		// Speeds shrink by 5% per frame, so after 20 idle frames about 0.95^20 ≈ 36% remains.
		speedX *= 0.95f;
		speedY *= 0.95f;
		
		// Counts lots that hold at least one structure.
		int total = 0;
		for(int lot = 0; lot < lots.transform.childCount; lot++){
			if(lots.transform.GetChild(lot).transform.childCount != 0) total++;
		}
		// The gameOver check makes the loss sound and state change happen once.
		if(!@global.gameOver && total == 0){
			_sound.playSound("Audio/gameOver",new Hash(){
				{"volume",0.5f}
			});
			@global.overType = "lose";
			@global.gameOver = true;
			@global.timeTarget = 0;
		}
	}
	
	public virtual void OnMouseDown () {
		dragging = true;
	}
	
	/// <summary>
	/// Returns the Transform of a random child of "lots" that has no children, or null when every
	/// lot is occupied.
	/// </summary>
	public static object randomLot(){
		var availableLots = new Array();
		for(int lot = 0; lot < lots.transform.childCount; lot++){
			if(lots.transform.GetChild(lot).transform.childCount == 0){
				availableLots.Add(lots.transform.GetChild(lot).transform);
			}
		}
		return availableLots.length > 0 ? availableLots[Random.Range(0,availableLots.length)] : null;
	}
	
}
