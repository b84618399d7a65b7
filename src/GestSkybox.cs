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
			byte alpha;
			// Alpha is read from the current colour value plus 0.01 and parsed into a byte while K
			// is held.
			byte.TryParse((skyboxAtt.color.a + 0.01f).ToString(), out alpha);
			skyboxAtt.color = new Color32((byte)skyboxAtt.color.r,(byte)skyboxAtt.color.g,(byte)skyboxAtt.color.b,(byte)alpha);
		}
	}
}
