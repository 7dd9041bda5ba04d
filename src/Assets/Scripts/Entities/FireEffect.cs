/*
 * Fades a sprite out after a random delay, then destroys its parent object; OnEnable builds its
 * own material for the fade, OnDestroy frees it, and a nonempty KeepTag is reapplied every second.
 */
using UnityEngine;
using System.Collections;

public class FireEffect : MonoBehaviour
{
	Material m_matThis;
	bool bAlpha;
	public string KeepTag = string.Empty;
	
	void OnEnable()
	{
		m_matThis = new Material( Shader.Find( "TransparentSprite" ) );
		m_matThis.mainTexture = renderer.sharedMaterial.mainTexture;
		renderer.material = m_matThis;
		
		// The integer overload makes the delay 1 or 2 seconds, never 3.
		StartCoroutine( SetFireAlpha( Random.Range( 1, 3 ) ) );
	}
	
	IEnumerator CheckKeepTag()
	{
		while( true )
		{
			yield return new WaitForSeconds( 1.0f );
			
			if( !tag.Equals( KeepTag ) )
				tag = KeepTag;
		}
	}
	
	void Start()
	{
		if( !KeepTag.Equals( string.Empty ) )
			StartCoroutine( CheckKeepTag() );
	}
	
	IEnumerator SetFireAlpha( float fWait )
	{
		yield return new WaitForSeconds( fWait );
		
		bAlpha = true;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if( bAlpha )
		{
			// Alpha falls 0.8 per second, so from 1 it reaches 0 in 1.25 seconds.
			renderer.material.color += new Color( 0f, 0f, 0f, -Time.deltaTime * 0.8f );
			
			if( renderer.material.color.a <= 0f )
				Destroy( transform.parent.gameObject );
		}
	}
	
	void OnDestroy()
	{
		Destroy( m_matThis );
	}
}
