using UnityEngine;

public class GestSkybox : MonoBehaviour {
	
	public Material skybox;
	Material skyboxAtt;
	
	public GestSkybox () {
	}
	
	// Use this for initialization
	void Start () {
		skyboxAtt = RenderSettings.skybox;
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKey(KeyCode.K) )
		{
			// Alpha rises by 0.01 a frame while K is held.
			float alpha = skyboxAtt.color.a + 0.01f;
			skyboxAtt.color = new Color(skyboxAtt.color.r,skyboxAtt.color.g,skyboxAtt.color.b,alpha);
		}
	}
}
