/*
 * Holds an index and an inspector-set array of background textures.
 */
using UnityEngine;

public class BgBlock : MonoBehaviour {

	int Index;

	public Texture[] texBG;

	void Enable() {

	}
}
