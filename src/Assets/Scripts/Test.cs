using UnityEngine;

public class Test : MonoBehaviour {

	public GameObject Obj;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

		if (Input.GetKeyDown("space")) {

		}
	}

	/// <summary>
	/// Takes a popup index; the empty body makes the call have no effect.
	/// </summary>
	void OnBannerClose(int iPopupIdx) {
	}

}
