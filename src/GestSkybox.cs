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
			float alpha;
			// Alpha is read from the current colour value plus 0.01 and parsed back while K
			// is held.
			float.TryParse((skyboxAtt.color.a + 0.01f).ToString(), out alpha);
			skyboxAtt.color = new Color(skyboxAtt.color.r,skyboxAtt.color.g,skyboxAtt.color.b,alpha);
		}
	}
}
