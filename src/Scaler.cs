/*
 * Stretches a sprite to the main camera's orthographic view on the chosen axes and centers it on
 * those axes.
 */
using UnityEngine;

public class Scaler : MonoBehaviour {
	
	public bool FillWidth;
	public bool FillHeight;
	
	Camera cam;
	
	bool started=false;
	
	void Start () {
		if(started)return;
		cam=Camera.main;
		started=true;
		Fill();
	}
	
	[ContextMenu("Fill")]
	public void Fill(){
		Start();
		Vector3 s=transform.localScale;
		transform.localScale=new Vector3(FillWidth?1:s.x, FillHeight?1:s.y, s.z);
		Vector3 p=transform.position;
		transform.position=new Vector3(FillWidth?0:p.x, FillHeight?0:p.y, p.z);
		
		Vector2 size=GetComponent<SpriteRenderer>().bounds.size;
		
		float camEdge=(float)cam.pixelWidth/cam.pixelHeight;
		float camMaxSize=cam.orthographicSize*2;
		// Visible world size: a 16:9 view with orthographicSize 5 is 17.78 by 10, so a 4-unit-wide
		// sprite gets x scale 4.44; unfilled axes end at scale 1.
		Vector2 camSize=new Vector2(camEdge*camMaxSize,camMaxSize);

		transform.localScale=new Vector3(FillWidth? camSize.x/size.x:1, FillHeight? camSize.y/size.y:1, s.z);
	}
	public void Fill(bool fillWidth, bool fillHeight){
		FillHeight=fillHeight;
		FillWidth=fillWidth;
		Fill();
	}
}
